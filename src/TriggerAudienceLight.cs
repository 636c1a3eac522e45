/*
 * While an object named Bob stays in this trigger holding an item, sets start on the
 * SpotlightControl of BunnyLight and BunnyLight2 on each physics step, which begins their flicker.
 */
using UnityEngine;

public class TriggerAudienceLight : MonoBehaviour
{
    public TriggerAudienceLight()
    {
    }
    public virtual  void  OnTriggerStay(UnityEngine.Collider objectHit)
    {
        // The name is checked first, so no other object reaches the playerScript lookup.
        if ((objectHit.name == "Bob") && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(objectHit.GetComponent("playerScript"), "holdingItem"))) {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("BunnyLight").GetComponent("SpotlightControl"), "start", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("BunnyLight2").GetComponent("SpotlightControl"), "start", true);
        }
        
    }
    
    public virtual  void  Main()
    {        
    }
    
}
