/*
 * At Awake, hides this marker and spawns the player prefab at its position and rotation. The
 * spawned player's respawn point is set to this marker.
 */
using UnityEngine;

public class SpawnPrefab : MonoBehaviour
{
	
	public Transform playerPrefab;
	public Transform bob;
	
	public void Awake()
	{
		OnSinglePlayerLoaded();
	}
	
	public void OnSinglePlayerLoaded()
	{
		transform.renderer.enabled = false;
		bob = (Transform)Instantiate(playerPrefab, transform.position, transform.rotation);
		// Other scripts find the player by this name.
		bob.name = "Bob";
		((RespawnConditions)bob.GetComponent(typeof(RespawnConditions))).respawnpoint = transform;
		Camera.main.enabled = true;
	}
}
