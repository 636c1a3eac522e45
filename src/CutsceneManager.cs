/*
 * Types out a cutscene's dialog line by line, then fades to another scene. Start reads the dialog
 * property of dialogScript, converts it to string[] if needed and shows the first line. Each
 * frame, Update lets a key press advance only when the current line is fully typed and the
 * character's animation reports done. It also sets typeSpeed to 0 while any key is held and calls
 * TypeOutLine. After the last line, AdvanceConvo fades the music and camera over 2 seconds, and
 * LoadNextScene runs once the fade completes.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class CutsceneManager : MonoBehaviour
{
    public string[] dialog;
    
    public Component dialogScript;
    
    /// <summary>
    /// Starts at -1 so that the first AdvanceConvo, called from Start, moves to index 0.
    /// </summary>
    private int line;
    
    private bool lineDone;
    
    private int linePos;
    
    public double typeSpeed;
    
    /// <summary>
    /// Stores the inspector value in Awake, so Update can restore it after a held key has set
    /// typeSpeed to 0.
    /// </summary>
    private double typeSpeedOriginal;
    
    private double typeTimer;
    
    public string sceneToLoad;
    
    public GameObject character;
    
    private Component animate;
    
    public GameObject prop;
    
    private Component propAnimate;
    
    public string loadingText;
    
    public GameObject continueText;
    
    public CutsceneManager ()
    {
        line = -1;
    }
    
    public virtual void Awake ()
    {
        iTween.CameraFadeAdd();
        typeSpeedOriginal = typeSpeed;
        animate = character.GetComponent("CharacterAnimate");
        // The prop is optional. propAnimate is filled only when prop is assigned.
        if (prop) { propAnimate = prop.GetComponent("CharacterAnimate"); }
    }
    
    public virtual void Start ()
    {
        // The lookup is by property name at runtime, so the dialog can come from any component
        // with a dialog member. The dialog components keep it as a UnityScript Array, which is why
        // Coerce to string[] may be needed.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(dialogScript, "dialog")))
        {
            object dialogValue = UnityRuntimeServices.GetProperty(dialogScript, "dialog");
            if (!(dialogValue is string[]))
            {
                dialogValue = RuntimeServices.Coerce(dialogValue, typeof(string[]));
            }
            dialog = (string[])dialogValue;
        }
        else
        {
            print("couldn't find the dialog script");
        }
        // This needs dialog to be set. With line at -1, it shows entry 0.
        AdvanceConvo();
    }
    
    public virtual void Update ()
    {
        if ((Input.anyKeyDown 
            && (lineDone 
            && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(animate, "done")))))
        {
            AdvanceConvo();
        }
        if (Input.anyKey)
        {
            // While any key is held, typeSpeed stays 0. The inspector value comes back on the
            // first frame with no key held.
            typeSpeed = 0;
        }
        else
        {
            typeSpeed = typeSpeedOriginal;
        }
        // Shows the ">" marker under the same condition that allows advancing, so it appears
        // exactly when a key press would work.
        if ((lineDone 
            && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(animate, "done"))))
        {
            continueText.guiText.text = ">";
        }
        else
        {
            continueText.guiText.text = string.Empty;
        }
        TypeOutLine();
    }
    
    public virtual void AdvanceConvo ()
    {
        if ((line < dialog.Length - 1))
        {
            line++;
            // Clears the shown text and resets linePos and lineDone so the new line is typed from
            // its start.
            this.guiText.text = string.Empty;
            linePos = 0;
            lineDone = false;
        }
        else
        {
            GameObject tempMusic = GameObject.Find("Music");
            iTween.AudioTo(tempMusic,
                           new Hashtable() {
                              { "volume",
                                0 },
                              { "time",
                                2 }
                           });
            iTween.CameraFadeDepth(-200);
            // oncompletetarget sends the LoadNextScene callback to this object instead of the
            // camera fade object.
            iTween.CameraFadeTo(new Hashtable() {
                                   { "amount",
                                     1 },
                                   { "time",
                                     2 },
                                   { "oncompletetarget",
                                     this.gameObject },
                                   { "oncomplete",
                                     "LoadNextScene" }
                               });
            this.guiText.text = loadingText;
        }
    }
    
    public virtual void LoadNextScene ()
    {
        // An empty or null sceneToLoad leaves the player on the faded screen with only a log
        // message.
        if ((!string.IsNullOrEmpty(sceneToLoad)))
        {
            print("actually loading");
            Application.LoadLevel(sceneToLoad);
        }
        else
        {
            print("Please specify a scene to load after this cutscene");
        }
    }
}
