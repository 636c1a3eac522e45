/*
 * Turns a box and a linked target step by step after rotateRoom is called. rotateRoom adds
 * maxRotation to currentRotation, so repeated calls queue extra turning. Each Update,
 * interpolateRotation rotates boxPosition and the second TeleportToTarget target by one degree
 * about local z (right, left) or x (up, down). While turning it zeroes gravity on every syncArray
 * entry, and once idle it sets gravity to 20; updateRotation then stores the current rotation in
 * pastRotation. syncRotation and syncForces copy this object's change in rotation and its height
 * onto that same target.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class RoomRotation : MonoBehaviour
{
    public Transform boxPosition;
    /// <summary>
    /// Degrees added per rotateRoom call; at one degree per frame, the default 90 takes 90 frames.
    /// </summary>
    public int maxRotation = 90;
    public int currentRotation;
    public string rotationDir=@"right";
    public Quaternion pastRotation;
    public bool shouldSync = true;
    public Array syncArray = new Array();
    
    public virtual void Awake()
    {
        pastRotation = transform.rotation;
    }
    
    public virtual void Update()
    {
        interpolateRotation();
        updateRotation();
    }
    
    public virtual void updateRotation()
    {
        pastRotation = transform.rotation;
    }
    
    public virtual void rotateRoom( string dir , Transform boxPosition )
    {
        this.boxPosition = boxPosition;
        rotationDir = dir;
        currentRotation += maxRotation;
    }
    
    public virtual void interpolateRotation()
    {
        if ( currentRotation > 0 )
        {
            // TeleportToTarget on this object needs at least two targets, or this index throws.
            Transform targetPosition = ((TeleportToTarget)transform.GetComponent("TeleportToTarget")).targets[1];
            disableGravity();
            // An unknown direction rotates nothing but still uses up one step of currentRotation.
            switch ( rotationDir )
            {
                case @"right":
                {
                    boxPosition.Rotate(Vector3.forward);
                    targetPosition.Rotate(Vector3.forward);
                    break;
                }
                case @"left":
                {
                    boxPosition.Rotate(-Vector3.forward);
                    targetPosition.Rotate(-Vector3.forward);
                    break;
                }
                case @"up":
                {
                    boxPosition.Rotate(Vector3.right);
                    targetPosition.Rotate(Vector3.right);
                    break;
                }
                case @"down":
                {
                    boxPosition.Rotate(-Vector3.right);
                    targetPosition.Rotate(-Vector3.right);
                    break;
                }
            }
            --currentRotation;
            if ( currentRotation <= 0 )
            {
                currentRotation = 0;
            }
        }
        else
        {
            // Runs every idle frame, so any other change to gravity on these objects is reset to
            // 20.
            enableGravity();
        }
    }
    
    public virtual void disableGravity()
    {
        for ( int i = 0; i < syncArray.length; i++ )
        {
            // Each syncArray entry must have a playerScript exposing a gravity member;
            // the call is resolved late, so a mismatch fails only when it runs.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(syncArray[i], "GetComponent", new object[] { "playerScript" }), "gravity", 0);
        }
    }
    
    public virtual void enableGravity()
    {
        for ( int i = 0; i < syncArray.length; i++ )
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(syncArray[i], "GetComponent", new object[] { "playerScript" }), "gravity", 20);
        }
    }
    
    public virtual void syncRotation()
    {
        if ( shouldSync )
        {
            Transform targetPosition = ((TeleportToTarget)transform.GetComponent("TeleportToTarget")).targets[1];
            // transform.rotation times the inverse of pastRotation is the turn made since Update
            // last stored pastRotation; it is applied on top of the target's own rotation.
            targetPosition.rotation *= transform.rotation * Quaternion.Inverse(pastRotation);
        }
    }
    
    public virtual void syncForces()
    {
        Transform targetPosition = ((TeleportToTarget)transform.GetComponent("TeleportToTarget")).targets[1];
        Vector3 syncedPosition = targetPosition.position;
        // Only height is copied; the target keeps its own x and z.
        syncedPosition.y = transform.position.y;
        targetPosition.position = syncedPosition;
    }
}
