/*
 * Keeps the thrown dice box showing the same face as the object named RockDice. Update copies
 * RockDice's face into flipValue each frame and watches Bob's playerScript to see when the object
 * named YourDiceBox is released; on release it freezes Bob and points the camera at
 * YourDiceBoxTarget. Once the rigidbody sleeps, flipTo snaps the box to the rotation for flipValue
 * if its own face differs, kicks it upward with a particle burst, then gives control back to Bob.
 * insideQueue, set from FlipABoxLoaded, selects a delayed handback.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class FlipABox : MonoBehaviour
{
	public int flipValue = 2;
	public bool stopRotation;
	/// <summary>
	/// throwHelp records that Bob held YourDiceBox. The first frame he holds nothing while it is
	/// set turns it into hasBeenThrown, which flipTo clears.
	/// </summary>
	public bool hasBeenThrown;
	public bool throwHelp;
	public bool go;
	/// <summary>
	/// Set by FlipABoxLoaded. It makes flipTo wait an extra second and place the camera behind Bob
	/// before unfreezing him, then clears itself.
	/// </summary>
	public bool insideQueue;
	
 public virtual void Update()
{
if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "heldBox"), "transform"), GameObject.Find("YourDiceBox").transform))
	{
		throwHelp = true;
	}
	// On release the camera jumps to YourDiceBoxTarget and follows it at height 3 and distance -4.
	// Both camera and Bob stay frozen until flipTo hands control back.
	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && throwHelp)
	{
		hasBeenThrown = true;
		throwHelp = false;
		GameObject.Find("Main Camera").transform.position = GameObject.Find("YourDiceBoxTarget").transform.position;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(
			GameObject.Find("Main Camera").GetComponent("cameraScript"),
			 "target", GameObject.Find("YourDiceBoxTarget").transform);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "targetHeight", 3);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "targetDistance", -4);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", true);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown", false);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", true);
	}
	
	// A settled, visible box starts flipTo after a throw or whenever its face differs from
	// flipValue. Here flipValue still holds the copy made at the end of the previous frame.
	if (this.rigidbody.IsSleeping() && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.Find("box_dice2").GetComponent("MeshRenderer"), "enabled")) && (hasBeenThrown || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.GetComponent("NumberOn"), "face"), flipValue) == false))
	{
		StartCoroutine(flipTo());
	}
	if (!this.rigidbody.IsSleeping() && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.GetComponent("NumberOn"), "face"), flipValue) == false)
	{
		stopRotation = false;
	}
	// Copied last, so the next frame's checks, and any flipTo started then, compare against
	// RockDice's current face.
	flipValue = (Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("RockDice").GetComponent("NumberOn"), "face")));
}

 public virtual System.Collections.IEnumerator flipTo()
{
	hasBeenThrown = false;
	var one = new Quaternion(0, -1, -1, 0);
	var two = new Quaternion(-1, 0, 0, 0);
	var three = new Quaternion(0, 0, -1, -1);
	var four = new Quaternion(1, -1, 0, 0);
	var five = new Quaternion(0, 0, 0, 1);
	var six = new Quaternion(0, -1, 1, 0);
	// A flipValue outside 1 to 6 leaves neededRotation at its default value.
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
	// Example: RockDice shows 5 and this box shows 2. The box is set to rotation five, given force
	// and torque of 100 on the y axis, and Explosion2 emits for half a second.
	if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.GetComponent("NumberOn"), "face"), flipValue) == false){
		this.transform.rotation = neededRotation;
		UnityScript.Lang.UnityRuntimeServices.Invoke(
		this.transform.gameObject.GetComponent("Rigidbody"), "AddForce", new object[] {0, 100, 0}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(
		this.transform.gameObject.GetComponent("Rigidbody"), "AddTorque", new object[] {0, 100, 0}, typeof(MonoBehaviour));
		stopRotation = true;
		print("big");	
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion2").GetComponent("ParticleEmitter"), "emit", true);
		yield return new WaitForSeconds(.5f);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion2").GetComponent("ParticleEmitter"), "emit", false);
		print("boom");
	}	
	
	yield return new WaitForSeconds(.5f);
	// Control goes back to Bob here only if the TalkingRabbit conversation has happened and the
	// queue path is not taken. Otherwise the camera and Bob stay frozen.
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("TalkingRabbit").GetComponent("FairyConvo2"), "hasHeldConversation")) && !insideQueue)
	{
		Boo.Lang.Runtime.RuntimeServices.SetProperty(
		GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
	}

	if (insideQueue)
	{
		yield return new WaitForSeconds(1);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(
		GameObject.Find("Main Camera").GetComponent("cameraScript"), "target", GameObject.Find("Bob").transform);
		// Places the camera 4 units behind Bob along his forward axis. For example, Bob at (0, 0,
		// 0) facing +z puts the camera at (0, 0, -4).
		GameObject.Find("Main Camera").transform.position = (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target"), "position") + (-4 * (Vector3) UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "target"), "forward"));
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Main Camera").GetComponent("cameraScript"), "frozen", false);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "frozen", false);
		insideQueue = false;
	}
	
}
}
