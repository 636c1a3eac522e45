/*
 * Holds a list of target transforms; RoomRotation reads its second entry.
 */
using UnityEngine;

[System.Serializable]
public class TeleportToTarget : MonoBehaviour
{
    public Transform[] targets;
}
