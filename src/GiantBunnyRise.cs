using UnityEngine;

[System.Serializable]
public class GiantBunnyRise : MonoBehaviour
{
	///This class rises the giant bunny up into the sky after its death.
	///The camera locks into the Giant Bunny's head, so this just rises it.
	///It's totally dependent on the player's position, so if the player were to move away, it would fall.
	public float factor  = 1100;
	
	void  Update ()
	{
		float distance = Vector3.Distance (GameObject.Find("Bob").transform.position, transform.position);
		// Height is factor divided by (distance minus 50), so at distance 60 it is 1100 / 10 = 110
		// and is capped to 43; beyond 50 it falls off.
		float yPos = 1 / (distance - 50) * factor;
		Vector3 newPos = transform.position;
		newPos.y = yPos;
		transform.position = newPos;
		// Capped at 43 so it does not go higher as Bob nears distance 50.
		if (transform.position.y > 43) {
			float newPosY = 43;
			Vector3 newPos2 = transform.position;
			newPos2.y = newPosY;
			transform.position = newPos2;
		}
	}
	
	public virtual void Main ()
	{
	}
}
