using UnityEngine;

[System.Serializable]
public class BombScript : MonoBehaviour
{
	///'bomb_active' stores whether the bomb's been lit or not.
	///'tick_time' is the timer that tracks how long the bomb's been lit.
	///'explode_time' is the time the bomb has to be lit before it explodes.
	///'bomb_wake' is the prefab that's used when the bomb explodes.
	///'slug_distance' is the distance away from the end boss trigger area the bomb can get before it floats to the top.
	///'has_floated' keeps track of whether the bomb has floated or not.
	public bool bomb_active  = false;
	public float tick_time  = 0.0f;
	public float explode_time  = 10.0f;
	public Transform bomb_wake ;
	public float slug_distance  = 2.0f;
	public bool has_floated  = false;
	public AudioClip explosion ;
	
	
	void  Update ()
	{
		//If the bomb is active, it will spark and use its timer once this script's been activated.
		if (bomb_active == true) {
			// Sparks and light are switched on every frame while lit.
			transform.parent.transform.Find("Sparks").particleEmitter.emit = true;
			transform.parent.transform.Find("Sparks").light.enabled = true;
			tick_time += Time.deltaTime;
			
			//Once the timer goes over 'explode_time', it will make the bomb explode, propelling the box with physics. Additional stuff happens there for tracking the end boss' state as well.
			if (tick_time >= explode_time) {
				// Clearing bomb_active and the timer first makes sure only one wake is spawned per
				// lighting.
				bomb_active = false;
				tick_time = 0;
				Transform wakeBomb_Local ;
				wakeBomb_Local = (Transform)Instantiate (bomb_wake , transform.position , transform.rotation );
				((BombWake)wakeBomb_Local.transform.GetComponent("BombWake")).from_box = transform.parent;
				((Rigidbody)transform.parent.GetComponent("Rigidbody")).useGravity = true;
				transform.parent.transform.Find("Sparks").particleEmitter.emit = false;
				transform.parent.transform.Find("Sparks").light.enabled = false;
				// The explosion plays on the main camera's audio source at half volume.
				GameObject.Find("Main Camera").audio.PlayOneShot(explosion, 0.5f);
			}
		}
		
		//If the end boss is still around, and if the bomb gets close enough, the bomb will hover. This is the case regardless of whether the bomb is currently lit or not.
		//Finally, if the bomb is not lit, then the bomb will be pushed back against the player's facing direction.
		if (GameObject.Find("beast")) {
			// Distance is measured from the boss backboard to this object, not to the box parent.
			if (Vector3.Distance(GameObject.Find("beast").transform.Find("beast_backboard").transform.position, transform.position) <= slug_distance) {
				((Rigidbody)transform.parent.GetComponent("Rigidbody")).useGravity = false;
				((Rigidbody)transform.parent.GetComponent("Rigidbody")).velocity = new Vector3(0, 0, 0);
				// Within range a lit bomb hovers in place; has_floated records that this happened.
				if (bomb_active == true) {
					has_floated = true;
				}
				// An unlit bomb is thrown back at 10 units per second, away from Bob's facing
				// direction, and falls again.
				if (bomb_active == false) {
					((Rigidbody)transform.parent.GetComponent("Rigidbody")).velocity = GameObject.Find("Bob").transform.forward * -1 * 10;
					((Rigidbody)transform.parent.GetComponent("Rigidbody")).useGravity = true;
				}
			}
		}
		
		
	}
	
	public virtual void Main ()
	{
	}
}
