using UnityEngine;

[System.Serializable]
public class FairySway : MonoBehaviour
{
	///This is the control class for the fairy's movement.
	///The sway is in three phases: Starting position -> max sway one direction -> pass through starting position -> max sway opposite direction -> back to exact starting position.
	///The max sway is based off of 'swayMax', while the speed of the swaying is one number, 'swaySpeed'.
	public double swayDistance;
	public string swayDirection  = "right";
	public double swaySpeed;
	public double swayMax  = 5;
	private double distanceRange  = 15;
	public double currentSwayDistance;
	private int currentPhase  = 3;
	
	void  Update ()
	{
		// Each cycle turns opposite to the last one, with distance plus or minus swayMax.
		if (currentPhase >= 3) {
			currentPhase = 1;
			currentSwayDistance = 0;
			if (swayDirection == "left") {
				swayDirection = "right";
				swayDistance = swayMax;
			} else {
				swayDirection = "left";
				swayDistance = swayMax * -1;
			}
		} else {
			// sway only moves during phases 1 and 2; phase 2 starts with a target of 0, which
			// returns the fairy to its start.
			sway();
		}
	}
	
	public virtual void sway ()
	{
		if (currentPhase <= 2) {
			// A step can overshoot the target by up to swaySpeed, because the angle moves by a
			// full step before the check.
			if (currentSwayDistance < swayDistance) {
				currentSwayDistance += swaySpeed;
				transform.Rotate(0, 0, (float)swaySpeed);
				if (currentSwayDistance >= swayDistance) {
					incrementPhase();
				}
			} else if (currentSwayDistance > swayDistance) {
				currentSwayDistance -= swaySpeed;
				transform.Rotate(0, 0, (float)-swaySpeed);
				if (currentSwayDistance <= swayDistance) {
					incrementPhase();
				}
			} else if (currentSwayDistance == swayDistance) {
				incrementPhase();
			}
		}
	}
	
	/// <summary>
	/// Resets the target to 0, so after the first reach the next phase swings back to the starting
	/// angle.
	/// </summary>
	public virtual void incrementPhase ()
	{
		currentPhase++;
		swayDistance = 0;
	}
	
	public virtual void Main ()
	{
	}
}
