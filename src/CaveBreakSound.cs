/*
 * Plays the break sound whenever any collider enters this trigger, whatever its tag.
 */
using UnityEngine;

public class CaveBreakSound : MonoBehaviour
{
    public AudioSource caveBreakSound;

    void OnTriggerEnter2D(Collider2D other)
    {
        caveBreakSound.Play();
    }
}
