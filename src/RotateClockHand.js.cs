/*
 * While activated, swings this transform around rotation_pivot on the world up axis and makes the
 * alarm light pulse. After rotation_window seconds, it stops, turns the light off and resets the
 * timer, ready for the next activation.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateClockHand : MonoBehaviour
{
    public Transform rotation_pivot;
    
    public bool activated;
    
    public float rotation_timer;
    
    public float rotation_window;
    
    public Transform alarm;
    
    public bool light_up;
    
    public RotateClockHand ()
    {
        rotation_window = (float)10;
    }
    
    public virtual void Update ()
    {
        if (activated)
        {
            ((Light)alarm.GetComponent(typeof(Light))).enabled = true;
            // 36 degrees per second over the default 10-second window adds up to 360, one full
            // turn per activation.
            transform.RotateAround(rotation_pivot.transform.position,
                                   Vector3.up,
                                   36 * Time.deltaTime);
            rotation_timer += Time.deltaTime;
            if ((rotation_timer >= rotation_window))
            {
                rotation_timer = 0;
                activated = false;
                ((Light)alarm.GetComponent(typeof(Light))).enabled = false;
            }
            // light_up flips at the two bounds, so intensity bounces between 2 and 7 in steps of
            // 0.1. The steps are per frame, so the pulse rate depends on frame rate.
            if (light_up)
            {
                ((Light)alarm.GetComponent(typeof(Light))).intensity = ((Light)alarm.GetComponent(typeof(Light))).intensity 
                            + (float)0.1;
                if ((((Light)alarm.GetComponent(typeof(Light))).intensity >= (float)7))
                {
                    light_up = false;
                }
            }
            else
            {
                ((Light)alarm.GetComponent(typeof(Light))).intensity = ((Light)alarm.GetComponent(typeof(Light))).intensity 
                            - (float)0.1;
                if ((((Light)alarm.GetComponent(typeof(Light))).intensity <= (float)2))
                {
                    light_up = true;
                }
            }
        }
    }
}
