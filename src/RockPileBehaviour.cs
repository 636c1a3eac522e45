/*
 * Each frame, shows the prompt on "Prompt-Rock" while Bob is within pickup_distance of this pile
 * and hides it otherwise, calling enterFunctionality or exitFunctionality by name.
 */
using UnityEngine;
using UnityScript.Lang;

public class RockPileBehaviour : MonoBehaviour
{
	
	public float pickup_distance = 1.5f;

	public void Update()
	{
		GameObject player = GameObject.Find("Bob");
		if(Vector3.Distance(transform.position, player.transform.position) <= pickup_distance)
		{
			UnityRuntimeServices.Invoke(GameObject.Find("Prompt-Rock").transform.GetComponent("DisplayAttatchedPrompt"), "enterFunctionality", new object[]{}, typeof(MonoBehaviour));
		}
		else
		{
			UnityRuntimeServices.Invoke(GameObject.Find("Prompt-Rock").transform.GetComponent("DisplayAttatchedPrompt"), "exitFunctionality", new object[]{}, typeof(MonoBehaviour));
		}
	}
}
