/*
 * On start, copies Bob's aq dirtSteps into defaultSteps and land_Dirt into land_Default, then
 * copies those into steps and land.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Javalava : MonoBehaviour
{
	void  Update ()
	{
	}
	
	void  Start ()
	{
		// Properties are reached by name at run time, so a wrong name fails only when Start runs.
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "defaultSteps", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "dirtSteps"));
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Default", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Dirt"));
		// This pair must come after the first, since it reads the values just written.
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "steps", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "defaultSteps"));
		RuntimeServices.SetProperty(GameObject.Find("Bob").GetComponent("aq"), "land", UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("aq"), "land_Default"));
	}
	
	public virtual void Main ()
	{
	}
}
