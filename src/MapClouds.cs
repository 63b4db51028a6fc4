/*
 * Drifts one cloud leftward at a randomized speed, wrapping it from past x = -16 back to x = 16
 * and rolling a new speed on each wrap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapClouds : MonoBehaviour
{
    public float speed;
    private float initialSpeed;

    // Start is called before the first frame update
    void Start()
    {
        initialSpeed = speed;
        // Scales the inspector speed by a random 0.8 to 1.2 and divides by 20. Example: a speed of
        // 1 becomes 0.04 to 0.06, which MapCloudsCo multiplies by 90.
        speed = initialSpeed * Random.Range(0.8f, 1.2f) / 20;

        StartCoroutine(MapCloudsCo());
    }

    /// <summary>
    /// Each pass yields, moves or wraps, yields again and starts a new copy of itself, so the cloud
    /// is updated on every other frame.
    /// </summary>
    IEnumerator MapCloudsCo()
    {
        yield return null;

        if (transform.position.x < -16)
        {
            transform.position = new Vector3(16, transform.position.y, 0);
            speed = initialSpeed * Random.Range(0.8f, 1.2f) / 20;
        }
        else
        {
            transform.position = new Vector3(transform.position.x - speed * Time.deltaTime * 90, transform.position.y, 0);
        }
        yield return null;

        StartCoroutine(MapCloudsCo());
    }
}
