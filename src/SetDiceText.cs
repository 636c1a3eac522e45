/*
 * Each frame, builds a label such as 3-1-6 from the faces of box_dice, box_dice2 and box_dice3 and
 * writes it to this object's TextMesh.
 */
using UnityEngine;

[System.Serializable]
public class SetDiceText : MonoBehaviour
{
    public string diceValues = @"";
    public string goalText = @"1-2-3";
    
    public virtual void Update()
    {
        // Cleared first so the label is rebuilt rather than appended to across frames.
        diceValues = "";
        diceValues = diceValues + ((NumberOn)GameObject.Find("box_dice").GetComponent("NumberOn")).face;
        diceValues = diceValues + "-";
        diceValues = diceValues + ((NumberOn)GameObject.Find("box_dice2").GetComponent("NumberOn")).face;
        diceValues = diceValues + "-";
        diceValues = diceValues + ((NumberOn)GameObject.Find("box_dice3").GetComponent("NumberOn")).face;
        ((TextMesh)transform.GetComponent("TextMesh")).text = diceValues;
    }
}
