/*
 * A cat that, when the player comes near, turns away, plays its sounds and leaps, then can wake
 * again after a cooldown. Two coroutines each restart themselves. CatCo checks the distance every
 * quarter second, and CatAnim updates the falling animation every frame. Landing switches back to
 * idle, and a kill plane removes the cat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatController : MonoBehaviour
{
    private PlayerController thePlayer;
    private float distanceToPlayer;
    public float jumpForceX;
    public float jumpForceY;
    public float awakeDistance;
    private Animator myAnim;
    private bool animPlayed;
    private Rigidbody2D myRigidBody;
    public float timeBetweenAwakes;
    float counter;
    private AudioSource catSound;
    public AudioSource miawSound;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        myAnim = GetComponent<Animator>();
        myRigidBody = GetComponent<Rigidbody2D>();
        catSound = GetComponent<AudioSource>();
        // Each cat's wake distance and cooldown vary by up to 10 percent, so a distance of 5
        // becomes 4.5 to 5.5.
        awakeDistance = awakeDistance * Random.Range(0.9f, 1.1f);
        timeBetweenAwakes = timeBetweenAwakes * Random.Range(0.9f, 1.1f);
        StartCoroutine(CatCo());
        StartCoroutine(CatAnim());
    }

    IEnumerator CatAnim()
    {
        // A negative y velocity means falling, which also clears Jump so the falling animation
        // takes over.
        if (myRigidBody.velocity.y < 0)
        {
            myAnim.SetBool("Jump", false);
            myAnim.SetBool("IsFalling", true);
        }
        else
        {
            myAnim.SetBool("IsFalling", false);
        }

        yield return null;
        // Each pass starts a fresh coroutine instead of looping, and the chain ends when the
        // object is destroyed.
        StartCoroutine(CatAnim());
    }

        IEnumerator CatCo()
    {
        distanceToPlayer = Vector2.Distance(transform.position, thePlayer.transform.position);

        // animPlayed blocks another leap until the cooldown has passed.
        if (distanceToPlayer < awakeDistance && !animPlayed)
        {
            // Faces away from the player, and the velocity below uses scale.x so the jump goes the
            // way it faces, away from the player.
            if (thePlayer.transform.position.x > transform.position.x)
                transform.localScale = new Vector3(-1f, 1f, 1f);
            else
                transform.localScale = new Vector3(1f, 1f, 1f);

            myAnim.SetBool("Jump", true);
            animPlayed = true;
            //THIS IS THE CODE TO CAUSE THE CAT TO JUMP UP!!!
            catSound.pitch = Random.Range(1.7f, 1.9f);
            catSound.Play();
            miawSound.Play();
            // The body is switched to dynamic here, so gravity acts on it from the first leap
            // onward.
            myRigidBody.isKinematic = false;
            // With jumpForceX 3 and a scale of -1, x is -3, and the whole vector is then scaled by
            // 0.8 to 1.2.
            myRigidBody.velocity = new Vector3(jumpForceX * transform.localScale.x, jumpForceY, 0) * Random.Range(0.8f, 1.2f);

            //WAIT FOR TimeBetweenAwakes to animPlayed=false;
            yield return new WaitForSeconds(timeBetweenAwakes);
            animPlayed = false;
        }
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(CatCo());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "KillPlane")
            Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Idle is set only when a contact leaves no vertical speed.
        if (myRigidBody.velocity.y == 0)
        {
            myAnim.SetBool("IsFalling", false);
            myAnim.SetTrigger("Idle");
        }
    }
}
