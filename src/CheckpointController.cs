/*
 * Marks a checkpoint as active when the player touches it, swapping the sprite and removing the
 * idle particles. Only the first touch plays the sound and runs the colour flash. Later touches
 * repeat the sprite swap and set the flag again, but stay silent. Nothing here ever sets the
 * checkpoint back to inactive. The flash runs as a coroutine one frame per colour, so it lasts a
 * few dozen frames whatever the frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointController : MonoBehaviour
{
    public Sprite checkpointActive;
    private SpriteRenderer theSpriteRenderer;

    private AudioSource checkPointSound;

    /// <summary>
    /// Set true on every player touch and never cleared in this class.
    /// </summary>
    public bool activeCheckpoint;
    public GameObject idleParticles;
    private bool particleHasBurst;

    void Start()
    {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        checkPointSound = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            theSpriteRenderer.sprite = checkpointActive;
            activeCheckpoint = true;
            Destroy(idleParticles);
            // particleHasBurst limits the sound and the flash to the first touch.
            if (!particleHasBurst)
            {
                particleHasBurst = true;
                checkPointSound.Play();
                StartCoroutine(Flash());
            }

        }
    }

    /// <summary>
    /// Cycles through red, invisible, green, invisible, blue, invisible and white. Each colour
    /// waits for the end of a frame, so every colour shows for one frame. The alpha-zero steps hide
    /// the sprite completely for that frame. The sequence repeats this cycle and then finishes on
    /// plain white.
    /// </summary>
    IEnumerator Flash()
    {
        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 1f, 0f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        // With no wait between the two assignments, only the transparent colour is rendered in
        // this frame.
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(0f, 0f, 1f, 1f);

        yield return new WaitForEndOfFrame();

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForEndOfFrame();

        // Ends fully opaque white, so the sprite is left with its normal look.
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);

    }
}
