/*
 * Makes a stone fall once the player is within whenToFall horizontally, by applying the configured
 * gravity scale and playing a start sound once. A self-restarting coroutine checks every 0.2 s. It
 * also marks the stone able to crash once it falls faster than 3 units/s. After that, any trigger
 * contact spawns particles, hides the linked stones object, shakes the camera and destroys the
 * stone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingStoneController : MonoBehaviour
{
	Rigidbody2D myRigidBody;
	public float gravityScale;
	bool scaleSet;

	PlayerController thePlayer;

	float distanceToPlayer;
	public float whenToFall;

	public GameObject crashParticles;
	public GameObject stompParticles;

	bool canCrash;

	public GameObject fallingStones;

	ShakeCameraController theCameraShaker;

	public AudioSource rockFalling;
	public AudioSource startSound;

	bool soundSet;

		// Start is called before the first frame update
		void Start()
		{
			thePlayer = FindObjectOfType<PlayerController>();

			myRigidBody = GetComponent<Rigidbody2D>();

			theCameraShaker = GetComponent<ShakeCameraController>();

			StartCoroutine(DropStoneCo());
		}

	IEnumerator DropStoneCo()  {
		distanceToPlayer = Mathf.Abs(thePlayer.transform.position.x - transform.position.x);
		// scaleSet makes the gravity change happen once, even if the player later moves out of
		// range and back.
		if((distanceToPlayer < whenToFall) && (!scaleSet))  {
			scaleSet = true;
			myRigidBody.gravityScale = gravityScale;
			if(!soundSet)  {
				soundSet = true;
				startSound.Play();
			}
		}

		// Only downward speed counts, and once set canCrash is never cleared.
		if(myRigidBody.velocity.y < -3f)  {
			canCrash = true;
		}

		yield return new WaitForSeconds(0.2f);
			StartCoroutine(DropStoneCo());
	}

	void OnTriggerEnter2D (Collider2D other)  {
		if (other.tag == "Enemy")  {
			// This retag happens on every "Enemy" contact, whether or not the stone can crash yet.
			gameObject.tag = "Bullet";
		}

		if (canCrash)  {
		Instantiate (stompParticles, transform.position, transform.rotation);
		rockFalling.Play();
		fallingStones.SetActive(false);
		theCameraShaker.ShakeCamera();
		Instantiate (crashParticles, transform.position, transform.rotation);
		Destroy (gameObject);
		}

	}
}
