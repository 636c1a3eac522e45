/*
 * Runs the beaver slash sequence once triggerSlash sets needToMove. The sword slides into place,
 * waits two seconds, then rotates 75 degrees in 5-degree steps. After that it is moved far aside,
 * and the beaver's halves are freed to fall. Three seconds later Bob and the camera are unfrozen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BeaverTrigger : MonoBehaviour
{
	bool swordPositioned = false;
	double movementSpeed = 5;
	double rotationCurrent = 0;
	double rotationMax = 75;
	bool needToMove = false;
	bool fallen = false;
	Vector3 positionNeeded = new Vector3(-6.233688f, 4.230419f, -7.686089f);
	
	void  Update ()
	{
		if (needToMove == true) {
			// A new positionSword starts on each frame while needToMove is set, and each one moves
			// the sword one step.
			StartCoroutine(positionSword());
		} else if (swordPositioned == true) {
			moveSlash();
		}
	}
	
	public virtual void triggerSlash ()
	{
		needToMove = true;
	}
	
	public virtual IEnumerator  positionSword ()
	{
		Transform beaverSword = GameObject.Find("BeaverSword").transform;
		// Only the x of positionNeeded is tested. Each step moves the sword 5/15, about 0.33
		// units, along its negative right axis.
		if (beaverSword.localPosition.x < positionNeeded.x) {
			beaverSword.localPosition = (beaverSword.localPosition) + beaverSword.transform.right * (float)(-movementSpeed) / 15;
		} else {
			// Once in place, needToMove is cleared before the wait, so no more coroutines start and
			// this one alone sets swordPositioned.
			needToMove = false;
			yield return new WaitForSeconds (2);
			swordPositioned = true;
		}
	}
	
	public virtual void moveSlash ()
	{
		Transform beaverSword = GameObject.Find("BeaverSword").transform;
		// 75 degrees at 5 per frame gives 15 frames of rotation.
		if (rotationCurrent < rotationMax) {
			beaverSword.Rotate(0, (float)movementSpeed, 0);
			rotationCurrent += movementSpeed;
		} else {
			// Clearing swordPositioned stops Update calling moveSlash again, so slashEnd starts
			// once.
			swordPositioned = false;
			// Adding -1000 to x moves the sword far from its place rather than flipping it.
			float yFlip = beaverSword.localPosition.x - 1000;
			Vector3 newPos = beaverSword.localPosition;
			newPos.x = yFlip;
			beaverSword.localPosition = newPos;
			
			StartCoroutine(slashEnd());
		}
	}
	
	public virtual IEnumerator  slashEnd ()
	{
		// fallen lets only the first slashEnd lift and free the halves, but every call still waits
		// and unfreezes.
		if (fallen == false) {
			fallen = true;
			float newPosY = transform.Find("beaver_top_half").transform.position.y + 0.5f;
			Vector3 newPos = transform.Find("beaver_top_half").transform.position;
			newPos.y = newPosY;
			transform.Find("beaver_top_half").transform.position = newPos;
			
			transform.Find("beaver_bottom_half").rigidbody.isKinematic = false;
			transform.Find("beaver_top_half").rigidbody.isKinematic = false;
			
			((BeaverSlashSlide)transform.Find("beaver_bottom_half").GetComponent("BeaverSlashSlide")).enabled = true;
			
		}
		yield return new WaitForSeconds (3);
		
		((playerScript)GameObject.Find("Bob").GetComponent("playerScript")).frozen = false;
		((cameraScript)GameObject.Find("Main Camera").GetComponent("cameraScript")).frozen = false;
		((cameraScript)GameObject.Find("Main Camera").GetComponent("cameraScript")).target = GameObject.Find("Bob").transform;
	}
	
	public virtual void Main ()
	{
	}
}
