/*
 * Each frame, moves this object to transformToFollow's position and, if withRespectToPlayer is
 * set, turns it to face Bob.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform transformToFollow;
    public bool withRespectToPlayer;
    public virtual void Update()
    {
        ((Component)this).transform.position = transformToFollow.position;
        if (withRespectToPlayer)
        {
            ((Component)this).transform.LookAt(GameObject.Find("Bob").transform);
        }
    }
}
