/*
 * Lets the player pick up this rock and spawns hit effects when it strikes scenery. While
 * InteractOne is held and the object named "Bob" is within pickup_distance, pickupItem on Bob's
 * playerScript is called by name with this rock's transform. While beingThrown is set, the rock
 * counts its time in the air.
 */
using UnityEngine;
using UnityScript.Lang;

public class RockBehaviour : MonoBehaviour
{

	public float pickup_distance = 1.5f;
	public bool throwable = true;
	public float timeInAir;
	public bool beingThrown;
	
	public Transform leaf_generator;
	public Transform wood_generator;

	public void Update()
	{
		if(Input.GetButton("InteractOne"))
		{
			GameObject player = GameObject.Find("Bob");
			if(Vector3.Distance(transform.position, player.transform.position) <= pickup_distance)
			{
				UnityRuntimeServices.Invoke(player.transform.GetComponent("playerScript"), "pickupItem", new object[]{transform}, typeof(MonoBehaviour));
			}
		}
		
		if(beingThrown)
		{
			timeInAir = timeInAir + Time.deltaTime;
			// After 0.3 seconds in the air, passing false turns collision with Bob back on. The
			// timer and flag then reset, so this runs once per throw.
			if(timeInAir > 0.3f)
			{
				Physics.IgnoreCollision(transform.collider, GameObject.Find("Bob").transform.collider, false);
				timeInAir = 0;
				beingThrown = false;
			}
		}
		
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// The surface type is read from the parent's name, so unparented objects spawn nothing.
		if(collision.transform.parent)
		{
			Transform instantiator;
			if(collision.transform.parent.name == "bushes" || collision.transform.parent.name == "treeTops")
				instantiator = (Transform)Instantiate(leaf_generator, collision.contacts[0].point, transform.rotation);
				
			if(collision.transform.parent.name == "logs" || collision.transform.parent.name == "stump" || collision.transform.parent.name == "treeTrunks" || collision.transform.parent.name == "fenceSection01" || collision.transform.parent.name == "fenceSection02")
				instantiator = (Transform)Instantiate(wood_generator, collision.contacts[0].point, transform.rotation);
		}
	}
}
