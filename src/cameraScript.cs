using UnityEngine;

/// <summary>
/// The script on "Main Camera". While frozen it frames its target; otherwise it follows the target
/// from behind and reports whether the camera button, the right mouse button, is held.
/// </summary>
[System.Serializable]
public class cameraScript : MonoBehaviour
{
	public Transform target;
	public float targetHeight;
	public float targetDistance;
	public bool frozen;
	public bool cameraButtonDown;
	
	// Runs after the player has moved. With no target set it follows the player, found by name.
	void LateUpdate ()
	{
		if (!target && GameObject.Find("Bob")) {
			target = GameObject.Find("Bob").transform;
		}
		if (!target) {
			return;
		}
		if (frozen) {
			// targetDistance is measured along the target's back, so a negative one stands in front.
			cameraButtonDown = false;
			transform.position = target.position - target.forward * targetDistance + Vector3.up * targetHeight;
		} else {
			// The same distance that playerScript.snapCameraToPlayer snaps the camera to.
			cameraButtonDown = Input.GetMouseButton(1);
			transform.position = target.position - target.forward * 12.3f;
			GameObject.Find("Reticule").transform.Find("Image").renderer.enabled = cameraButtonDown;
		}
		transform.LookAt(target);
	}
}
