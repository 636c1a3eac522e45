using UnityEngine;

[System.Serializable]
public class RandomSway : MonoBehaviour
{
	///This class is the rotation for the fairy leaves, but it's much more elaborate than this. 
	///The movement is in three phases: Starting position -> max sway one direction -> pass through starting position -> max sway opposite direction -> back to exact starting position.
	///The max sway is a random number, as well as the speed of that sway. 
	private double swayDistance;
	private string swayDirection  = "right";
	private double swaySpeed;
	private double currentSwayDistance;
	private double distanceRange  = 15;
	private double speedRangeLow  = 0.05f;
	/// <summary>
	/// The low and high speed are equal, so the speed is in fact always 0.05.
	/// </summary>
	private double speedRangeHigh  = 0.05f;
	private int currentPhase  = 3;
	
	void  Update ()
	{
		if (currentPhase >= 3) {
			// Distance is drawn from -15 to 15; its sign alone decides the first turn direction,
			// and swayDirection is set but never read.
			swayDistance = Random.Range((float)-distanceRange, (float)distanceRange);
			swaySpeed = Random.Range((float)speedRangeLow, (float)speedRangeHigh);
			currentPhase = 1;
			currentSwayDistance = 0;
			// The integer Range excludes 10, so 0 to 9 gives an even split.
			if (Random.Range(0, 10) >= 5) {
				swayDirection = "right";
			} else {
				swayDirection = "left";
			}
		} else {
			sway();
		}
	}
	
	public virtual void sway ()
	{
		if (currentPhase <= 2) {
			// At 0.05 per frame a 15 degree sway takes 300 frames each way.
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
	
	public virtual void incrementPhase ()
	{
		currentPhase++;
		swayDistance = 0;
	}
	
	public virtual void Main ()
	{
	}
}
