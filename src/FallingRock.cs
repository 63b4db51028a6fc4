/*
 * Drops a rock once the player is within a horizontal range, then rolls it left along the ground.
 * A coroutine restarts itself every quarter second to check the distance. Contact with layer 8
 * sets the leftward velocity and, when re-armed, plays an impact sound and shakes the camera.
 * Entering a "KillPlane" trigger destroys the rock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingRock : MonoBehaviour
{
	Rigidbody2D myRigidBody;
	public float speed;
	public float acitveDistance;
	PlayerController thePlayer;

	ShakeCameraController theCameraShaker;

	AudioSource rockImpactSound;
	float soundDelay = 1f;

	bool canPlaySound = true;

	// Start is called before the first frame update
	void Start()  {
		myRigidBody = GetComponent<Rigidbody2D>();
		thePlayer = FindObjectOfType<PlayerController>();
		theCameraShaker = GetComponent<ShakeCameraController>();
		rockImpactSound = GetComponent<AudioSource>();
		// The inspector range is cut by 2 once at start. With a value of 10, the rock drops only
		// when the player is within 8 units.
		acitveDistance -= 2;

		StartCoroutine(DropRockCo());
	}

	IEnumerator DropRockCo()  {
		if (Mathf.Abs(transform.position.x - thePlayer.transform.position.x) < acitveDistance) {
			myRigidBody.isKinematic = false;
			yield return new WaitForSeconds(soundDelay);
			// Re-arms the impact sound one second after each in-range check, so later bounces can
			// play it again.
			canPlaySound = true;		
		}
		
			yield return new WaitForSeconds (.25f);
			// Each copy ends after starting the next one, so the check repeats for as long as the
			// rock exists.
			StartCoroutine (DropRockCo());
	}

	void OnCollisionStay2D (Collision2D other)  {
		if (other.gameObject.layer == 8) { // layer 8 is ground layer
			// This is set on every contact frame, so the rock keeps speed leftward whatever
			// friction does; the vertical speed is kept.
			myRigidBody.velocity = new Vector3(-speed, myRigidBody.velocity.y, 0f);
		}
	}

	void OnCollisionEnter2D (Collision2D other)  {
		if (other.gameObject.layer == 8)  {
			if (canPlaySound)  {
			rockImpactSound.Play();
			theCameraShaker.ShakeCamera();
			canPlaySound = false;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other)  {
		if (other.tag == "KillPlane") {
			Destroy(gameObject);
		}
	}
}
