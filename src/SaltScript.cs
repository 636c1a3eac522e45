/*
 * Writes three fixed lines to the console every frame and does nothing else.
 */
using UnityEngine;

public class SaltScript : MonoBehaviour
{
    public virtual  void  Update()
    {
        UnityEngine.MonoBehaviour.print("push it");
        UnityEngine.MonoBehaviour.print("push it real good");
        UnityEngine.MonoBehaviour.print("duhn");
    }
    
    public virtual  void  Main()
    {        
    }
    
}
