/*
 * Animates a character with iTween tweens and uses a done flag to keep gated moves from
 * overlapping. Awake hides the object. DropIn shows it, drops it from startingHeight units above,
 * shakes it and starts an endless sway. ShakeEmphasis, Spin, TurnAway and TurnBack each run only
 * while done is true. Each one clears done and names Done as its oncomplete callback, so the flag
 * is set again when the tween ends. CutsceneManager looks up a done value on this component before
 * it lets dialog advance.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CharacterAnimate : MonoBehaviour
{
    /// <summary>
    /// One distance serves both moves: DropIn starts this far above the current position, and
    /// DropOut sinks this far below it.
    /// </summary>
    private double startingHeight;

    /// <summary>
    /// Starts false, so every gated move is ignored until some tween with a Done callback finishes.
    /// The first such tween is DropIn's 3-second shake.
    /// </summary>
    private bool done;
    
    public CharacterAnimate ()
    {
        startingHeight = 10;
    }
    
    public virtual void Awake ()
    {
        // Deactivates the object and all of its children at load. DropIn is what turns them back
        // on.
        this.gameObject.SetActiveRecursively(false);
    }
    
    public virtual void Update ()
    {
        if (Input.GetKeyDown("a"))
        {
        }
    }
    
    public virtual void DropIn ()
    {
        this.gameObject.SetActiveRecursively(true);
        // MoveFrom puts the object at the raised point and tweens it back to where it was. With
        // startingHeight 10, an object at y=0 falls from y=10 to y=0 over 3 seconds.
        iTween.MoveFrom(this.gameObject,
                        new Vector3(this.transform.position.x,
                                    (float)(this.transform.position.y + startingHeight),
                                    this.transform.position.z),
                        3);
        // This shake lasts as long as the fall, and its Done callback is what first sets done to
        // true.
        iTween.ShakeRotation(this.gameObject,
                             new Hashtable() {
                                { "amount",
                                  new Vector3(2, 2, 2) },
                                { "time",
                                  3 },
                                { "oncomplete",
                                  "Done" }
                             });
        RotateSubtle();
    }
    
    public virtual void DropOut ()
    {
        // Takes 10 seconds to sink startingHeight units. It ignores done, and its shake names no
        // callback, so the flag keeps whatever value it had.
        iTween.MoveTo(this.gameObject,
                      new Vector3(this.transform.position.x,
                                  (float)(this.transform.position.y - startingHeight),
                                  this.transform.position.z),
                      10);
        iTween.ShakeRotation(this.gameObject,
                             new Hashtable() {
                                 { "amount",
                                   new Vector3(2, 2, 2) },
                                 { "time",
                                   6 }
                             });
    }
    
    public virtual void RotateSubtle ()
    {
        // The pingpong loop swings the 12-degree yaw back and forth without end, each leg taking 3
        // seconds.
        iTween.RotateAdd(this.gameObject,
                         new Hashtable() {
                            { "y",
                              12 },
                            { "time",
                              3 },
                            { "easeType",
                              "easeInOutSine" },
                            { "looptype",
                              "pingpong" }
                         });
    }
    
    public virtual void ShakeEmphasis ()
    {
        // The check, the reset to false just after, and the Done callback act as a lock. A second
        // call while the tween runs does nothing.
        if (this.done)
        {
            iTween.ShakePosition(this.gameObject,
                                 new Hashtable() {
                                     { "amount",
                                       new Vector3((float)0.05, (float)0.05, (float)0.05) },
                                     { "time",
                                       1 },
                                     { "oncomplete",
                                       "Done" }
                                 });
            this.done = false;
        }
    }
    
    public virtual void Spin ()
    {
        if (this.done)
        {
            // iTween's RotateBy measures amount in whole turns, so (0,0,1) is one full roll about
            // z.
            iTween.RotateBy(this.gameObject,
                            new Hashtable() {
                                { "amount",
                                  new Vector3(0, 0, 1) },
                                { "time",
                                  (float)1.5 },
                                { "easetype",
                                  "easeOutQuad" },
                                { "oncomplete",
                                  "Done" }
                            });
            this.done = false;
        }
    }
    
    public virtual void TurnAway ()
    {
        if (this.done)
        {
            // Adds 70 degrees of yaw. TurnBack adds the opposite 70 in half the time, so calling
            // one after the other restores the heading.
            iTween.RotateAdd(this.gameObject,
                             new Hashtable() {
                                { "amount",
                                  new Vector3(0, 70, 0) },
                                { "time",
                                  2 },
                                { "oncomplete",
                                  "Done" }
                             });
            this.done = false;
        }
    }
    
    public virtual void TurnBack ()
    {
        if (this.done)
        {
            iTween.RotateAdd(this.gameObject,
                             new Hashtable() {
                                { "amount",
                                  new Vector3(0, -70, 0) },
                                { "time",
                                  1 },
                                { "oncomplete",
                                  "Done" }
                             });
            this.done = false;
        }
    }
    
    /// <summary>
    /// iTween calls this by name when a tween carrying oncomplete "Done" finishes.
    /// </summary>
    public virtual void Done ()
    {
        this.done = true;
    }
}
