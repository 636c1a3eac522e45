using UnityEngine;
using System.Collections;

[System.Serializable]
public class FinalCameraScript : MonoBehaviour
{
	///This entire script is the final camera zoom for the game.
	///It goes through several phases to get through the game, and interacts with the doors that are closing behind the boss room (where the player was).
	///Finally, the credits pop up and the player can go back to the title screen.
	
	bool startPos = true;
	bool startRotation = false;
	bool finalHold = false;
	bool almostFinalClose = false;
	bool finalClose = false;
	bool titleSpace = false;
	double currentRotation = 0;
	double neededRotation = 50;
	double rotationAmount = 0.1f;
	double doorRotation = 0;
	double doorNeeded = 90;
	double doorRotationAmount = 0.4f;
	double lerpedCurrent = 0;
	double lerpedNeeded = 125;
	double lerpedAmount = 3;
	
	
	void  Update ()
	{
		// Each flag hands off to the next, so exactly one stage runs per frame.
		if (startPos == true) {
			holdPosition();
		} else if (startRotation == true) {
			rotationMove();
		} else if (finalHold == true) {
			// finalHold is cleared inside the coroutine before it waits, so only one hold
			// coroutine starts.
			StartCoroutine(holdTheFinal());
		} else if (almostFinalClose == true) {
			// A new lerpUp starts every frame until the height is reached; the one that reaches
			// it clears almostFinalClose before it waits 3 seconds, so only one advances.
			StartCoroutine(lerpUp());
		} else if (finalClose == true) {
			closeDoor();
		} else if (titleSpace == true) {
			checkForSpace();
		}
	}
	
	public virtual void holdPosition ()
	{
		startPos = false;
		startRotation = true;
	}
	
	public virtual void rotationMove ()
	{
		// At 0.1 per frame the 50 degree tilt takes 500 frames.
		currentRotation += rotationAmount;
		transform.Rotate((float)-rotationAmount, 0, 0);
		if (currentRotation >= neededRotation) {
			finalHold = true;
			startRotation = false;
		}
	}
	
	public virtual IEnumerator  holdTheFinal ()
	{
		finalHold = false;
		yield return new WaitForSeconds (2);
		almostFinalClose = true;
	}
	
	public virtual IEnumerator  lerpUp ()
	{
		if (lerpedCurrent < lerpedNeeded) {
			// Rises 3 units a frame, so 125 is passed after 42 frames, ending 126 units up.
			float newPosY = (float)(transform.position.y + lerpedAmount);
			Vector3 newPos = transform.position;
			newPos.y = newPosY;
			transform.position = newPos;
			lerpedCurrent += lerpedAmount;
		}
		if (lerpedCurrent >= lerpedNeeded) {
			almostFinalClose = false;
			yield return new WaitForSeconds (3);
			finalClose = true;
		}
	}
	
	public virtual void closeDoor ()
	{
		doorRotation += doorRotationAmount;
		// The door turns 0.4 per frame, so 90 degrees takes 225 frames.
		GameObject.Find("DoorPivot").transform.Rotate((float)-doorRotationAmount, 0, 0);
		if (doorRotation >= doorNeeded) {
			((GUITexture)GameObject.Find("Credits").GetComponent("GUITexture")).enabled = true;
			finalClose = false;
			titleSpace = true;
		}
	}
	
	public virtual void checkForSpace ()
	{
		if (Input.GetButtonDown("Jump")) {
			// Jump returns to the title only after the credits are shown.
			Application.LoadLevel("RealTitleScreen");
		}
	}
	
	public virtual void Main ()
	{
	}
}
