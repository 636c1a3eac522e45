/*
 * Drops an object again and again from its starting height, each time at a random x and with a
 * random tumble. Start records the initial y and calls Reset. Reset repositions the object, picks
 * a random delay and duration, and starts a rotation tween and a 15-unit downward move. That
 * move's oncomplete calls Reset again, so the cycle repeats. delayBeforeStart adds an extra wait
 * to the first fall only.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FallingObject : MonoBehaviour
{
    private double fallTime;
    
    private double originalY;
    
    private double delayBeforeFall;
    
    public double delayBeforeStart;
    
    public FallingObject ()
    {
        // Reset replaces this default before any tween uses it.
        fallTime = 8;
    }
    
    public virtual void Start ()
    {
        originalY = this.transform.position.y;
        Reset();
    }
    
    public virtual void Reset ()
    {
        // Picks the x within plus or minus 2.7 world units and keeps the current y and z.
        float tempXValue = UnityEngine.Random.Range(-(float)2.7, (float)2.7);
        var startPosition = this.transform.position;
        startPosition.x = tempXValue;
        this.transform.position = startPosition;
        this.transform.localRotation = UnityEngine.Random.rotation;
        var resetY = originalY;
        var resetPosition = transform.position;
        resetPosition.y = (float)resetY;
        transform.position = resetPosition;
        // Both Range calls take integers, so the maximum is excluded. The delay is a whole number
        // from 1 to 7 seconds, and the fall time a whole number from 8 to 11 seconds.
        delayBeforeFall = UnityEngine.Random.Range(1, 8);
        fallTime = UnityEngine.Random.Range(8, 12);
        // RotateBy counts in whole turns, so each axis turns between 0.01 and 1 full revolution
        // over the fall. This tween waits only delayBeforeFall, not delayBeforeStart.
        iTween.RotateBy(this.gameObject,
                        new Hashtable() {
                            { "amount",
                              new Vector3(UnityEngine.Random.Range((float)0.01,
                                                                   (float)1),
                                          UnityEngine.Random.Range((float)0.01,
                                                                   (float)1),
                                          UnityEngine.Random.Range((float)0.01,
                                                                   (float)1)) },
                            { "delay",
                              delayBeforeFall },
                            { "time",
                              fallTime }
                        });
        iTween.MoveAdd(this.gameObject,
                       new Hashtable() {
                           { "delay",
                             (delayBeforeFall + delayBeforeStart) },
                           { "y",
                             (-15) },
                           { "easetype",
                             "linear" },
                           { "space",
                             "world" },
                           { "time",
                             fallTime },
                           { "oncomplete",
                             "Reset" }
                       });
        // Zeroing here means only the first cycle includes the extra starting delay.
        delayBeforeStart = 0;
    }
}
