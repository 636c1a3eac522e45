/*
 * While moving is set, pushes the camera along z toward target_room_z, clamps it there on arrival,
 * stops, and turns on the renderer of target_room's child named main.
 */
using UnityEngine;

[System.Serializable]
public class GameboyCamera : MonoBehaviour
{
    public bool moving;
    public float moving_speed = 0.3f;
    public float target_room_z;
    public Transform target_room;
    
    public virtual void Update()
    {
        if ( moving )
        {
            Vector3 position = transform.position;
            // The step is per frame and not scaled by time, so the speed follows the frame rate.
            position.z = transform.position.z + moving_speed;
            transform.position = position;
            if ( transform.position.z >= target_room_z )
            {
                position = transform.position;
                position.z = target_room_z;
                transform.position = position;
                moving = false;
                ((Transform)target_room.Find("main")).renderer.enabled = true;
            }
        }
    }
}
