/*
 * Puts a reticule in front of the main camera and keeps it spinning. Awake copies the camera's
 * rotation and position, then moves the reticule 1.2 units forward, a twentieth of a unit right
 * and an eighth down, using the reticule's own axes. It then parents the reticule to the camera so
 * it follows the camera's moves. Update rolls it about its local z axis by rotationSpeed degrees
 * each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class ReticuleMovement : MonoBehaviour
{
    public double rotationSpeed;
    
    public bool scaling_up;
    
    public bool scaling_down;
    
    public ReticuleMovement ()
    {
        rotationSpeed = 2;
    }
    
    public virtual void Awake ()
    {
        this.transform.rotation = GameObject.Find("Main Camera").transform.rotation;
        this.transform.position = GameObject.Find("Main Camera").transform.position;
        this.transform.position = this.transform.position 
                    + GameObject.Find("Main Camera").transform.forward * (float)1.2;
        this.transform.position = this.transform.position + this.transform.right 
                    / (float)20;
        this.transform.position = this.transform.position - this.transform.up 
                    / (float)8;
        // Parenting comes after positioning, so the offset worked out above becomes the fixed
        // local offset from the camera.
        this.transform.parent = GameObject.Find("Main Camera").transform;
        this.transform.localScale = new Vector3((float)0.25,
                                                (float)0.25,
                                                (float)0.25);
    }
    
    public virtual void Update ()
    {
        this.transform.Rotate((float)0, (float)0, (float)-rotationSpeed);
    }
}
