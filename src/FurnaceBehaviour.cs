/*
 * Dims the furnace light by a fixed step each frame, holding once it falls to 0.15 or below.
 */
using UnityEngine;

[System.Serializable]
public class FurnaceBehaviour : MonoBehaviour
{
    public Transform targetLight;
    public float lightDecayRate = 0.01f;

    public void Update()
    {
        if (targetLight.GetComponent<Light>().intensity > 0.15f) targetLight.GetComponent<Light>().intensity -= lightDecayRate;
    }
}
