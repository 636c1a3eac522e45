/*
 * Records the object's starting position at Awake and puts it back there whenever it falls to a
 * height of -30 or lower.
 */
using UnityEngine;

public class ReturnBoxScript : MonoBehaviour
{
    public float initial_x;
    public float initial_y;
    public float initial_z;
    public ReturnBoxScript()
    {
    }
    
    public virtual  void  Awake()
    {
        initial_x = transform.position.x;
        initial_y = transform.position.y;
        initial_z = transform.position.z;
    }
    
    public virtual  void  Update()
    {
        if (transform.position.y <= -(30)) {
            // position returns a struct copy, so each axis is written into the copy and assigned
            // back; after the three passes the object sits at its full start position.
            var x_start = initial_x;
            var start = transform.position;
            start.x = x_start;
            transform.position = start;
            var y_start = initial_y;
            start = transform.position;
            start.y = y_start;
            transform.position = start;
            var z_start = initial_z;
            start = transform.position;
            start.z = z_start;
            transform.position = start;
        }
        
    }
    
    public virtual  void  Main()
    {        
    }
    
}
