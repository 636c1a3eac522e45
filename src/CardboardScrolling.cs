/*
 * Scrolls the renderer's main texture vertically by scrollSpeed every frame, not scaled by frame
 * time, while the horizontal offset stays at offsetX.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CardboardScrolling : MonoBehaviour
{
    public double scrollSpeed;
    private double offsetY;
    public double offsetX;
    public double startingOffsetY;
    
    public virtual void Awake()
    {
        this.offsetY = this.offsetY + this.startingOffsetY;
    }
    
    public virtual void LateUpdate()
    {
        this.offsetY = this.offsetY + this.scrollSpeed;
        // Only the value sent is wrapped modulo 16, so 17.5 goes out as 1.5; offsetY itself keeps
        // growing.
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(((float) this.offsetX), (float) (this.offsetY % 16)));
    }
}
