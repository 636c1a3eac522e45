/*
 * Puts this object under the object named DoorPivot when it awakes.
 */
using UnityEngine;

public class SetParent : MonoBehaviour
{
    public  void  Awake()
    {
        transform.parent = UnityEngine.GameObject.Find("DoorPivot").transform;
    }
    
    public  void  Main()
    {        
    }
    
}
