/*
 * Snaps this object to the player's position every frame; each pass yields one frame, then starts
 * a fresh copy of the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayerBullet : MonoBehaviour
{
    PlayerController thePlayer;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        StartCoroutine(FollowPlayerCo());
    }

    IEnumerator FollowPlayerCo()
    {
        transform.position = thePlayer.transform.position;
        yield return null;
        StartCoroutine(FollowPlayerCo());
    }
}
