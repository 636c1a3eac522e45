/*
 * Turns this object every frame so its forward axis points at the object named Bob.
 */
using UnityEngine;

public class TurnToFace : MonoBehaviour
{
    public TurnToFace()
    {
    }
    public virtual  void  Update()
    {
        transform.LookAt(GameObject.Find("Bob").transform);
    }
    
    public virtual  void  Main()
    {        
    }
    
}
