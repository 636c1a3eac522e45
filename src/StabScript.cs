/*
 * Drives a repeating stab cycle. Phase 0 waits a random number of frames. Phase 1 moves down along
 * transform.up with growing speed until maxPosition is reached, then holds for 1.5 seconds. Phase
 * 2 moves back up at retreatMov until currentPosition returns to 0.
 */
using System;
using System.Collections;
using UnityEngine;

public class StabScript : MonoBehaviour
{
	
	double currentMov;
	double maxMov = 10;
	double retreatMov = 0.1f;
	double acc = 0.05f;
	
	double currentPosition;
	double maxPosition = 12;
	int currentPhase = 0;
	double randomNum;
	bool randomized;
	bool holding;

	public void Update()
	{
		if(currentPhase == 0)
		{
			phaseZeroMovement();
		}
		else if(currentPhase == 1)
		{
			// A new coroutine starts each frame while in phase 1, so the move runs once per frame;
			// at full depth only one 1.5 second wait is in progress at a time.
			StartCoroutine(phaseOneMovement());
		}
		else
		{
			phaseTwoMovement();
		}
	}
	
	public void phaseZeroMovement()
	{
		if(!randomized)
		{
			randomized = true;
			// The integer Range overload excludes the maximum, so the wait lasts 50 to 499 frames.
			randomNum = UnityEngine.Random.Range(50, 500);
		}
		
		if(randomNum > 0)
		{
			randomNum -= 1;
		}
		else
		{
			currentPhase = 1;
		}
	}
	
	public IEnumerator phaseOneMovement()
	{
		if (currentPosition < maxPosition)
		{
			if(currentMov < maxMov)
			{
				currentMov +=acc;
				if(currentMov > maxMov)
					currentMov = maxMov;
			}
			// Speed grows 0.05, 0.10, 0.15 and so on. The total passes 12 on the 22nd frame at
			// about 12.65, so the end position can overshoot maxPosition.
			transform.position += transform.up * (float)(-currentMov);
			currentPosition += currentMov;
		}
		if (currentPosition >= maxPosition && !holding)
		{
			holding = true;
			yield return new WaitForSeconds(1.5f);
			holding = false;
			currentMov = retreatMov;
			currentPhase = 2;
		}
	}
	
	public void phaseTwoMovement()
	{
		if (currentPosition > 0)
		{	
			transform.position += transform.up * (float)currentMov;
			currentPosition -= currentMov;
		}
		// currentPosition can fall slightly below 0 after the last step. The reset re-arms the
		// random wait for the next cycle.
		if (currentPosition <= 0)
		{
			randomized = false;
			currentMov = 0;
			currentPhase = 0;
		}
	}
}
