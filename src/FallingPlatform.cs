/*
 * Drops a platform once the player lands on it from above. After fallDelay it stops being used by
 * its effector and turns dynamic, and a second later it moves to the "Destructibles" layer. A
 * parallel check restarts itself every 0.25 s; once the platform is below y = -20 it is frozen
 * kinematic, used by its effector again, and put on the "OtherPlatforms" layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class FallingPlatform : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    private BoxCollider2D myBoxCollider;
    private PlayerController thePlayer;
    public float fallDelay;
    public float collisionDistance;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        myBoxCollider = GetComponent<BoxCollider2D>();
        thePlayer = FindObjectOfType<PlayerController>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {

        if(other.gameObject.tag == "Player")
        {
            // A landing counts only when the player's position is more than collisionDistance
            // above the platform's and the player is not moving upward, so contact while rising
            // does not start the fall.
            if(other.transform.position.y > transform.position.y + collisionDistance)
            {
                if(thePlayer.myRigidBody.velocity.y <= 0)
                {
                    StartCoroutine(Fall());
                    StartCoroutine(CheckPlatformPosition());
                }
                
            }
        }
    }
    private IEnumerator Fall()
    {
        yield return new WaitForSeconds(fallDelay);
        // Effector use is turned off as the platform starts falling, and turned back on when it is
        // parked.
        myBoxCollider.usedByEffector = false;
        myRigidBody.isKinematic = false;
        yield return new WaitForSeconds(1f);
        gameObject.layer = LayerMask.NameToLayer("Destructibles");
    }

    private IEnumerator CheckPlatformPosition()
    {
        yield return new WaitForSeconds(.25f);
        // Below -20 the platform is frozen wherever it is, but the check keeps running every 0.25
        // s afterward.
        if(transform.position.y < -20f)
        {
            myRigidBody.isKinematic = true;
            myBoxCollider.usedByEffector = true;
            gameObject.layer = LayerMask.NameToLayer("OtherPlatforms");
        }
        StartCoroutine(CheckPlatformPosition());
    }
}
