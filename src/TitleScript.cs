/*
 * Shows title screens one at a time. Awake spawns the first targets prefab at its stored pose, and
 * each left click destroys the current screen and spawns the next. The click after the last screen
 * starts loading next_level.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class TitleScript : MonoBehaviour
{
    public Transform[] targets;
    /// <summary>
    /// Typed as object, so showNext reaches its gameObject through a by-name property lookup at run
    /// time.
    /// </summary>
    public object currentScreen;
    public int currentScreenNum;
    public string next_level;
    
    public virtual void Awake()
    {
        this.showNext();
    }
    
    public virtual IEnumerator load_game()
    {
        Application.LoadLevel(this.next_level);
        yield return null;
        yield return null;
    }
    
    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if ((currentScreenNum < this.targets.Length))
            {
                this.showNext();
            }
            else
            {
                // With three targets, Awake shows the first, two clicks show the others, and the
                // third click starts load_game.
                if ((currentScreenNum == this.targets.Length))
                {
                    this.StartCoroutine(this.load_game());
                }
            }
        }
    }
    
    public virtual void showNext()
    {
        // No screen exists before the first call, so only later calls destroy the previous one.
        if ((this.currentScreenNum >= 1))
        {
            UnityEngine.Object.Destroy(((UnityEngine.Object) UnityRuntimeServices.GetProperty(this.currentScreen, "gameObject")));
        }
        this.currentScreen = ((Transform) UnityEngine.Object.Instantiate(this.targets[this.currentScreenNum], this.targets[this.currentScreenNum].position, this.targets[this.currentScreenNum].rotation));
        // Counts screens shown so far; Update compares it with targets.Length to choose between
        // the next screen and loading.
        this.currentScreenNum++;
    }
}
