/*
 * Hides the renderer of the attached object when Main runs.
 */
using UnityEngine;

public class Invisible : MonoBehaviour
{

    public void Main()
    {
        transform.renderer.enabled = false;
    }
}
