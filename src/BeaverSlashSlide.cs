/*
 * Counts frames and, on frames 150 through 160, spins this body, opens the trapdoor, hides its
 * handle and starts the end indicator.
 */
using UnityEngine;

[System.Serializable]
public class BeaverSlashSlide : MonoBehaviour
{
	int timer = 0;
	int timerMax1 = 150;
	int timerMax2 = 160;
	
	void  Update ()
	{
		timer++;
		// The window is counted in frames, so its real length varies with frame rate.
		if (timer >= timerMax1 && timer <= timerMax2) {
			transform.rigidbody.AddTorque(Vector3.right * 100);
			((RaiseTrapDoor)GameObject.Find("trapdoorhinge").GetComponent("RaiseTrapDoor")).raising = true;
			GameObject.Find("trapDoorHandle").transform.renderer.enabled = false;
			GameObject.Find("Indicator_End").particleEmitter.emit = true;
		}
	}
	
	public virtual void Main ()
	{
	}
}
