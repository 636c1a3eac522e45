/*
 * Blinks this object's GUITexture on a title screen until Jump is pressed, then fades out the
 * camera, the Title object and the Main Camera audio and loads the CutsceneIntro level. When the
 * last audio tween finishes it calls fadeComplete on this object, which does the load.
 */
using UnityEngine;

public class StartFlash : MonoBehaviour
{
    private float currentTimer;
    private float neededTimer;
    private float timerIncrease;
    private bool currentState;
    private bool stopFlash;
    public StartFlash()
    {
        this.neededTimer = (float) 4;
        this.timerIncrease = (float) 0.1f;
        this.currentState = (bool) true;
    }
    public virtual  void  Awake()
    {
        // Creates iTween's camera fade overlay, which the CameraFadeDepth and CameraFadeTo calls
        // in Update act on.
        iTween.CameraFadeAdd();
    }
    
    public virtual  void  Update()
    {
        if (!((bool) stopFlash)) {
            // Counts frames, not seconds: adding 0.1 per frame reaches 4 after about 40 frames, so
            // the blink rate follows the frame rate.
            currentTimer += timerIncrease;
            if (currentTimer >= neededTimer) {
                currentTimer = 0;
                if (currentState) {
                    currentState = false;
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("GUITexture"), "enabled", false);
                }
                else {
                    currentState = true;
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("GUITexture"), "enabled", true);
                }
            }
        }
        
        // This check is not gated by stopFlash, so a later press starts the tweens again.
        if (Input.GetButtonDown("Jump")) {
            stopFlash = true;
            Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("GUITexture"), "enabled", false);
            iTween.CameraFadeDepth(- (100));
            iTween.CameraFadeTo(new Boo.Lang.Hash() {{"amount", 2}, {"time", 3}});
            iTween.ColorTo(((UnityEngine.GameObject) GameObject.Find("Title")), new Boo.Lang.Hash() {{"a", 0}, {"time", 1}, {"delay", 2}});
            // The tween starts after a 4 second delay and runs for 3 seconds, so the level loads
            // about 7 seconds after the press.
            iTween.AudioTo(((UnityEngine.GameObject) GameObject.Find("Main Camera")), new Boo.Lang.Hash() {{"volume", 0}, {"time", 3}, {"delay", 4}, {"oncompletetarget", (gameObject as GameObject)}, {"oncomplete", "fadeComplete"}});
        }
        
    }
    
    public virtual  void  fadeComplete()
    {
        UnityEngine.Application.LoadLevel("CutsceneIntro");
    }
    
    public virtual  void  Main()
    {        
    }
    
}
