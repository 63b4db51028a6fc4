/*
 * Plays the explosion sound at a random pitch between 0.8 and 1.4, then steps through seven
 * sprites and removes itself. The first sprite comes after 0.15 s, and each later one 0.1 s apart.
 * The object is destroyed 0.1 s after the seventh, about 0.85 s after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class Explosion : MonoBehaviour
{
    AudioSource explosionSound;
    private SpriteRenderer theSpriteRenderer;

    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;
    public Sprite sprite5;
    public Sprite sprite6;
    public Sprite sprite7;

    // Start is called before the first frame update
    void Start()
    {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        explosionSound = GetComponent<AudioSource>();
        explosionSound.pitch = Random.Range(.8f, 1.4f);
        explosionSound.Play();
        StartCoroutine(ExplosionCo());
    }

    private IEnumerator ExplosionCo()
    {
        // For the first 0.15 s the renderer shows whatever sprite it was given, then sprite1 takes
        // over.
        yield return new WaitForSeconds(.15f);
        theSpriteRenderer.sprite = sprite1;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite2;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite3;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite4;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite5;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite6;
        yield return new WaitForSeconds(.1f);
        theSpriteRenderer.sprite = sprite7;
        yield return new WaitForSeconds(.1f);
        Destroy(gameObject);
    }
}
