/*
 * On start, copies Bob's aq creakySteps into defaultSteps and land_Creaky into land_Default, then
 * copies those into steps and land.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class PlayerSoundCreaky : MonoBehaviour
{
	void  Update ()
	{
	}
	
	void  Start ()
	{
		// Properties are reached by name at run time, so a wrong name fails only when Start runs.
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "defaultSteps", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "creakySteps"));
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Default", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Creaky"));
		// This pair must come after the first, since it reads the values just written.
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "steps", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "defaultSteps"));
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "land", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Default"));
	}
	
	public virtual void Main ()
	{
	}
}
