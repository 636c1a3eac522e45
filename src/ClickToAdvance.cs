/*
 * On wake, spawns one copy of the first targets prefab at that prefab's stored position and
 * rotation, so targets needs at least one element.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ClickToAdvance : MonoBehaviour
{
    public Transform[] targets;
    
    public virtual void Awake()
    {
        UnityEngine.Object.Instantiate(this.targets[0], this.targets[0].position, this.targets[0].rotation);
    }
}
