/*
 * Cycles the renderer's material through the frames textures at framesPerSecond. The frame is
 * chosen from total elapsed time, not from a per-object counter.
 */
using System;
using UnityEngine;

[Serializable]
public class NoiseAnimation : MonoBehaviour
{
    public Texture2D[] frames;
    
    public float framesPerSecond;
    
    public NoiseAnimation ()
    {
        framesPerSecond = (float)10;
    }
    
    public virtual void Update ()
    {
        int index = (int)(Time.time * framesPerSecond);
        // Example: at 10 fps with 8 frames, 2.35 seconds gives index 23, which wraps to frame 7.
        index %= frames.Length;
        renderer.material.mainTexture = frames[index];
    }
}
