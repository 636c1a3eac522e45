/*
 * Shows a series of end screens by spawning each targets prefab at its stored pose, the first on
 * wake and the rest one per left click. The click after the last screen quits the application.
 * Earlier screens are not destroyed, so they pile up.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class EndScript : MonoBehaviour
{
    public Transform[] targets;
    public object currentScreen;
    public int currentScreenNum;
    
    public virtual void Awake()
    {
        this.showNext();
    }
    
    public virtual IEnumerator end_game()
    {
        Application.Quit();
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
                // Example with three targets: Awake shows the first, two clicks show the others,
                // and the third click starts end_game.
                if ((currentScreenNum == this.targets.Length))
                {
                    this.StartCoroutine(this.end_game());
                }
            }
        }
    }
    
    public virtual void showNext()
    {
        this.currentScreen = ((Transform) UnityEngine.Object.Instantiate(this.targets[this.currentScreenNum], this.targets[this.currentScreenNum].position, this.targets[this.currentScreenNum].rotation));
        this.currentScreenNum++;
    }
}
