using System;
using UnityEngine;
using UnityScript.Lang;

public partial class CutsceneManager
{
    public virtual void TypeOutLine ()
    {
        if (lineDone)
        {
            return;
        }
        // One character each typeSpeed seconds; a typeSpeed of zero types the rest of the line at
        // once.
        typeTimer += Time.deltaTime;
        while (linePos < dialog[line].Length && (typeSpeed <= 0 || typeTimer >= typeSpeed))
        {
            if (typeSpeed > 0)
            {
                typeTimer -= typeSpeed;
            }
            char next = dialog[line][linePos];
            linePos++;
            // The marks are not shown: each one moves the character, and the prop drops in and
            // out with it.
            switch (next)
            {
                case '^': Animate("DropIn", true); break;
                case '#': Animate("ShakeEmphasis", false); break;
                case '@': Animate("Spin", false); break;
                case '<': Animate("TurnAway", false); break;
                case '>': Animate("TurnBack", false); break;
                case '_': Animate("DropOut", true); break;
                default: this.guiText.text += next; break;
            }
        }
        if (linePos >= dialog[line].Length)
        {
            lineDone = true;
        }
    }
    
    private void Animate (string move, bool withProp)
    {
        UnityRuntimeServices.Invoke(animate, move, new object[0], typeof(MonoBehaviour));
        if (withProp && propAnimate)
        {
            UnityRuntimeServices.Invoke(propAnimate, move, new object[0], typeof(MonoBehaviour));
        }
    }
}
