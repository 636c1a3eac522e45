/*
 * Shows a prompt by spawning a copy of targets[0] in enterFunctionality and destroys it in
 * exitFunctionality. The trigger callbacks react only to a collider named "Bob", and only while
 * trigger_on is set. This object's own renderer is hidden at Awake.
 */
using Boo.Lang.Runtime;
using UnityEngine;

public class DisplayAttatchedPrompt : MonoBehaviour
{
	
	public Transform[] targets;
	public object tutorialPrompt;
	public bool trigger_on;
	public bool isShown;

	public void Awake()
	{
		transform.renderer.enabled = false;
	}

	public void OnTriggerStay(Collider hitObject)
	{
		if(trigger_on && !isShown)
		{
			if(hitObject.name == "Bob")
			{
				enterFunctionality();	
			}
		}
	}
	
	public void OnTriggerExit(Collider hitObject)
	{
		if(trigger_on && isShown)
		{
			if(hitObject.name == "Bob")
			{
				exitFunctionality();	
			}
		}
	}
	
	public void enterFunctionality()
	{
		if(!RuntimeServices.ToBool(tutorialPrompt))
		{
			trigger_on = true;
			isShown = true;
			tutorialPrompt = (Transform)Instantiate(targets[0], targets[0].position, targets[0].rotation);
		}
	}
	
	public void exitFunctionality()
	{
		if(RuntimeServices.ToBool(tutorialPrompt))
		{	
			isShown = false;
			Destroy(((Transform)tutorialPrompt).gameObject);
			// Clearing trigger_on stops the trigger callbacks until enterFunctionality runs again
			// and sets it back.
			trigger_on = false;
		}
	}
}
