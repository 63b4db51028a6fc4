/*
 * Runs the coach boss fight. While alive, FixedUpdate reverses the coach right or charges it left
 * with acceleration, and matches puff pitch and smoke bursts to its speed. Reaching leftMax or
 * rightMax calls StopCoach and starts GoBackwards or GoForward. These wait breakTime, set a
 * direction flag and re-enable the bound checks; each charge raises difficulty and later reversals
 * spawn enemies. When myHealth reaches zero the player is frozen and BossDeath plays timed
 * explosions, reveals the cave and reports the win to GameManager. Afterwards FixedUpdate walks
 * the player to within 4 units of the coach.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;	

public class FireCoachController : MonoBehaviour
{
	PlayerController thePlayer;
	/// <summary>
	/// Set on death; while true and the player is grounded, the player is pushed toward the coach.
	/// </summary>
	bool movePlayer;
	float distanceToPlayer;
	private LevelManager theLevelManager;
	public string[] firstTextToDisplay;
	public string[] secondTextToDisplay;

	public int myHealth;
	public bool isAlive;

	public ParticleSystem theParticleSystem;
	float absVelocity;
	float moveSpeed;
	public float maxMoveSpeed;
	public float reverseSpeed;
	public float speedUpSpeed;
	/// <summary>
	/// Guards the bound checks so StopCoach and a direction coroutine start once per arrival at a
	/// bound; StopCoach clears it and the coroutines set it again.
	/// </summary>
	bool canMove;

	/// <summary>
	/// Pause at each bound before moving; shortened by 0.1 on each of the first 11 charges.
	/// </summary>
	public float breakTime;

	Rigidbody2D myRigidBody;

	public Animator myAnimator;

	/// <summary>
	/// Direction flags read every physics step; reversing wins if both are set, and with neither
	/// set the coach idles.
	/// </summary>
	public bool reversing;
	public bool forward;

	public Transform leftMax;
	public Transform rightMax;

	public Image heart1;
	public Image heart2;
	public Image heart3;
	public Image heart4;
	public Image heart5;
	public Image heart6;
	public Image heart7;
	public Image heart8;
	public Image heart9;
	public Image heart10;

	public Sprite heartFull;
	public Sprite heartEmpty;

	
	AudioSource puffSound;
	float initialPuffSoundPitch;

	public AudioSource kschtSound;
	bool canPlayKschtSound;

	public AudioSource reverseSound;
	/// <summary>
	/// Counts down while reversing; it starts at zero, so the reverse sound plays on the first
	/// reversing step and then once a second.
	/// </summary>
	float reverseSoundTimer;

	private SpriteRenderer theSpriteRenderer;
	private SpriteRenderer theChimneyRenderer;

	bool injured;
	public GameObject deathParticles;
	public GameObject hitParticles;
	private float flashLength = 0.05f;

	/// <summary>
	/// Charges started so far; drives the difficulty ramp and the enemy spawn schedule.
	/// </summary>
	int bashcounter;

	Transform zombieSpawner;
	public GameObject zombie;
	public GameObject skeleton;

	public int numberOfExplosions;
	public float timeBetweenShots = 2f;
	/// <summary>
	/// Base delay between death explosions, shrunk by 0.05 per explosion.
	/// </summary>
	public float timeBetweenExplosions;
	public GameObject bossExplosion;
	public GameObject bossBlast;
	public GameObject bossParts;
	public GameObject thunderPanel;
	public GameObject hugeBullet;
	public GameObject bossLevelEnd;
	CameraController theCamera;
	ShakeCameraController theCameraShaker;

	MusicController theMusicController;
	public GameObject caveHidden;
	public GameObject caveVisible;

	public GameObject bossUI;

	// Start is called before the first frame update
	void Start()
	{
		theCamera = FindObjectOfType<CameraController>();
		thePlayer = FindObjectOfType<PlayerController>();
		theLevelManager = FindObjectOfType<LevelManager>();
		myRigidBody = GetComponent<Rigidbody2D>();
		theSpriteRenderer = GetComponent<SpriteRenderer>();
		// Needs a ChimneyController and an object named "ZombieSpawner" in the scene, because the
		// lookups are dereferenced straight away.
		theChimneyRenderer = FindObjectOfType<ChimneyController>().GetComponent<SpriteRenderer>();
		myAnimator = GetComponent<Animator>();
		zombieSpawner = GameObject.Find("ZombieSpawner").transform;
		puffSound = GetComponent<AudioSource>();
		// Kept so the pitch can return to its resting value when the coach slows.
		initialPuffSoundPitch = puffSound.pitch;
		canMove = true;
		theCameraShaker = GetComponent<ShakeCameraController>();
		theMusicController = FindObjectOfType<MusicController>();
	}

	void FixedUpdate()	{
		if(isAlive)	{
		// Above 3 units/s either way, pitch follows speed (8 gives 0.8) and bursts of 20 particles
		// repeat every 0.1 s at speed 6. Otherwise the pitch is the base value and 5–10 particles
		// repeat every 0.5 s at speed 3.
		if(myRigidBody.velocity.x < -3f || myRigidBody.velocity.x > 3f)  {
			puffSound.pitch = Mathf.Abs(myRigidBody.velocity.x / 10f);
			var main = theParticleSystem.main;
			main.startSpeed = 6f;
			theParticleSystem.emission.SetBursts (
				new ParticleSystem.Burst[] {
					new ParticleSystem.Burst (0.0f, 20, 20, 0, 0.1f)
				}
			);
			
		} else {
			puffSound.pitch = initialPuffSoundPitch;
			var main = theParticleSystem.main;
			main.startSpeed = 3f;	
			theParticleSystem.emission.SetBursts (
				new ParticleSystem.Burst[] {
					new ParticleSystem.Burst (0.0f, 5, 10, 0, 0.5f)
				}
			);
	}

		// Taken from the velocity before this step's changes, so the speed cap below lags by one
		// step.
		absVelocity = Mathf.Abs(myRigidBody.velocity.x);

		if(reversing)  {
			myAnimator.SetBool("Reverse", true);
			myRigidBody.velocity = new Vector3(reverseSpeed, myRigidBody.velocity.y, 0f);
			reverseSoundTimer -= Time.deltaTime;
			if(reverseSoundTimer <= 0f)  {
				reverseSound.Play();
				reverseSoundTimer = 1f;
			}
		} else if(forward)  {
			myAnimator.SetBool("Forward", true);
			// Adds speedUpSpeed each physics step while below the cap, so speed can end one
			// increment above maxMoveSpeed. With 0.5 and a cap of 10, it takes about 20 steps.
			if((absVelocity < maxMoveSpeed))  {  // accelerate up to max speed
				moveSpeed += speedUpSpeed;
			}
			myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);
			// The kscht sound plays once per charge and is re-armed only in the idle branch.
			if(canPlayKschtSound)  {
				kschtSound.Play();
				canPlayKschtSound = false;
			}

		} else {
			// Idle between StopCoach and a direction coroutine; resetting moveSpeed makes each
			// charge accelerate from zero.
			myAnimator.SetBool("Forward", false);
			myAnimator.SetBool("Reverse", false);
			reverseSound.Stop();
			canPlayKschtSound = true;
			moveSpeed = 0f;
		}

		// canMove is false right after StopCoach, so this fires once per arrival even though the
		// coach is still past the bound.
		if(myRigidBody.transform.position.x <= leftMax.position.x && canMove)  {
			StopCoach();
			StartCoroutine(GoBackwards());
		} else if(myRigidBody.transform.position.x >= rightMax.position.x && canMove)  {
			StopCoach();
			StartCoroutine(GoForward());
		}

		// Death runs once because clearing isAlive leaves this branch. StopAllCoroutines cancels
		// pending direction coroutines so they cannot restart movement.
		if(myHealth <= 0)  {
			StopAllCoroutines();
			isAlive = false;
			thePlayer.invincible = true;
			thePlayer.canMove = false;
			movePlayer = true;
			StopCoach();
			StartCoroutine(BossDeath());
			theCameraShaker.ShakeCamera();
			theMusicController.StopLevelMusic();
		}
	} else  {  // if boss is not alive move player
		distanceToPlayer = Mathf.Abs(thePlayer.transform.position.x - transform.position.x);
		// Moves the player toward the coach at the player's moveSpeed and flips their scale to
		// face it.
		if(movePlayer && thePlayer.isGrounded)  {
			if(transform.position.x > thePlayer.transform.position.x)  {
				thePlayer.myRigidBody.velocity = new Vector3(thePlayer.moveSpeed, thePlayer.myRigidBody.velocity.y, 0f);
				thePlayer.myRigidBody.transform.localScale = new Vector3(1f, 1f, 1f);
			} else if(transform.position.x < thePlayer.transform.position.x)  {
				thePlayer.myRigidBody.velocity = new Vector3(-thePlayer.moveSpeed, thePlayer.myRigidBody.velocity.y, 0f);
				thePlayer.myRigidBody.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}
		// Within 4 units the walk stops for good, since movePlayer is never set again here.
		if(distanceToPlayer <= 4f && thePlayer.isGrounded)  {
			movePlayer = false;
			thePlayer.myRigidBody.velocity = new Vector2 (0f, thePlayer.myRigidBody.velocity.y);
		}
	}
	}

	/// <summary>
	/// Halts the coach and clears both flags; the next FixedUpdate's idle branch resets speed and
	/// sounds.
	/// </summary>
	void StopCoach()  {
		canMove = false;
		forward = false;
		reversing = false;
		myRigidBody.velocity = Vector3.zero;
	}

	/// <summary>
	/// After breakTime starts a charge and ramps difficulty. canMove returns a second later, after
	/// the coach has left the right bound.
	/// </summary>
	IEnumerator GoForward()  {
		yield return new WaitForSeconds(breakTime);
		if(isAlive)  {
		forward = true;
		bashcounter ++;	
		// Ramps on charges 1 to 11 only, so breakTime drops by 1.1 and maxMoveSpeed rises by 1.1
		// in total.
		if(bashcounter < 12)  {  // incrementally increase the boss's difficulty
		speedUpSpeed += 0.1f;
		maxMoveSpeed += 0.1f;
		timeBetweenShots -= 0.2f;
		breakTime -= 0.1f;
		}
		}
		if(isAlive)  {
		yield return new WaitForSeconds(1.0f);
		canMove = true;
		}
	}

	/// <summary>
	/// Starts reversing after breakTime, resumes bound checks a second later, then after one more
	/// second spawns enemies by charge count.
	/// </summary>
	IEnumerator GoBackwards()  {
		yield return new WaitForSeconds(breakTime);
		if(isAlive)  {
		reversing = true;
		}
		yield return new WaitForSeconds(1.0f);
		if(isAlive)  {
		canMove = true;
		}
		yield return new WaitForSeconds(1.0f);
		if(isAlive)  {
		// A zombie follows charges 3, 5, 7 and 9 and a skeleton follows 5, 8, 10 and 15, so charge
		// 5 spawns both.
		if(bashcounter == 3 || bashcounter == 5 || bashcounter == 7 || bashcounter == 9)  {
			Instantiate (zombie, zombieSpawner.position, zombieSpawner.rotation);			
		}
		if(bashcounter == 5 || bashcounter == 8 || bashcounter == 10 || bashcounter == 15)  {
			Instantiate(skeleton, zombieSpawner.position, zombieSpawner.rotation);
		}
		}	
	}

	/// <summary>
	/// Re-targets the camera on the coach and silences its movement effects. It then loops
	/// numberOfExplosions times: each pass flashes red, waits a random delay and spawns an
	/// explosion within ±2 units across and 0–3 above. The last pass ends the level and destroys
	/// the coach.
	/// </summary>
	IEnumerator BossDeath()  {
		theCamera.theCamera.RemoveCameraTarget(transform, 0f);
		theCamera.theCamera.AddCameraTarget(transform, 1f, 1f, 3f, new Vector2(0f, 2f));
		bossUI.SetActive(false);
		thePlayer.invincible = true;
		maxMoveSpeed = 0f;
		myRigidBody.velocity = Vector3.zero;
		canPlayKschtSound = true;
		kschtSound.Play();
		puffSound.Stop();
		theParticleSystem.emission.SetBursts(new ParticleSystem.Burst[] {
			new ParticleSystem.Burst(0.0f, 0, 0, 0, 0.1f)
			});
		myAnimator.SetBool("Reverse", false);
		myAnimator.SetBool("Forward", false);
		// Light shakes during the chain; the final blast raises this to 1.0.
		theCameraShaker.shakeAmount = 0.2f;
		hugeBullet.SetActive(true);
		for(int i=0; i < numberOfExplosions; i++)  {
			thePlayer.invincible = true;
			thePlayer.canMove = false;
			theSpriteRenderer.color = new Color (1f, 0f, 0f, 1f);
			theChimneyRenderer.color = new Color (1f, 0f, 0f, 1f);
			StartCoroutine(ResetColor());
			// The delay shrinks by 0.05 per pass and gets ±0.2 jitter; Mathf.Abs keeps the wait
			// non-negative. Starting at 0.5, the first wait is 0.45 ± 0.2.
			timeBetweenExplosions -= 0.05f;
			Vector3 spawnPosition = new Vector3(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(0f, 3f), 0f);
			yield return new WaitForSeconds(Mathf.Abs(timeBetweenExplosions + Random.Range(-0.2f, 0.2f)));
			Instantiate (bossExplosion, spawnPosition, transform.rotation);
			theCameraShaker.ShakeCamera();
			// Reached only when numberOfExplosions is above 6; activeLanguage indexes the
			// per-language line.
			if(i == 6)  {
				kschtSound.Play();
				Destroy(theParticleSystem);
				theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
				theLevelManager.UpdateSpeechText();
			}
			// The final pass does the big blast, swaps the cave objects, reports boss 2 beaten and
			// destroys the coach.
			if(i == numberOfExplosions - 1)  {
				theCameraShaker.shakeAmount = 1.0f;
				thunderPanel.SetActive(true);
				Instantiate (bossBlast, new Vector3 (transform.position.x, transform.position.y + 1f, 0f), transform.rotation);
				Instantiate(deathParticles, transform.position, transform.rotation);
				Instantiate(bossParts, transform.position, transform.rotation);
				theCameraShaker.ShakeCamera();
				yield return new WaitForSeconds(.3f);
				bossLevelEnd.SetActive(true);
				theCamera.theCamera.FollowHorizontal = false;
				theCamera.theCamera.FollowVertical = false;
				caveVisible.SetActive(true);
				caveHidden.SetActive(false);
				thunderPanel.SetActive(false);
				GameManager.instance.BeatBoss(2);
				Destroy(gameObject);
			}
			
		}
	}

	/// <summary>
	/// Restores white after flashLength (0.05 s); skips when there is no sprite renderer.
	/// </summary>
	IEnumerator ResetColor()  {
		if(theSpriteRenderer != null)  {
			yield return new WaitForSeconds(flashLength);
			theSpriteRenderer.color = new Color (1f, 1f, 1f, 1f);
			theChimneyRenderer.color = new Color (1f, 1f, 1f, 1f);
		}
		
	}

	/// <summary>
	/// Ten hearts of 10 health each, emptied from heart10 downward. 65 empties hearts 8–10, and 0
	/// or less empties all. Hearts are filled only in the 90+ band.
	/// </summary>
	public void UpdateHeartMeter()
	{
		if (myHealth >= 90)  {
			heart1.sprite = heartFull;
			heart2.sprite = heartFull;
			heart3.sprite = heartFull;
			heart4.sprite = heartFull;
			heart5.sprite = heartFull;
			heart6.sprite = heartFull;
			heart7.sprite = heartFull;
			heart8.sprite = heartFull;
			heart9.sprite = heartFull;
			heart10.sprite = heartFull;
		} else if (myHealth >= 80)  {
			heart10.sprite = heartEmpty;
		} else if (myHealth >= 70)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
		} else if (myHealth >= 60)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
		} else if (myHealth >= 50)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
		} else if (myHealth >= 40)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
		} else if (myHealth >= 30)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
			heart5.sprite = heartEmpty;
		} else if (myHealth >= 20)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
			heart5.sprite = heartEmpty;
			heart4.sprite = heartEmpty;
		} else if (myHealth >= 10)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
			heart5.sprite = heartEmpty;
			heart4.sprite = heartEmpty;
			heart3.sprite = heartEmpty;
		} else if (myHealth >= 1)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
			heart5.sprite = heartEmpty;
			heart4.sprite = heartEmpty;
			heart3.sprite = heartEmpty;
			heart2.sprite = heartEmpty;
		} else if (myHealth <= 0)  {
			heart10.sprite = heartEmpty;
			heart9.sprite = heartEmpty;
			heart8.sprite = heartEmpty;
			heart7.sprite = heartEmpty;
			heart6.sprite = heartEmpty;
			heart5.sprite = heartEmpty;
			heart4.sprite = heartEmpty;
			heart3.sprite = heartEmpty;
			heart2.sprite = heartEmpty;
			heart1.sprite = heartEmpty;
		}
	}

}
