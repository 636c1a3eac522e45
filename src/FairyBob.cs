using UnityEngine;

[System.Serializable]
public class FairyBob : MonoBehaviour
{
	///'bob_speed' is how fast the fairy bobs up and down.
	///'bob_direction' keeps track of which way the fairy is currently bobbing.
	///'bob_timer' is the timer to let the fairy know when to turn around and bob the other way.
	///'bob_window' is the 'bob_timer' threshold.
	public float bob_speed  = 0.5f;
	public int bob_direction  = 1;
	public float bob_timer  = 0.0f;
	public float bob_window  = 1.0f;
	
	void  Update ()
	{
		// Speed is per second, so with the defaults the fairy moves 0.5 units each way and its
		// centre does not drift.
		bob_timer += Time.deltaTime;
		if (bob_direction == 1) {
			float newPosY = transform.position.y + bob_speed * Time.deltaTime;
			Vector3 newPos = transform.position;
			newPos.y = newPosY;
			transform.position = newPos;
		} else {
			float newPosY = transform.position.y - bob_speed * Time.deltaTime;
			Vector3 newPos = transform.position;
			newPos.y = newPosY;
			transform.position = newPos;
		}
		// The timer resets to 0 rather than subtracting the window, so long frames make one leg
		// slightly longer.
		if (bob_timer >= bob_window) {
			bob_direction *= -1;
			bob_timer = 0;
		}
	}
	
	public virtual void Main ()
	{
	}
}
