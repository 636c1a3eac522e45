/*
 * Spins a pivot child every frame and throws a rock once per full turn. Awake moves the Bear_Arm
 * child under RotationPoint, so the rotation Update applies to RotationPoint carries the arm with
 * it. Update adds the same degrees to currentRotation. Each time that total reaches 360, it spawns
 * Rock at ThrowPoint and launches it backward and upward.
 */
using System;
using UnityEngine;

[Serializable]
public class BearThrow : MonoBehaviour
{
    public double rotationSpeed;
    
    public double currentRotation;
    
    public bool throwing;
    
    public GameObject Rock;
    
    public BearThrow ()
    {
        rotationSpeed = 2;
        throwing = true;
    }
    
    public virtual void Awake ()
    {
        transform.Find("Bear_Arm").parent = transform.Find("RotationPoint");
    }
    
    public virtual void Update ()
    {
        if (throwing)
        {
            transform.Find("RotationPoint").transform.Rotate((float)rotationSpeed,
                                                             (float)0,
                                                             (float)0);
            // The count rises by rotationSpeed degrees per frame, not per second. At the default
            // of 2, a throw comes every 180 frames.
            currentRotation += rotationSpeed;
            if ((currentRotation >= 360))
            {
                GameObject tempRock = (GameObject)Instantiate(Rock,
                                                              transform.Find("ThrowPoint").position,
                                                              Quaternion.identity);
                ((Rigidbody)tempRock.GetComponent("Rigidbody")).velocity = (transform.forward 
                            * (float)(-10) + transform.up * (float)5);
                // Subtracting instead of zeroing keeps any overshoot. For example, at a speed of 7
                // a turn ends at 364, and the extra 4 degrees count toward the next throw.
                currentRotation -= 360;
            }
        }
    }
}
