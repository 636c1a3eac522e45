/*
 * Sets shouldPop when an object named Bob enters this trigger; this class never clears it.
 */
using UnityEngine;

public class TutorialBunnyController : MonoBehaviour
{
    public bool shouldPop;
    public TutorialBunnyController()
    {
    }
    public virtual  void  OnTriggerEnter(UnityEngine.Collider @object)
    {
        if (@object.name == "Bob") {
            shouldPop = true;
        }
        
    }
    
    public virtual  void  Main()
    {        
    }
    
}
