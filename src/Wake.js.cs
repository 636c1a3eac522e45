/*
 * Spawns a series of wake objects as children of this object. One comes immediately in Awake, then
 * one every wake_window seconds. Each timed wake is scaled by wake_number times scale_factor and
 * receives this object's from_box in its BombWakeBehaviour. When wake_number reaches wake_max,
 * this object is destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class BombWake : MonoBehaviour
{
    public int wake_number;
    
    public int wake_max;
    
    public float wake_timer;
    
    public float wake_window;
    
    public float scale_factor;
    
    public Transform wake;
    
    public Transform from_box;
    
    public BombWake ()
    {
        wake_max = 5;
        wake_window = (float)1;
        scale_factor = (float)10;
    }
    
    public virtual void Awake ()
    {
        // The first wake is named Wake0 and keeps the prefab's scale.
        Transform instance = (Transform)Instantiate(wake,
                                                    transform.position,
                                                    transform.rotation);
        instance.name = ("Wake" + wake_number);
        instance.parent = transform;
        wake_number++;
    }
    
    public virtual void Update ()
    {
        // deltaTime is added only in the else branch, so the frame that spawns a wake adds no time
        // to the next interval.
        if ((wake_timer >= wake_window))
        {
            if ((wake_number == wake_max))
            {
                // Destroy takes effect at the end of the frame, so the spawn below still runs on
                // this frame.
                Destroy(transform.gameObject);
            }
            Transform tempWake = (Transform)Instantiate(wake,
                                                        transform.position,
                                                        transform.rotation);
            tempWake.name = ("Wake" + wake_number);
            tempWake.parent = transform;
            // Example with the defaults: Wake1 is scaled 10 on every axis, and Wake4 is scaled 40.
            tempWake.localScale = new Vector3(wake_number * scale_factor,
                                              wake_number * scale_factor,
                                              wake_number * scale_factor);
            ((BombWakeBehaviour)tempWake.transform.GetComponent("BombWakeBehaviour")).from_box = from_box;
            wake_number++;
            wake_timer = 0;
        }
        else
        {
            wake_timer += Time.deltaTime;
        }
    }
}
