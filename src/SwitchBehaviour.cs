/*
 * Only holds inspector data for a room switch: a room and spawner transform, next_room_z and a
 * player position. It has no methods.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SwitchBehaviour : MonoBehaviour
{
    public float next_room_z;
    public float player_x;
    public float player_y;
    public float player_z;
    public Transform next_room;
    public Transform spawner;
}
