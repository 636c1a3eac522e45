using UnityEngine;

[System.Serializable]
public class LevelEndScript : MonoBehaviour
{
	///'bob_here' and 'bomber_here' stores whether Bob and Bomber have reached here or not.
	///'interact_distance' sets the distance the interact prompt appears from the end.
	public bool bob_here  = false;
	public bool bomber_here  = false;
	public float interact_distance  = 2.0f;
	
	//Placeholder ending that only reports the game is over.
	public virtual void  EndLevel ()
	{
		print("game over");
	}
	
	void  Update ()
	{
		//Pressing 'InteractOne' close enough to this spot ends the level.
		if (Input.GetButton("InteractOne")) {
			GameObject bob = GameObject.Find("Bob");
			// The button is polled with GetButton, so EndLevel runs on every frame it is held in
			// range.
			if (Vector3.Distance(transform.position, bob.transform.position) <= interact_distance) {
				EndLevel();
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
