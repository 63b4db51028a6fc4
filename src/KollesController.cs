/*
 * Runs a boss fight that starts once another script sets isAlive. While it is alive, FixedUpdate
 * paces the boss between two markers, eases the camera offsets toward the player's side, and
 * starts a volley coroutine whenever the player is above y = 0. Each player bullet costs four
 * health, refreshes the ten-heart meter, starts a single-shot reply and can swap the two moving
 * grounds. The coroutines share the running and isShooting flags: a shot stops the run, and
 * running resumes after breakTime. At zero health BossDeath freezes the player, sinks both
 * grounds, plays an explosion sequence, reports the win and destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KollesController : MonoBehaviour
{
    private PlayerController thePlayer;
    private bool movePlayer;
    private LevelManager theLevelManager;

    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;

    public int myHealth;
    public float breakTime;
    public float minBreakTime;

    public float moveSpeed;
    private Rigidbody2D myRigidBody;
    public Animator myAnimator;
    private ShakeCameraController theCameraShaker;
    public Transform leftMax, rightMax;
    private bool movingRight;
    public bool running;

    public Image heart1, heart2, heart3, heart4, heart5, heart6, heart7, heart8, heart9, heart10;
    public Sprite heartFull, heartEmpty;

    public bool isAlive;

    public Transform bulletSpawnTransform;
    public GameObject myBullet, trippleChips;
    private bool isShooting;

    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    private bool injured;

    public GameObject deathParticles, hitParticles, saltParticles;

    private int bashcounter;

    private Transform witchSpawner;
    public GameObject witch;
    
    public int numberOfExplosions;
    public float timeBetweenExplosions;
    public GameObject bossExplosion;
    public GameObject bossBlast;
    public GameObject bossParts;
    public GameObject thunderPanel;
    public GameObject hugeBullet;
    public GameObject bossLevelEnd;

    private CameraController theCamera;

    public KollesMovingGrounds leftGround, rightGround;
    private float hitCounter;

    private MusicController theMusicController;

    public GameObject bossUI;

    // Start is called before the first frame update
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        myRigidBody = GetComponent<Rigidbody2D>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        myAnimator = GetComponent<Animator>();
        witchSpawner = GameObject.Find("WitchSpawner").transform;
        running = true;
        theCameraShaker = GetComponent<ShakeCameraController>();

        theMusicController = FindObjectOfType<MusicController>();

        transform.localScale = new Vector3(-1f, 1f, 1f);
    }

    void FixedUpdate()
    {
        if(isAlive)
        {
            //Camera management

            if (thePlayer.transform.position.x < transform.position.x)
            {
                // Lerp by Time.deltaTime moves the offset a small fraction of the remaining gap
                // each physics step, so the camera drifts rather than jumps. The target sign flips
                // with the side of the boss the player is on.
                theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.6f, Time.deltaTime);
            }
            else
            {
                theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, -0.6f, Time.deltaTime);
            }

            // More than 2.4 units above the boss's pivot counts as high. For example, with the
            // boss at y = -3, the player must be above -0.6.
            if(thePlayer.transform.position.y > transform.position.y + 2.4f)
            {
                theCamera.theCamera.OffsetY = Mathf.Lerp(theCamera.theCamera.OffsetY, -0.5f, Time.deltaTime);
            }
            else
            {
                theCamera.theCamera.OffsetY = Mathf.Lerp(theCamera.theCamera.OffsetY, 0.1f, Time.deltaTime);
            }

            //Movement

            if (running)
            {

                myAnimator.SetBool("Run", true);

                // The direction flips only once the boss is at or past a marker, so it can
                // overshoot by up to one step of movement before turning.
                if (movingRight)
                {
                    myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0f);

                    if (transform.position.x >= rightMax.position.x)
                    {
                        movingRight = false;
                    }
                }
                else
                {
                    myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);

                    if (transform.position.x <= leftMax.position.x)
                    {
                        movingRight = true;
                    }
                }
            }
            else
            {
                myAnimator.SetBool("Run", false);
                // Zeroing the whole vector also cancels vertical motion while the boss stands
                // still.
                myRigidBody.velocity = Vector3.zero;
            }

            //Sprite Flipping

            if (myRigidBody.velocity.x > 0f)
            {
                // Facing follows horizontal velocity. At exactly zero the scale is left alone, so
                // a stopped boss keeps its last facing.
                transform.localScale = new Vector3(1f, 1f, 1f);

            }
            else if (myRigidBody.velocity.x < 0)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            //Bullet Fire
            if (thePlayer.transform.position.y > 0f && !isShooting)
            {
                // The flag is raised before the coroutine starts, so later physics steps with the
                // player still above y = 0 don't start more volleys. FireWild clears it after its
                // cooldown.
                isShooting = true;
                StartCoroutine(FireWild());
            }

        }

    }
    

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet" && isAlive)
        {
            // Only objects carrying a BulletController deal damage. Other objects tagged Bullet
            // still reach the death check below without changing health.
            if(other.gameObject.GetComponent<BulletController>() != null)
            {
                // The boss loses four health per hit. For example, from 40 the boss dies on the
                // tenth hit.
                myHealth -= 4;

                Instantiate(hitParticles, other.transform.position, other.transform.rotation);

                theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
                // The red tint is set here, and ResetColor restores white after flashLength.
                StartCoroutine(ResetColor());

                UpdateHeartMeter();

                // The reply stops the run, so every hit interrupts the patrol for at least
                // breakTime.
                StartCoroutine(FireSingleChip());

                //Ground switch

                hitCounter -= 1;

                // Only FireSingleChip resets hitCounter to 0, about 1.6 s after its breakTime
                // wait. The grounds therefore swap on the first hit after a reset, while further
                // hits inside that window push the counter to -2, -3 and so on without another
                // swap.
                if (hitCounter == -1f)
                {
                    leftGround.SwitchPositions();
                    rightGround.SwitchPositions();
                    theCameraShaker.ShakeCamera();
                }

                // Each hit trims 0.05 s off the pause until it reaches minBreakTime, so attacks
                // come faster as damage builds. The last step can land under the minimum: 0.52
                // with a minimum of 0.5 ends at 0.47.
                if(breakTime > minBreakTime)
                {
                    breakTime -= .05f;
                }
            }

            // Clearing isAlive first stops FixedUpdate and later hits from acting, so BossDeath is
            // started only once.
            if (myHealth <= 0 && isAlive)
            {
                isAlive = false;
                thePlayer.invincible = true;
                thePlayer.canMove = false;
                StartCoroutine(BossDeath());
                theCameraShaker.ShakeCamera();

                theMusicController.StopLevelMusic();
            }
        }
    }

    /// <summary>
    /// Two end-of-frame waits put the Jump trigger a frame ahead of the chip. After breakTime the
    /// boss runs again, and 1.6 s later the ground swap is re-armed.
    /// </summary>
    IEnumerator FireSingleChip()
    {
        running = false;    
        yield return new WaitForEndOfFrame();
        myAnimator.SetTrigger("Jump");
        yield return new WaitForEndOfFrame();
        // Nothing is fired once the boss has died.
        if (isAlive)
        {
            Instantiate(myBullet, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
            Instantiate(saltParticles, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
        }
        yield return new WaitForSeconds(breakTime);
        // FireWild shares running, so whichever coroutine writes it last decides whether the boss
        // keeps patrolling.
        running = true;

        yield return new WaitForSeconds(1.6f);
        hitCounter = 0;
    }

    IEnumerator FireWild()
    {
        running = false;
        // The pause is jittered by ±10%. For example, a breakTime of 2 s gives a wait between 1.8
        // and 2.2 s.
        yield return new WaitForSeconds(breakTime * Random.Range(.9f, 1.1f));
        if(isAlive)
        {
            myAnimator.SetTrigger("Jump");
            yield return new WaitForEndOfFrame();
            Instantiate(trippleChips, bulletSpawnTransform.position, bulletSpawnTransform.rotation);
            Instantiate(saltParticles, bulletSpawnTransform.position, bulletSpawnTransform.rotation);

            // bashcounter counts volleys that actually fired, and it is never reset here.
            bashcounter += 1;


            // The first speech line appears only on the twelfth volley. A witch spawns on every
            // eighth volley (8, 16, 24…). The text array is indexed by activeLanguage, so it needs
            // one entry per language.
            if (bashcounter == 12)
            {
                theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }

            if (bashcounter % 8 == 0)
            {
                Instantiate(witch, witchSpawner.position, witchSpawner.rotation);
            }
        }
        
        // The cooldown is a third of breakTime, after which FixedUpdate may start the next volley.
        // Running resumes only if the player is below y = -1. Between -1 and 0 the boss stays
        // stopped until a hit reply sets running again.
        yield return new WaitForSeconds(breakTime / 3);
        if(isAlive)
        {
            isShooting = false;
            if(thePlayer.transform.position.y < -1f)
            {
                running = true;

            }
        }
    }

    IEnumerator BossDeath()
    {
        // The boss is added as a camera target so the death sequence stays in view.
        theCamera.theCamera.AddCameraTarget(transform, .4f, .4f, 5f, Vector2.zero);

        bossUI.SetActive(false);

        moveSpeed = 0f;
        myRigidBody.velocity = Vector3.zero;
        myAnimator.SetBool("Run", false);
        thePlayer.canMove = false;
        thePlayer.invincible = true;
        thePlayer.myRigidBody.velocity = Vector3.zero;

        // The two face each other. With the boss to the player's right, the player faces +x and
        // the boss faces -x.
        if (transform.position.x > thePlayer.transform.position.x)
        {
            thePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            thePlayer.transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        theCameraShaker.shakeAmount = .2f;

        hugeBullet.SetActive(true);

        leftGround.GoDown();
        rightGround.GoDown();

        for(int i = 0; i < numberOfExplosions; i++)
        {
            // The freeze and invincibility are reapplied on every explosion for the length of the
            // sequence.
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
            // The gap shrinks by 0.05 s per explosion and gets ±0.2 s of jitter, and Mathf.Abs
            // keeps the wait non-negative once the sum drops below zero. For example, from 0.5 the
            // first wait is 0.45 ± 0.2. The spawn point is chosen before the wait.
            timeBetweenExplosions -= .05f;
            Vector3 spawnPosition = new Vector3(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(0f, 2f), 0f);
            yield return new WaitForSeconds(Mathf.Abs(timeBetweenExplosions + Random.Range(-.2f, .2f)));
            Instantiate(bossExplosion, spawnPosition, transform.rotation);
            theCameraShaker.ShakeCamera();
            StartCoroutine(ResetColor());

            // The second speech line appears at the seventh explosion, so it is shown only when
            // numberOfExplosions is above 6.
            if(i == 6)
            {
                theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }

            // Only the final pass runs the blast, the parts, the 0.3 s thunder flash and the
            // level-end hand-off.
            if (i == numberOfExplosions - 1)
            {
                theCameraShaker.shakeAmount = 1f;
                thunderPanel.SetActive(true);
                Instantiate(bossBlast, new Vector3 (transform.position.x, transform.position.y +1f, 0f), transform.rotation);
                Instantiate(deathParticles, transform.position, transform.rotation);
                Instantiate(bossParts, transform.position, transform.rotation);
                theCameraShaker.ShakeCamera();
                yield return new WaitForSeconds(.3f);
                bossLevelEnd.SetActive(true);
                theCamera.theCamera.FollowHorizontal = false;
                theCamera.theCamera.FollowVertical = false;
                thunderPanel.SetActive(false);

                GameManager.instance.BeatBoss(3);
                // Destroy comes after the 0.3 s pause and BeatBoss, so the whole finale runs
                // before the object goes.
                Destroy(gameObject);
                
            }
        }
    }

    IEnumerator ResetColor()
    {
        // The colour reset is skipped when the Rigidbody2D reference is null.
        if(myRigidBody != null)
        {
            yield return new WaitForSeconds(flashLength);
            theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Health maps to hearts in steps of ten. At 90 or more all ten are full, and each lower band
    /// empties one more heart from heart10 downward. For example, 47 falls in the 40 band and
    /// empties hearts 6–10, and 1–9 leaves only heart1. Only the top band sets any heart to full.
    /// </summary>
    public void UpdateHeartMeter()
    {
        if (myHealth >= 90)
        {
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
        }
        else if (myHealth >= 80)
        {
            heart10.sprite = heartEmpty;
        }
        else if (myHealth >= 70)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
        }
        else if (myHealth >= 60)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
        }
        else if (myHealth >= 50)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
        }
        else if (myHealth >= 40)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
        }
        else if (myHealth >= 30)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
        }
        else if (myHealth >= 20)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
        }
        else if (myHealth >= 10)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
        }
        else if (myHealth >= 1)
        {
            heart10.sprite = heartEmpty;
            heart9.sprite = heartEmpty;
            heart8.sprite = heartEmpty;
            heart7.sprite = heartEmpty;
            heart6.sprite = heartEmpty;
            heart5.sprite = heartEmpty;
            heart4.sprite = heartEmpty;
            heart3.sprite = heartEmpty;
            heart2.sprite = heartEmpty;
        }
        else if (myHealth <= 0)
        {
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
