/*
 * While shakeAmount is positive, moves the object each frame by a random x and y offset of up to
 * shakeAmount. The amount shrinks by shakeDecay per second.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
	public float shakeAmount;

    private Vector3 shakeActive;

    public float shakeDecay;

    private void Update()
    {
        if (shakeAmount > 0)
        {
            shakeActive = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            shakeAmount -= shakeDecay * Time.deltaTime;

            if (shakeAmount <= 0)
            {
                // On the frame the amount runs out, the offset is zeroed, so that frame adds no
                // jolt.
                shakeActive = Vector3.zero;
            }

            transform.position += shakeActive;
        }    
    }
}
