/*
 * Turns a settled dice box to one fixed face. Whenever the rigidbody sleeps with its box_dice_one
 * child visible, Update starts flipTo. flipTo looks up the rotation for flipValue and, if the
 * NumberOn face differs, snaps to it, pushes the box up and makes Explosion3 emit for half a
 * second.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class FlipABoxFairy : MonoBehaviour
{
	public int flipValue = 2;
	public bool stopRotation;
	
 public virtual void Update()
{
if (this.rigidbody.IsSleeping() && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.Find("box_dice_one").GetComponent("MeshRenderer"), "enabled")))
	{
				StartCoroutine(flipTo());
	}
	if (!this.rigidbody.IsSleeping() && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.GetComponent("NumberOn"), "face"), flipValue) == false)
	{
		stopRotation = false;
	}
	// flipValue is forced to 4 after the checks, so from the second frame on every flip aims at
	// rotation four. A flipTo started in the very first frame still sees the serialized value,
	// because a coroutine runs up to its first yield when started.
	flipValue = 4;
}

 public virtual System.Collections.IEnumerator flipTo()
{
	var one = new Quaternion(0, -1, -1, 0);
	var two = new Quaternion(-1, 0, 0, 0);
	var three = new Quaternion(0, 0, -1, -1);
	var four = new Quaternion(1, -1, 0, 0);
	var five = new Quaternion(0, 0, 0, 1);
	var six = new Quaternion(0, -1, 1, 0);
	Quaternion neededRotation = default(Quaternion);
switch (flipValue)
	{
		case 1: 
			neededRotation = one;
			break;
		case 2: 
			neededRotation = two;
			break;
		case 3: 
			neededRotation = three;
			break;
		case 4: 
			neededRotation = four;
			break;
		case 5: 
			neededRotation = five;
			break; 
		case 6: 
			neededRotation = six;
			break;
	}
	// Once the face reads 4 this block is skipped, so a settled box that already matches only
	// starts flipTo calls that do nothing.
	if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.GetComponent("NumberOn"), "face"), flipValue) == false){
		this.transform.rotation = neededRotation;
		UnityScript.Lang.UnityRuntimeServices.Invoke(
		this.transform.gameObject.GetComponent("Rigidbody"), "AddForce", new object[] {0, 100, 0}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(
		this.transform.gameObject.GetComponent("Rigidbody"), "AddTorque", new object[] {0, 100, 0}, typeof(MonoBehaviour));
		stopRotation = true;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion3").GetComponent("ParticleEmitter"), "emit", true);
		yield return new WaitForSeconds(.5f);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion3").GetComponent("ParticleEmitter"), "emit", false);
	}	
}
}
