/*
 * Runs a boss that charges left and right until it hits a "Wall" trigger. Each hit starts
 * JeanCrash, which stuns the boss, turns it round, fires one bullet and then resumes at a speed
 * that grows with each crash. The boss takes "Bullet" damage only during the stun, and ten heart
 * images show its health. GetGoing starts the fight by setting isAlive and starting the
 * IfNotAliveCo polling loop. When health reaches zero, JeanDeath plays a chain of explosions and
 * ends the level, while IfNotAliveCo walks the locked player toward the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JeanController : MonoBehaviour
{
    private CameraController theCamera;
    private PlayerController thePlayer;
    /// <summary>
    /// Set true on death. IfNotAliveCo walks the player toward the boss while this is true and
    /// clears it once the player is within 4 units.
    /// </summary>
    private bool movePlayer;
    private float distanceToPlayer;
    private LevelManager theLevelManager;

    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;

    public int myHealth;
    public float breakTime;
    public float moveSpeed;

    /// <summary>
    /// The speed restored after each crash. It grows by 10% per wall hit while below 14, for
    /// example 10, 11, 12.1, 13.31, 14.641, and then stops growing.
    /// </summary>
    private float initialMoveSpeed;

    private Rigidbody2D myRigidBody;

    public Animator myAnimator;
    private ShakeCameraController theCameraShaker;

    /// <summary>
    /// Direction read by FixedUpdate. JeanCrash flips it half a second after each wall impact.
    /// </summary>
    private bool movingRight;

    /// <summary>
    /// UpdateHeartMeter treats each heart as 10 health points, emptying them from heart10 downward.
    /// </summary>
    public Image heart1, heart2, heart3, heart4, heart5, heart6, heart7, heart8, heart9, heart10;
    public Sprite heartFull, heartEmpty;

    public bool isAlive;

    private AudioSource jeanScream;
    
    public AudioSource elasticSound;
    public AudioSource stoneSound;

    public Transform bulletSpawnTransform;
    public GameObject myBullet;

    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    /// <summary>
    /// True only during the stun window in JeanCrash. Bullet hits lower myHealth only while this is
    /// set.
    /// </summary>
    private bool injured;

    public GameObject deathParticles;
    public GameObject hitParticles;

    /// <summary>
    /// Counts wall crashes. JeanCrash uses the count to decide zombie and skeleton spawns and when
    /// to show the first speech line.
    /// </summary>
    private int bashcounter;
    private Transform zombieSpawner;

    public GameObject zombie;

    public GameObject skeleton;

    public int numberOfExplosions;
    public float timeBetweenExplosions;
    public GameObject bossExplosion;
    public GameObject bossBlast;
    public GameObject bossParts;

    public GameObject thunderPanel;

    public GameObject hugeBullet;

    public GameObject bossLevelEnd;

    private MusicController theMusicController;

    public GameObject caveHidden;
    public GameObject caveVisible;

    public GameObject bossUI;
    /// <summary>
    /// Caches scene references. GameObject.Find returns null when no object is named
    /// "ZombieSpawner", and reading .transform then throws, so the scene needs that object.
    /// </summary>
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();

        myRigidBody = GetComponent<Rigidbody2D>();

        theSpriteRenderer = GetComponent<SpriteRenderer>();

        myAnimator = GetComponent<Animator>();

        zombieSpawner = GameObject.Find("ZombieSpawner").transform;

        jeanScream = GetComponent<AudioSource>();

        // Captured here, before any crash has set moveSpeed to 0, so JeanCrash can restore the
        // charging speed.
        initialMoveSpeed = moveSpeed;

        movingRight = true;

        if(GetComponent<ShakeCameraController>() != null)
        {
            theCameraShaker = GetComponent<ShakeCameraController>();
        }

        if(FindObjectOfType<MusicController>() != null)
        {
            theMusicController = FindObjectOfType<MusicController>();
        }
    }

    /// <summary>
    /// Reapplies horizontal velocity every physics step while alive and keeps the current vertical
    /// velocity. During a crash moveSpeed is 0, so the boss stands still even though this keeps
    /// running.
    /// </summary>
    void FixedUpdate()
    {
        if(isAlive)
        {
            if(movingRight)
        {
            myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0);
        }
        else
        {
            myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0);
        }
        }

        

        
    }

    /// <summary>
    /// Polls every 0.1 s for the whole life of the object and does nothing while the boss is alive.
    /// After death it drives the player toward the body.
    /// </summary>
    IEnumerator IfNotAliveCo()
    {
        if(!isAlive)
        {
            distanceToPlayer = Mathf.Abs(thePlayer.transform.position.x - transform.position.x);

            // Once the grounded player is within 4 units, this stops their horizontal motion and
            // clears movePlayer so the walk never resumes.
            if(distanceToPlayer <= 4f && thePlayer.isGrounded)
            {
                movePlayer = false;

                thePlayer.myRigidBody.velocity = new Vector2(0f, thePlayer.myRigidBody.velocity.y);
            }

            if(movePlayer && thePlayer.isGrounded)
            {
                // Pushes the player toward the boss at the player's own moveSpeed and sets their
                // scale sign to face it. Vertical velocity is set to 0 here.
                if(transform.position.x > thePlayer.transform.position.x)
                {
                    thePlayer.myRigidBody.velocity = new Vector3(thePlayer.moveSpeed, 0, 0);
                    thePlayer.myRigidBody.transform.localScale = new Vector3(1f,1f,1f);
                }
                else if(transform.position.x < thePlayer.transform.position.x)
                {
                    thePlayer.myRigidBody.velocity = new Vector3(-thePlayer.moveSpeed, 0, 0);
                    thePlayer.myRigidBody.transform.localScale = new Vector3(-1f,1f,1f);
                }
            }

        }

        yield return new WaitForSeconds(0.1f);

        // Each pass starts a fresh coroutine instead of looping, and the current one then
        // finishes.
        StartCoroutine(IfNotAliveCo());
    }

    /// <summary>
    /// Starts the fight. It must be called for any movement to happen, because FixedUpdate and the
    /// wall and bullet handlers all require isAlive.
    /// </summary>
    public void GetGoing()
    {
        isAlive = true;

        myAnimator.SetBool("Run", true);
        movingRight = true;

        myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0);

        transform.localScale = new Vector3(1f,1f,1f);

        StartCoroutine(IfNotAliveCo());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Wall" && isAlive)
        {
            theCameraShaker.ShakeCamera();

            StartCoroutine(JeanCrash());

            // Caps the speed growth. The multiply happens only while initialMoveSpeed is under 14,
            // so the final value can overshoot 14 once.
            if(initialMoveSpeed < 14f)
            {
                initialMoveSpeed = initialMoveSpeed * 1.1f;
            }

        }

        if(other.tag == "Bullet" && isAlive)
        {
            // Bullets lower health only while the boss is stunned. At other times the hit does
            // nothing, but the death check below still runs.
            if(other.gameObject.GetComponent<BulletController>() != null && injured)
            {
                myHealth -= other.gameObject.GetComponent<BulletController>().damageToGive;

                

                Instantiate(hitParticles, other.transform.position, other.transform.rotation);

                theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

                StartCoroutine(ResetColor());

                UpdateHeartMeter();
            }

            if(myHealth <= 0 && isAlive)
            {
                isAlive = false;

                // Locks the player in place and makes them invincible for the death sequence.
                // Setting movePlayer lets IfNotAliveCo walk them in.
                thePlayer.invincible = true;
                thePlayer.canMove = false;
                movePlayer = true;

                StartCoroutine(JeanDeath());

                if(GetComponent<ShakeCameraController>() != null)
                {
                    theCameraShaker.ShakeCamera();
                }

                if(theMusicController != null)
                {
                    theMusicController.StopLevelMusic();
                }
            }

            

            
        }

        
    }

    /// <summary>
    /// Crash timeline: stop at once, then after 0.5 s reverse direction and stay injured for
    /// breakTime. After another 0.5 s flip the sprite, after 0.5 s play the shoot animation, after
    /// 0.5 s more fire the bullet, then wait 1 s and resume charging. A death during the sequence
    /// skips the stun wait, the shot and the resume.
    /// </summary>
    IEnumerator JeanCrash()
    {
        bashcounter += 1;

        moveSpeed = 0f;

        myAnimator.SetBool("Run", false);
        myAnimator.SetTrigger("Crash");

        jeanScream.Play();
        stoneSound.Play();

        yield return new WaitForSeconds(0.5f);

        movingRight = !movingRight;

        // Randomises the pitch for the next scream, so the first scream uses the inspector pitch.
        jeanScream.pitch = Random.Range(0.5f, 0.7f);

        myAnimator.SetBool("Injured", true);
        injured = true;

        if(isAlive)
        {
            yield return new WaitForSeconds(breakTime);

        // The stun shortens by 0.1 s per crash until breakTime is no longer above 0.7.
        if(breakTime > 0.7f)
        {
            breakTime -= 0.1f;
        }

        myAnimator.SetBool("Injured", false);
        injured= false;

        }
        

        yield return new WaitForSeconds(0.5f);

        // Flips the facing by checking for an exact scale of 1. Any other value is treated as
        // facing left.
        if(transform.localScale.x == 1f)
        {
            transform.localScale = new Vector3(-1f,1f,1f);
        }
        else
        {
            transform.localScale = new Vector3(1f,1f,1f);
        }

        yield return new WaitForSeconds(0.5f);

        if(isAlive)
        {
            myAnimator.SetTrigger("Shoot");
        elasticSound.Play();

        yield return new WaitForSeconds(0.5f);

        GameObject bulletTemp = Instantiate(myBullet, bulletSpawnTransform.position,
        bulletSpawnTransform.rotation);

        // The bullet's speed sign follows the facing. With scale x of 1 the prefab's moveSpeed is
        // negated, and with scale x of -1 it is kept.
        bulletTemp.GetComponent<EnemyBullet>().moveSpeed = bulletTemp.GetComponent<EnemyBullet>().moveSpeed 
            * -transform.localScale.x;

        yield return new WaitForSeconds(1f);

        }

        if(isAlive)
        {
            myAnimator.SetBool("Run", true);

        moveSpeed = initialMoveSpeed;

        // A zombie spawns on crashes 3, 6 and 9, and on every crash from 12 onward.
        if(bashcounter == 3 || bashcounter == 6 || bashcounter == 9 || bashcounter >= 12)
        {
            Instantiate(zombie, zombieSpawner.position, zombieSpawner.rotation);
        }

        if(bashcounter == 7)
        {
            // The speech arrays are indexed by LevelManager.activeLanguage, so each array needs an
            // entry for every language index in use.
            theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
            theLevelManager.UpdateSpeechText();
        }

        // A skeleton spawns on crashes 8, 16, 24 and 32. Crash 16 gets both a zombie and a
        // skeleton.
        if(bashcounter == 8 || bashcounter == 16 || bashcounter == 24 || bashcounter == 32)
        {
            Instantiate(skeleton, zombieSpawner.position, zombieSpawner.rotation);
        }





        // Sets velocity and facing at once rather than waiting for FixedUpdate, so the sprite
        // matches the new direction.
        if(movingRight)
        {
            myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0);
            transform.localScale = new Vector3(1f,1f,1f);
        }
        else
        {
            myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0);
            transform.localScale = new Vector3(-1f,1f,1f);
        }

        }

        
        
    }

    /// <summary>
    /// Refocuses the camera on the boss, freezes it and plays numberOfExplosions explosions at
    /// shrinking intervals. The last one ends the level and destroys the boss. The second speech
    /// line appears only if there are at least 7 explosions. With 0 explosions the loop never runs,
    /// and the boss is never destroyed.
    /// </summary>
    IEnumerator JeanDeath()
    {
        theCamera.theCamera.RemoveCameraTarget(transform, 0f);
        theCamera.theCamera.AddCameraTarget(transform, 1f, 1f, 3f, new Vector2(0f, 1f));

        bossUI.SetActive(false);



        thePlayer.invincible = true;

        moveSpeed = 0f;
        myRigidBody.velocity = Vector3.zero;
        myAnimator.SetBool("Run", false);

        myAnimator.SetBool("Injured", true);

        theCameraShaker.shakeAmount = 0.2f;

        hugeBullet.SetActive(true);

        for(int i = 0; i < numberOfExplosions; i++)
        {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);

            // The interval drops by 0.05 s before each wait. Mathf.Abs keeps the wait non-negative
            // once the value goes below zero. For example, a start of 0.5 gives a first wait of
            // 0.45 ± 0.2 s.
            timeBetweenExplosions -= 0.05f;

            

            // The position is chosen before the wait: up to 1 unit either side and 0 to 2 units
            // above the boss's pivot.
            Vector3 spawnPosition = new Vector3(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(0f, 2f), 0f);

            yield return new WaitForSeconds(
                Mathf.Abs(timeBetweenExplosions + Random.Range(-0.2f, 0.2f)));

            Instantiate(bossExplosion, spawnPosition, transform.rotation);

            theCameraShaker.ShakeCamera();
            StartCoroutine(ResetColor());

            if(i == 6)
            {
                theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
                theLevelManager.UpdateSpeechText();
            }

            // The final explosion has a stronger shake, a flash panel, the blast, debris and
            // particles, then the level-end objects and the boss-beaten record.
            if(i == numberOfExplosions - 1)
            {
                theCameraShaker.shakeAmount = 1f;
                thunderPanel.SetActive(true);

                Instantiate(bossBlast, new Vector3(transform.position.x, 
                transform.position.y + 1f, 
                0f), transform.rotation);

                Instantiate(deathParticles, transform.position, transform.rotation);

                Instantiate(bossParts, transform.position, transform.rotation);

                theCameraShaker.ShakeCamera();

                yield return new WaitForSeconds(0.3f);

                thunderPanel.SetActive(false);

                bossLevelEnd.SetActive(true);

                theCamera.theCamera.FollowHorizontal = false;
                theCamera.theCamera.FollowVertical = false;

                caveVisible.SetActive(true);
                caveHidden.SetActive(false);

                GameManager.instance.BeatBoss(1);

                // Destroying the object also stops its running coroutines, including IfNotAliveCo.
                Destroy(gameObject);
            }
        }

        
    }

    /// <summary>
    /// Turns the sprite back to white after flashLength. Each hit starts its own reset, so
    /// overlapping hits can restore white early.
    /// </summary>
    IEnumerator ResetColor()
    {

        if(myRigidBody != null)
        {
            yield return new WaitForSeconds(flashLength);

        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }

        
    }

    /// <summary>
    /// Only health of 90 or more sets hearts to full. Lower branches only empty hearts from heart10
    /// downward and never refill any. For example, health 55 hits the "50 or more" branch, which
    /// empties hearts 10 to 7 and leaves hearts 1 to 6 unchanged.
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
            // At zero or below, every heart is emptied, including heart1.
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
