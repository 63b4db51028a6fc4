/*
 * Flings debris toward the way the player faces, with one random strength factor. From its first
 * collision it blinks faster and faster, then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class EnemyBurst : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    private PlayerController thePlayer;
    public float burstForceX;
    public float burstForceY;
    public float rotationForce;
    private float randomNumber;
    private SpriteRenderer mySprite;
    private float timePause = .25f;
    private bool blinking;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        mySprite = GetComponent<SpriteRenderer>();
        
        // With no player, the inspector values are used unscaled and unsigned.
        if(FindObjectOfType<PlayerController>() != null)
        {
        thePlayer = FindObjectOfType<PlayerController>();

        // One factor from 0.7 to 1.1 scales all three forces: burstForceX 4 with the player facing
        // left (-1) and factor 1 gives -4.
        randomNumber = Random.Range(.7f, 1.1f);

        burstForceX = thePlayer.transform.localScale.x * burstForceX * randomNumber;
        burstForceY = burstForceY * randomNumber;
        rotationForce = thePlayer.transform.localScale.x * rotationForce * randomNumber;
        }

        myRigidBody.velocity = new Vector3(burstForceX, burstForceY, 0f);
        myRigidBody.angularVelocity = -rotationForce;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Only the first hit starts the blinking.
        if (!blinking)
        {
            blinking = true;
            StartCoroutine(Destroy());
        }
    }

    /// <summary>
    /// Each pass shows the sprite for timePause and hides it for 0.1 s, then shortens timePause by
    /// 0.05: 0.25, 0.2, 0.15, 0.1, 0.05, after which the object is destroyed a frame later. With no
    /// SpriteRenderer it is destroyed straight away.
    /// </summary>
    private IEnumerator Destroy()
    {
        if(timePause > 0f && mySprite != null)
        {
            mySprite.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(timePause);
            mySprite.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(.1f);
            timePause -= .05f;
        } else
        {
            yield return null;
            Destroy(gameObject);
        }
        StartCoroutine(Destroy());
    }
}
