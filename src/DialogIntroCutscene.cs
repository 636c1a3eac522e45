/*
 * Supplies the intro cutscene's lines in its dialog member. CutsceneManager fetches the member by
 * name and converts it to a string array.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogIntroCutscene : MonoBehaviour
{
    public UnityScript.Lang.Array dialog;
    
    public DialogIntroCutscene ()
    {
        // Entries play in array order. CutsceneManager starts the closing fade when it is asked to
        // advance past the final entry, here "_".
        dialog = new UnityScript.Lang.Array(new object[] {
            "^Oh, hey?",
            "Yeah we\'re falling.",
            "#You\'re new here?",
            "I\'ve seen kids like you",
            "From Mr. Yamada\'s @magic show",
            "...",
            "He puts you in a box and says you\'ll disappear",
            "<Oh hey what\'s up",
            ">So you\'re actually shrinking now",
            "I mean, you haven\'t really disappeared at all",
            "You\'re just entering the cardboard box world.",
            "It\'s pretty @alright here.",
            "The magic show is pretty cool, check that out",
            "Oh also say hey to the blue monster for me.",
            "#He doesn\'t have a lot of friends or anything.",
            ".....",
            "Okay I\'m gonna go back",
            "Seeya@",
            "_"});
    }
}
