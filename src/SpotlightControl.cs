/*
 * Drives a spotlight's timed flicker once another script sets start. Update adds up elapsed time,
 * enables the Light after one second, then toggles its intensity at random each frame until two
 * seconds have passed, when it stops and restores full intensity. With showBunny set, the flicker
 * also hides and shows the Fish and GiantBunny renderers, so GiantBunny appears only on chosen
 * flicks.
 */
using System;
using UnityEngine;

public class SpotlightControl : MonoBehaviour
{
    public bool start;
    public bool flicker;
    /// <summary>
    /// Seconds since start was set; the value is not reset when a run ends.
    /// </summary>
    public float currentTime;
    public float neededTime1;
    public float neededTime2;
    public float maxIntensity;
    /// <summary>
    /// Counts on-flicks while showBunny is set, summed over every run, since it is not reset.
    /// </summary>
    private int numFlicks;
    private int neededFlicks;
    private int neededFlicks2;
    private int neededFlicks3;
    private int neededFlicks4;
    public bool showBunny;
    public SpotlightControl()
    {
        this.neededTime1 = (float) 1;
        this.neededTime2 = (float) 2;
        this.maxIntensity = 1.620633f;
        this.neededFlicks = (int) 3;
        this.neededFlicks2 = (int) 5;
        this.neededFlicks3 = (int) 10;
        this.neededFlicks4 = (int) 12;
    }
    public virtual  void  Update()
    {
        if (start) {
            currentTime += Time.deltaTime;
            // On this frame the light is only enabled; because of the else, toggling and the stop
            // check begin on the next frame.
            if ((currentTime >= neededTime1) && (!flicker)) {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("Light"), "enabled", true);
                flicker = true;
            }
            else {
                if (currentTime >= neededTime1) {
                    // The integer Range excludes 10, so 0 to 4 out of the ten values 0 to 9 pass,
                    // giving a 50% chance per frame.
                    if (UnityEngine.Random.Range((int) 0, (int) 10) < (int) 5) {
                        // The comparison to maxIntensity is exact, so any other intensity, such as
                        // one set in the editor, makes the first toggle switch the light to full.
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(transform.GetComponent("Light"), "intensity"), maxIntensity)) {
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("Light"), "intensity", 0);
                            if (showBunny) {
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Fish").GetComponent("MeshRenderer"), "enabled", false);
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("GiantBunny").GetComponent("MeshRenderer"), "enabled", false);
                            }
                            
                        }
                        
                        else {
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("Light"), "intensity", maxIntensity);
                            if (showBunny) {
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Fish").GetComponent("MeshRenderer"), "enabled", true);
                                ++numFlicks;
                                // GiantBunny shows only on the 3rd, 5th, 10th and 12th on-flick,
                                // and the next off-flick hides it again.
                                if ((numFlicks == neededFlicks) || (numFlicks == neededFlicks2) || (numFlicks == neededFlicks3) || (numFlicks == neededFlicks4)) {
                                    Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("GiantBunny").GetComponent("MeshRenderer"), "enabled", true);
                                }
                                
                            }
                            
                        }
                        
                    }
                    
                    // This is checked every frame past neededTime1, whether or not a toggle
                    // happened, and it leaves the light at full, the bunny hidden and the fish
                    // shown whatever showBunny is.
                    if (currentTime >= neededTime2) {
                        start = false;
                        flicker = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("Light"), "intensity", maxIntensity);
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("GiantBunny").GetComponent("MeshRenderer"), "enabled", false);
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(GameObject.Find("Fish").GetComponent("MeshRenderer"), "enabled", true);
                    }
                    
                }
                
            }
            
        }
        
    }
    
    public virtual  void  Main()
    {        
    }
    
}
