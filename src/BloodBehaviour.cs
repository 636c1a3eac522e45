/*
 * While flash is set, blinks this object's GUITexture by toggling it every frame. Once flash_timer
 * reaches flash_window seconds it clears flash, resets the timer and leaves the texture hidden.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BloodBehaviour : MonoBehaviour
{
    public bool flash;
    public float flash_timer;
    /// <summary>
    /// Blink length in seconds. With the default 3 at 60 frames a second, that is about 180
    /// toggles.
    /// </summary>
    public float flash_window = 3f;
    
    public virtual void Update()
    {
        if (this.flash)
        {
            ((GUITexture) this.transform.GetComponent("GUITexture")).enabled = (! ((bool) ((GUITexture) this.transform.GetComponent("GUITexture")).enabled));
            this.flash_timer += Time.deltaTime;
            if ((this.flash_timer >= this.flash_window))
            {
                this.flash = false;
                this.flash_timer = 0;
                ((GUITexture) this.transform.GetComponent("GUITexture")).enabled = false;
            }
        }
    }
}
