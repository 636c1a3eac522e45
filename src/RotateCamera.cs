/*
 * Sets this object to the height of the object named CameraCube in Awake, then orbits it around
 * that cube's position about the world up axis.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    private float rotationSpeed;
    public RotateCamera()
    {
        this.rotationSpeed = (float) 5;
    }
    public virtual  void  Awake()
    {
        var newYpos = GameObject.Find("CameraCube").transform.position.y;
        var pos = transform.position;
        pos.y = newYpos;
        transform.position = pos;
    }
    
    public virtual  void  Update()
    {
        // The angle is scaled by deltaTime, which gives 5 degrees per second.
        transform.RotateAround(GameObject.Find("CameraCube").transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
    }
    
    public virtual  void  Main()
    {        
    }
    
}
