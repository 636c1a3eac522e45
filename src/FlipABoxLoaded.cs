/*
 * Watches the object named RockDice being thrown and, once this box settles, passes the result to
 * FlipABox on YourDiceBox. Update detects the release through Bob's playerScript as FlipABox does.
 * flipTo then flags that box as thrown and queued, moves the camera to YourDiceBoxTarget and makes
 * Explosion2 emit for half a second.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class FlipABoxLoaded : MonoBehaviour
{
	public int flipValue = 2;
	public bool stopRotation;
	public bool hasBeenThrown;
	public bool throwHelp;
	
 public virtual void Update()
{
if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "heldBox"), "transform"), GameObject.Find("RockDice").transform))
	{
		throwHelp = true;
	}
	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && throwHelp)
	{
		hasBeenThrown = true;
		throwHelp = false;
	}
	
	// flipTo clears hasBeenThrown before its first yield, so one throw starts one flip.
	if (this.rigidbody.IsSleeping() && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.transform.Find("box_dice").GetComponent("MeshRenderer"), "enabled")) && hasBeenThrown)
	{
		StartCoroutine(flipTo());
	}
}

 public virtual System.Collections.IEnumerator flipTo()
{
	hasBeenThrown = false;
	// With Bob empty-handed, setting throwHelp makes FlipABox's next Update freeze Bob and the
	// camera. insideQueue makes its flipTo end with the delayed handback to Bob.
	Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("YourDiceBox").GetComponent("FlipABox"), "throwHelp", true);
	Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("YourDiceBox").GetComponent("FlipABox"), "hasBeenThrown", true);
	Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("YourDiceBox").GetComponent("FlipABox"), "insideQueue", true);
	GameObject.Find("Main Camera").transform.position = GameObject.Find("YourDiceBoxTarget").transform.position;
		Boo.Lang.Runtime.RuntimeServices.SetProperty(
			GameObject.Find("Main Camera").GetComponent("cameraScript"),
			 "target", GameObject.Find("YourDiceBoxTarget").transform);
	Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion2").GetComponent("ParticleEmitter"), "emit", true);
	yield return new WaitForSeconds(.5f);
	Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Explosion2").GetComponent("ParticleEmitter"), "emit", false);
		
}
}
