/*
 * Each frame, while Bob holds a box, turns three child electron emitters on or off from the
 * brightness of the Flashlight light on that box.
 */
using UnityEngine;

[System.Serializable]
public class ActivateEmitters : MonoBehaviour
{
	void  Update ()
	{
		GameObject player = GameObject.Find("Bob");
		
		// While no box is held nothing changes, so the emitters keep their last state.
		if (((playerScript)player.GetComponent("playerScript")).holdingBox) {
			Transform fl = ((playerScript)player.GetComponent("playerScript")).heldBox.Find("Flashlight");
			if (((Light)fl.GetComponent(typeof(Light))).intensity > 0.2f) {
				((Behaviour)transform.Find("ElectronEmitter1").GetComponent("ElectronEmitterBehaviour")).enabled = true;
				((Behaviour)transform.Find("ElectronEmitter2").GetComponent("ElectronEmitterBehaviour")).enabled = true;
				((Behaviour)transform.Find("ElectronEmitter3").GetComponent("ElectronEmitterBehaviour")).enabled = true;
			}
			// An intensity of exactly 0.2 meets neither test, so the emitters stay as they were.
			if (((Light)fl.GetComponent(typeof(Light))).intensity < 0.2f) {
				((Behaviour)transform.Find("ElectronEmitter1").GetComponent("ElectronEmitterBehaviour")).enabled = false;
				((Behaviour)transform.Find("ElectronEmitter2").GetComponent("ElectronEmitterBehaviour")).enabled = false;
				((Behaviour)transform.Find("ElectronEmitter3").GetComponent("ElectronEmitterBehaviour")).enabled = false;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
