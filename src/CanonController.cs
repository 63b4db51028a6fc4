/*
 * Launches the player from a cannon. A trigger entry locks the player in place, hides it inside
 * the barrel, and plays a fuse and fire sequence. It then hands the flight to the player with a
 * target point. The canShoot flag and the player's invincible flag together stop another entry
 * from restarting the sequence. Both are reset 2.5 seconds after firing. Other triggers can change
 * the target while the player is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanonController : MonoBehaviour
{
    public float ForceX;
    public float ForceY;
    private Rigidbody2D playerRigidBody;
    private PlayerController thePlayer;

    bool canShoot;
    private Animator myAnim;
    private AudioSource boomSound;
    public GameObject textBlock;
    private ShakeCameraController theCameraShaker;

    public Transform canonWickPosition;
    public GameObject canonWickParticle;

    public Transform canonFirePosition;
    private AudioSource canonFireSound;
    public AudioSource rockFireSound;
    public GameObject canonFireParticle;
    public GameObject followPlayerBullet;

    public Transform myTarget1;

    void Start ()
    {
        playerRigidBody = FindObjectOfType<PlayerController>().GetComponent<Rigidbody2D>();
        thePlayer = FindObjectOfType<PlayerController>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        myAnim = GetComponent<Animator>();
        canonFireSound = GetComponent<AudioSource>();
        canShoot = true;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && !thePlayer.invincible && canShoot)
        {
            // The fly speed and the first target are set before the coroutine starts, so they are
            // ready by the time canonFiring turns on.
            thePlayer.canonFlySpeed = 150f;
            thePlayer.SetCanonTarget(myTarget1.position);
            thePlayer.invincible = true;
            canShoot = false;
            StartCoroutine(FirePlayer());
        }
    }

    IEnumerator FirePlayer()
    {
        // The integer range excludes 5, so values 0 and 1 give a 2 in 5 chance of showing the text
        // block.
        int randomNumber = Random.Range(0, 5);
        if(randomNumber < 2)
        Instantiate(textBlock, canonFirePosition.position, canonFirePosition.rotation);

        thePlayer.canMove = false;
        playerRigidBody.velocity = Vector3.zero;
        Instantiate(canonWickParticle, canonWickPosition.position, canonWickPosition.rotation);
        myAnim.SetTrigger("Fill");

        // The sprite is made fully transparent while the player is snapped onto the cannon, and
        // that x position is recorded as the start of the flight.
        thePlayer.playerSprite.color = new Color(1f, 1f, 1f, 0f);
        thePlayer.transform.position = transform.position;
        thePlayer.canonStartPosX = transform.position.x;
        yield return new WaitForSeconds(0.8f);

        rockFireSound.Play();
        canonFireSound.Play();
        myAnim.SetTrigger("Fire");
        yield return new WaitForSeconds(0.2f);

        // The scale is forced positive so the player always launches facing right, then the player
        // is shown again.
        thePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
        thePlayer.canonFiring = true;
        thePlayer.playerSprite.color = new Color(1f, 1f, 1f, 1f);
        thePlayer.myAnimator.SetTrigger("Spin");
        Instantiate(canonFireParticle, canonFirePosition.position, canonFirePosition.rotation);

        theCameraShaker.ShakeCamera();
        Instantiate(followPlayerBullet, transform.position, transform.rotation);


        // The player stays invincible and the cannon stays unusable until 2.5 seconds after
        // launch.
        yield return new WaitForSeconds(2.5f);
        thePlayer.invincible = false;
        canShoot = true;

    }
}
