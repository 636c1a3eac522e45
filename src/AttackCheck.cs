/*
 * When this object collides with one named Gameboy Enemy while the parent's GameboyScript reports
 * is_swinging, it prints a message.
 */
using UnityEngine;

[System.Serializable]
public class AttackCheck : MonoBehaviour
{
    
    public virtual void OnCollisionEnter( Collision collision )
    {
        if ( ((GameboyScript)transform.parent.transform.GetComponent("GameboyScript")).is_swinging && collision.gameObject.name == @"Gameboy Enemy" )
        {
            print("hey");
        }
    }
}
