/*
 * Holds this cutscene's lines as a UnityScript Array in its dialog member. CutsceneManager reads
 * that member by name, converts it to string[] and plays the entries in order, one per key press.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogISwordboxCutscene : MonoBehaviour
{
    public UnityScript.Lang.Array dialog;
    
    public DialogISwordboxCutscene ()
    {
        dialog = new UnityScript.Lang.Array(new object[] {
            "^Eep!",
            "#It\'s you again??",
            "The blue monster murderer",
            "\'The blue bomber\'",
            "He was pretty #lonely, you know",
            "...",
            "Usually I feel bad when kids fall into the sword box",
            "It\'s weird, I don\'t feel bad about you",
            "Oh well, watch for sharp things",
            "@Good luck, kid",
            "_"});
    }
}
