/*
 * Runs a jumping boss fight. BossJump starts a chain of coroutines: each jump waits breakTime and
 * then starts another jump or a stomp sequence, and each stomp sequence starts another jump.
 * Before each jump lands, the jump sets the fart or shoot flag and canShakeCam; the landing
 * handler reads them to fire one projectile, shake the camera, count the landing and shorten the
 * pause. Player bullets lower myHealth and redraw the ten-heart bar. At zero, all coroutines stop
 * and a death sequence of explosions and speech lines ends with the boss destroying itself, while
 * Update walks the player toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HulkController : MonoBehaviour {

    private PlayerController thePlayer;
    private MelusinaAttached melusina;
    /// <summary>
    /// Set on death. While true, Update walks the grounded player toward the boss until they are 4
    /// units or less apart.
    /// </summary>
    private bool movePlayer;
    private float distanceToPlayer;
    private LevelManager theLevelManager;
    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] finalTextToDisplay;

    public bool isAlive;
    public int myHealth;
    /// <summary>
    /// Seconds between a jump and the next action. Each counted landing lowers it by 0.1 until it
    /// reaches minBreakTime, so the attacks come faster.
    /// </summary>
    public float breakTime;
    /// <summary>
    /// Start sets this one second below the inspector breakTime. For example, 2.5 gives a floor of
    /// 1.5, which is reached after about ten landings.
    /// </summary>
    private float minBreakTime;
    /// <summary>
    /// Start stores the spawn point shifted 4 units right, and JumpCo compares its x when deciding
    /// whether minions may spawn.
    /// </summary>
    private Vector3 startPosition;

    //Movement vars
    public float jumpForceX;
    public float jumpForceY;

    public Transform leftMax;
    public Transform rightMax;

    private Rigidbody2D myRigidBody;
    /// <summary>
    /// Makes Update switch the rigidbody on once, on the first frame isAlive is true.
    /// </summary>
    private bool simulated;

    public Animator myAnimator;

    //Var voor bossDeath, Hearts lifebar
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

    //Audiosources
    private AudioSource hulkScream;
    public AudioSource shootSound;
    public AudioSource fartSound;

    //Attack vars
    public GameObject fistBullet;
    public Transform fistSpawn;

    public GameObject catchBullet;
    public Transform catchSpawn;

    //Bash vars
    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    public GameObject deathParticles;
    public GameObject hitParticles;
    /// <summary>
    /// Counts landings that shook the camera. Even counts allow minions, multiples of 3 allow a
    /// sideways jump, and 10 shows the first speech line.
    /// </summary>
    private int bashcounter;
    public GameObject zombie;
    public GameObject skeleton;

    /// <summary>
    /// Set by a jump and cleared by its counted landing, this chooses which projectile that landing
    /// fires.
    /// </summary>
    private bool fart;
    private bool shoot;

    public int numberOfExplosions;
    public float timeBetweenExplosions;
    public GameObject bossExplosion;
    public GameObject bossBlast;
    public GameObject bossParts;
    public GameObject thunderPanel;

    public GameObject hugeBullet;
    public GameObject bossLevelEnd;
    public GameObject hulkPostFight;

    private ShakeCameraController theCameraShaker;
    /// <summary>
    /// Set when a jump launches and cleared on the first Ground contact, so each jump shakes,
    /// counts and fires at most once.
    /// </summary>
    private bool canShakeCam;
    private CameraController theCamera;
    private MusicController theMusicController;
    public GameObject theBossUI;

    // Use this for initialization
    void Start () {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        melusina = FindObjectOfType<MelusinaAttached>();
        theLevelManager = FindObjectOfType<LevelManager>();
        myRigidBody = GetComponent<Rigidbody2D>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
        // Subtracting (-4, 0, 0) adds 4 to x, so a boss placed at x = 40 gets startPosition.x =
        // 44.
        startPosition = transform.position - new Vector3(-4, 0, 0);
        minBreakTime = breakTime - 1;
        hulkScream = GetComponent<AudioSource>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        theMusicController = FindObjectOfType<MusicController>();
    }

    // Update is called once per frame
    void Update() {
        distanceToPlayer = Mathf.Abs(thePlayer.transform.position.x - transform.position.x);

        if (isAlive) {
            myAnimator.SetFloat("Velocity", myRigidBody.velocity.y);
            if (!simulated) {
                myRigidBody.simulated = true;
                simulated = true;
            }
        } else if (!isAlive && movePlayer) {
            if (movePlayer && thePlayer.isGrounded) {
                if (transform.position.x > thePlayer.transform.position.x) {
                    thePlayer.myRigidBody.velocity = new Vector3(thePlayer.moveSpeed, 0f, 0f);
                    thePlayer.myRigidBody.transform.localScale = new Vector3(1f, 1f, 1f);
                } else if (transform.position.x < thePlayer.transform.position.x) {
                    thePlayer.myRigidBody.velocity = new Vector3(-thePlayer.moveSpeed, 0f, 0f);
                    thePlayer.myRigidBody.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
            }
            if (distanceToPlayer <= 4 && thePlayer.isGrounded) {
                movePlayer = false;
                thePlayer.myRigidBody.velocity = new Vector2(0f, thePlayer.myRigidBody.velocity.y);
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Ground") {
            // On a counted landing the boss stops dead and shortens the pause, then fires the
            // projectile the jump chose. If both flags are set, fart is used.
            if (canShakeCam) {
                canShakeCam = false;
                theCameraShaker.ShakeCamera();
                myRigidBody.velocity = Vector3.zero;
                bashcounter++;
                if (breakTime > minBreakTime) {
                    breakTime -= 0.1f;
                }
                if (fart) {
                    fart = false;
                    Instantiate(catchBullet, catchSpawn.position, catchSpawn.rotation);
                    fartSound.pitch = Random.Range(1.4f, 1.6f);
                    fartSound.Play();
                } else if (shoot) {
                    shoot = false;
                    Instantiate(fistBullet, fistSpawn.position, fistSpawn.rotation);
                    shootSound.Play();
                }
            }
            myAnimator.SetBool("Catch", false);
            myAnimator.SetBool("Fist", false);
        }
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Bullet" && isAlive) {
            // A bullet only hurts when the boss's horizontal scale equals the player's. Other
            // bullets still reach the death check below.
            if (transform.localScale.x == thePlayer.transform.localScale.x) {
                myHealth -= 1;
                Instantiate(hitParticles, other.transform.position, other.transform.rotation);
                theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
                StartCoroutine(ResetColor());
                UpdateHeartMeter();
                theMusicController.levelMusic[0].pitch += 0.0001f;
            }
            // StopAllCoroutines ends the jump chain and any pending color reset before the death
            // sequence starts. Setting isAlive false keeps later bullets out of this branch.
            if (myHealth <= 0 && isAlive) {
                StopAllCoroutines();
                isAlive = false;
                thePlayer.invincible = true;
                thePlayer.canMove = false;
                movePlayer = true;
                StartCoroutine(BossDeath());
                theCameraShaker.ShakeCamera();
                theMusicController.StopLevelMusic();
            }
        }
    }

    public void BossJump() {
        StartCoroutine(FirstJumpCo());
    }

    /// <summary>
    /// The opening jump always faces left. It uses the inspector jumpForceX with a fixed vertical
    /// speed of 15 and always ends in the catch attack. The 0.42 s wait lets the jump animation
    /// wind up before the velocity is applied.
    /// </summary>
    private IEnumerator FirstJumpCo() {
        myAnimator.SetBool("Jump", true);
        yield return new WaitForSeconds(.42f);
        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        myRigidBody.velocity = new Vector3(jumpForceX, 15, 0);
        yield return new WaitForSeconds(.5f);
        myAnimator.SetBool("Catch", true);

        fart = true;
        myAnimator.SetBool("Jump", false);
        canShakeCam = true;
        yield return new WaitForSeconds(breakTime);
        StartCoroutine(JumpCo());
    }
    /// <summary>
    /// Each pass turns the boss toward the player, may drop a minion, and picks the sideways speed.
    /// It then jumps with a random attack, waits breakTime, and starts either itself again or
    /// ThumpCo.
    /// </summary>
    private IEnumerator JumpCo() {
        if (thePlayer != null) {
            // rand is 0, 1 or 2, giving a zombie, a skeleton or nothing, one chance in three each.
            int rand = Random.Range(0, 3);
            if (transform.position.x - thePlayer.transform.position.x > 0) {
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                // A minion spawns only when the boss faces left while left of startPosition, or
                // faces right while right of it. It drops in 12 units up, and 8 right or 6 left of
                // the boss.
                if (transform.position.x < startPosition.x) {
                    if (bashcounter % 2 == 0) {
                        if (rand == 0) {
                            Instantiate(zombie, new Vector3(transform.position.x + 8, transform.position.y + 12, 0), transform.rotation);
                        } else if (rand == 1) {
                            Instantiate(skeleton, new Vector3(transform.position.x + 8, transform.position.y + 12, 0), transform.rotation);
                        }
                    }
                }

            } else {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                if (transform.position.x > startPosition.x) {
                    if (bashcounter % 2 == 0) {
                        if (rand == 0) {
                            Instantiate(zombie, new Vector3(transform.position.x - 6, transform.position.y + 12, 0), transform.rotation);
                        } else if (rand == 1) {
                            Instantiate(skeleton, new Vector3(transform.position.x - 6, transform.position.y + 12, 0), transform.rotation);
                        }
                    }
                }
            }
        }

        // When the landing count divides by 3 (0 included), the jump gets 5 units of sideways
        // speed in the facing direction, but only inside leftMax to rightMax on that side;
        // otherwise the previous jumpForceX stays. Other counts jump straight up.
        if (bashcounter % 3 == 0) {
            if (transform.position.x > leftMax.position.x) {
                if (transform.localScale.x == -1) {
                    jumpForceX = 5f * transform.localScale.x;
                }
            }
            if (transform.position.x < rightMax.position.x) {
                if (transform.localScale.x == 1) {
                    jumpForceX = 5f * transform.localScale.x;
                }
            }
        } else {
            jumpForceX = 0f;
        }

        if (bashcounter == 10) {
            theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
            theLevelManager.UpdateSpeechText();
        }

        if (isAlive) {
            myAnimator.SetBool("Jump", true);
            yield return new WaitForSeconds(.42f);

            myRigidBody.velocity = new Vector3(jumpForceX, jumpForceY, 0);
            // There are even odds between the catch attack and the fist attack; the projectile
            // itself is fired on landing.
            int randomNumber = Random.Range(0, 2);
            if (randomNumber == 0) {
                myAnimator.SetBool("Catch", true);
                fart = true;
            } else {
                myAnimator.SetBool("Fist", true);
                shoot = true;
            }
            myAnimator.SetBool("Jump", false);

            canShakeCam = true;
            yield return new WaitForSeconds(breakTime);
        }

        if (isAlive) {
            // randomNumber runs 0 to 4, so a stomp sequence follows with 2 in 5 chance and another
            // jump with 3 in 5.
            int randomNumber = Random.Range(0, 5);
            if (randomNumber < 2) {
                StartCoroutine(ThumpCo());
            } else {
                StartCoroutine(JumpCo());
            }
        }
    }

    private IEnumerator ThumpCo() {
        hulkScream.Play();
        if (thePlayer != null && isAlive) {
            if (transform.position.x - thePlayer.transform.position.x > 0) {
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            } else {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }
        }
        myAnimator.SetTrigger("Angry");
        yield return new WaitForSeconds(Random.Range(1.5f, 2f));
        if (isAlive) {
            // The bound is drawn again on every check, so the loop runs two to four times. i = 0
            // and 1 are below every draw of 2 to 4, and i = 4 is below none.
            for (int i = 0; i < Random.Range(2, 5); i++) {
                myAnimator.SetTrigger("Thump");
                theCameraShaker.ShakeCamera();
                Instantiate(fistBullet, fistSpawn.position, fistSpawn.rotation);
                shootSound.Play();
                yield return new WaitForSeconds(Random.Range(.6f, 1f));
            }
        }
        if (isAlive) {
            StartCoroutine(JumpCo());
        }
    }

    /// <summary>
    /// The sequence retargets the camera onto the boss and melusina and hides the boss UI. Each
    /// round then re-freezes the player, flashes red, waits a shrinking jittered delay and drops an
    /// explosion at a point drawn before the wait.
    /// </summary>
    private IEnumerator BossDeath() {
        theCamera.theCamera.RemoveCameraTarget(transform, 0f);
        theCamera.theCamera.AddCameraTarget(transform, .5f, .5f, 3f, Vector2.zero);
        theCamera.theCamera.AddCameraTarget(melusina.transform, 1f, 1f, 2f, Vector2.zero);
        theBossUI.SetActive(false);
        thePlayer.invincible = true;
        myAnimator.SetBool("Catch", false);
        myAnimator.SetBool("Fist", false);
        myRigidBody.velocity = Vector3.zero;
        theCameraShaker.shakeAmount = 0.2f;

        hugeBullet.SetActive(true);
        for (int i = 0; i < numberOfExplosions; i++) {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
            // The base delay shrinks by 0.05 s per round, and jitter can push the sum below zero,
            // so Mathf.Abs keeps the wait positive. For example, base 0.1 with jitter -0.18 gives
            // -0.08, so the wait is 0.08 s.
            timeBetweenExplosions -= 0.05f;
            Vector3 spawnPosition = new Vector3(transform.position.x + Random.Range(-1.5f, 1.5f), transform.position.y + Random.Range(0f, 5.5f), 0);
            yield return new WaitForSeconds(Mathf.Abs(timeBetweenExplosions + Random.Range(-.2f, .2f)));
            Instantiate(bossExplosion, spawnPosition, transform.rotation);
            theCameraShaker.ShakeCamera();
            StartCoroutine(ResetColor());
            // The second speech line follows the seventh explosion, so it needs numberOfExplosions
            // of at least 7.
            if (i == 6) {
                theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }
            // The last round adds the big blast, a 0.3 s thunder flash and the final line. It also
            // sets the player running right, calls BeatBoss(4), activates the post-fight object
            // and destroys the boss.
            if (i == numberOfExplosions - 1) {
                theCameraShaker.shakeAmount = 1.0f;
                thunderPanel.SetActive(true);
                Instantiate(bossBlast, new Vector3(transform.position.x, transform.position.y + 1, 0), transform.rotation);
                Instantiate(deathParticles, transform.position, transform.rotation);
                Instantiate(bossParts, transform.position, transform.rotation);
                theCameraShaker.ShakeCamera();
                yield return new WaitForSeconds(0.3f);
                thunderPanel.SetActive(false);
                thePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
                movePlayer = false;
                thePlayer.canMove = false;
                thePlayer.runRight = true;
                melusina.Dive();

                theLevelManager.textToDisplay = finalTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
                GameManager.instance.BeatBoss(4);
                hulkPostFight.SetActive(true);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Turns the sprite back to white after flashLength, and skips this when no Rigidbody2D was
    /// found.
    /// </summary>
    private IEnumerator ResetColor() {
        if (myRigidBody != null) {
            yield return new WaitForSeconds(flashLength);
            theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }
    }
    /// <summary>
    /// The bar has ten hearts, each covering a band of about 12 or 13 health. For example, myHealth
    /// 100 falls in the 92 band and empties hearts 10 and 9. Only the top band sets full sprites,
    /// so hearts emptied earlier stay empty below 118.
    /// </summary>
    public void UpdateHeartMeter() {
        if (myHealth >= 118) {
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
        } else if (myHealth >= 105) {
            heart10.sprite = heartEmpty;
        } else if (myHealth >= 92) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
        } else if (myHealth >= 79) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
        } else if (myHealth >= 67) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
        } else if (myHealth >= 55) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
        } else if (myHealth >= 43) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
        } else if (myHealth >= 31) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
        } else if (myHealth >= 17) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
        } else if (myHealth >= 1) {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
            heart2.sprite = heartEmpty;
        } else if (myHealth <= 0) {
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
