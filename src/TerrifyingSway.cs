/*
 * Rocks the object back and forth on a random cycle. For each cycle Update draws a distance and a
 * speed, and sway moves the swayDistance counter toward zero by the speed each frame while
 * rotating the object by the same amount on all three axes. Reaching zero calls incrementPhase,
 * which flips the counter to the mirrored distance for a second pass; after the second pass Update
 * draws a new cycle.
 */
using System;
using UnityEngine;

public class TerrifyingSway : MonoBehaviour
{
    private double swayDistance;
    private double drawnSwayDistance;
    private string swayDirection;
    private double swaySpeed;
    /// <summary>
    /// The value swayDistance moves toward, set to 0 at each cycle.
    /// </summary>
    private double currentSwayDistance;
    private double distanceRange;
    private double speedRangeLow;
    private double speedRangeHigh;
    /// <summary>
    /// Phases 1 and 2 are the two passes of a cycle; 3 or above makes Update draw a new cycle.
    /// </summary>
    private int currentPhase;
    public TerrifyingSway()
    {
        this.swayDirection = (string) "right";
        this.distanceRange = (double) 25;
        this.speedRangeLow = (double) 0.1f;
        this.speedRangeHigh = (double) 1;
        this.currentPhase = (int) 1;
    }
    public virtual  void  Update()
    {
        if (currentPhase >= (int) 3) {
            swayDistance = Boo.Lang.Runtime.RuntimeServices.UnboxDouble(UnityScript.Lang.UnityRuntimeServices.Invoke(typeof( UnityEngine.Random), "Range", new object[]{- (distanceRange), distanceRange}, typeof( MonoBehaviour)));
            drawnSwayDistance = swayDistance;
            swaySpeed = Boo.Lang.Runtime.RuntimeServices.UnboxDouble(UnityScript.Lang.UnityRuntimeServices.Invoke(typeof( UnityEngine.Random), "Range", new object[]{speedRangeLow, speedRangeHigh}, typeof( MonoBehaviour)));
            currentPhase = (int) 1;
            currentSwayDistance = (double) 0;
            // Range(0, 10) yields 0 to 9, so right and left are equally likely.
            if (UnityEngine.Random.Range((int) 0, (int) 10) >= (int) 5) {
                swayDirection = (string) "right";
            }
            
            else {
                swayDirection = (string) "left";
            }
            
        } 
        else {
            sway();
        }
        
    }
    
    public virtual  void  sway()
    {
        if (currentPhase <= (int) 2) {
            // Example: with a drawn distance of 10 and speed 0.5, phase 1 lowers 10 to 0 in 20
            // frames, rotating -0.5 degrees per axis each frame, then phase 2 raises -10 to 0,
            // rotating the other way.
            if (swayDistance < currentSwayDistance) {
                swayDistance += swaySpeed;
                transform.Rotate((float) swaySpeed, (float) swaySpeed, (float) swaySpeed);
                // The >= check absorbs overshoot when the speed does not divide the distance
                // evenly: from -10 at speed 0.3 it stops at about 0.2 after 34 steps.
                if (swayDistance >= currentSwayDistance) {
                    incrementPhase();
                }
                
            }
            
            else {
                if (swayDistance > currentSwayDistance) {
                    swayDistance -= swaySpeed;
                    transform.Rotate((float) -(swaySpeed), (float) -(swaySpeed), (float) -(swaySpeed));
                    if (swayDistance <= currentSwayDistance) {
                        incrementPhase();
                    }
                    
                }
                
                else {
                    // Reached on the first frames, when swayDistance and its target both start at
                    // 0, so both passes go by at once and the first real cycle is drawn on the
                    // third frame.
                    if (swayDistance == currentSwayDistance) {
                        incrementPhase();
                    }
                    
                }
                
            }
            
        }
        
    }
    
    public virtual  void  incrementPhase()
    {
        ++currentPhase;
        // Mirrors the distance drawn for the cycle, so the next phase swings back the same amount,
        // for example from -10 to 10.
        swayDistance = -(drawnSwayDistance);
    }
    
    public virtual  void  Main()
    {        
    }
    
}
