/*
 * Watches scene objects each frame and unlocks later conversations on TalkingRabbit. Once
 * FairyConvo1 has been held and YourDiceBox has a rigidbody, has not been thrown and is not
 * carried, FairyConvo2's actived is set after one second. Later, when YourDiceBox and RockDice
 * both show a face above 4 and Bob's boxList has at most one entry, FairyConvo3's actived is set
 * after three seconds. The unlocked flags make each step fire once and in that order.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FairMoniter : MonoBehaviour
{

    public int diceRolls;

    /// <summary>
    /// Set before its coroutine starts so the first unlock fires once; the second unlock requires
    /// it.
    /// </summary>
    public bool unlocked;

    public bool unlockedTwo;

    public virtual void Update()
    {
        // The && chain stops at the first false test, so later lookups run only when earlier ones
        // pass.
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && (object)GameObject.Find("YourDiceBox").rigidbody != null && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("YourDiceBox").GetComponent("FlipABox"), "hasBeenThrown")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("TalkingRabbit").GetComponent("FairyConvo1"), "hasHeldConversation")) && !unlocked)
        {
            unlocked = true;
            StartCoroutine_Auto(unlock());
        }
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "holdingBox")) && (object)GameObject.Find("YourDiceBox").rigidbody != null && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(GameObject.Find("YourDiceBox").GetComponent("NumberOn"), "face"), 4)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(GameObject.Find("RockDice").GetComponent("NumberOn"), "face"), 4)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "boxList"), "length"), 1)) && unlocked && !unlockedTwo)
        {
            unlockedTwo = true;
            StartCoroutine_Auto(unlockTwo());
        }
    }

    public virtual IEnumerator unlock()
    {
        // The delay counts from the frame the condition first held.
        yield return new WaitForSeconds(1);
        RuntimeServices.SetProperty(GameObject.Find("TalkingRabbit").GetComponent("FairyConvo2"), "actived", true);
    }

    public virtual IEnumerator unlockTwo()
    {
        yield return new WaitForSeconds(3);
        RuntimeServices.SetProperty(GameObject.Find("TalkingRabbit").GetComponent("FairyConvo3"), "actived", true);
    }

    public virtual void Main()
    {
    }
}
