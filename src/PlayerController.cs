/*
 * Moves the hero each frame in a fixed order of priority: a cannon flight first, then a forced run
 * to the right, then Rewired input while canMove is set. The flash blinking and the animator
 * parameters are updated on every path. Collision callbacks count ground contacts and attach the
 * hero to a moving platform it touches. Trigger callbacks store the respawn point, hand kill-plane
 * deaths to the LevelManager and ask GameManager to enter or leave bonus levels. Start has to run
 * before Update, because it fetches the components, the LevelManager and the Rewired player that
 * Update uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The hero: moves, jumps and fires on Rewired input while canMove, rides moving platforms, flies
/// the cannon path, and reacts to checkpoints, kill planes and the bonus cave's entrance and exit.
/// </summary>
public class PlayerController : MonoBehaviour
{
    // referene for realtime input
    // systems used: Rewired
    public Rewired.Player player;
    /// <summary>
    /// The Rewired player number that Start looks up.
    /// </summary>
    public int playerId;

    /// <summary>
    /// KnockBackCo clears this while the hero is thrown back, and ResetCanon sets it again.
    /// </summary>
    public bool canMove;
    public bool invincible;

    public Rigidbody2D myRigidBody;
    public Animator myAnimator;
    public SpriteRenderer playerSprite;

    public float moveSpeed;
    /// <summary>
    /// Input movement uses this speed, while the forced run to the right uses moveSpeed.
    /// </summary>
    public float activeMoveSpeed;
    public float jumpSpeed;
    public bool isGrounded;
    /// <summary>
    /// The number of ground colliders touched right now. Entering two pieces gives 2; leaving one
    /// leaves 1, so the hero is still grounded.
    /// </summary>
    private int groundContacts;
    public bool runRight;
    public bool onPlatform;

    public Vector3 respawnPosition;
    public bool isRespawning;

    // Flashing after a respawn
    public bool flashActive;
    /// <summary>
    /// Every flashLength seconds the sprite's alpha toggles between 0 and 1. With 0.1, one
    /// invisible-and-visible cycle takes 0.2 seconds.
    /// </summary>
    public float flashLength = 0.1f;
    /// <summary>
    /// Starts at 0, so the first toggle happens on the first flashing frame.
    /// </summary>
    private float flashCounter;

    // Knockback when hurt
    public float knockBackForce;
    public float knockBackLength;

    public GameObject thunder;
    public AudioSource fartSound;

    // One bullet prefab per weapon, fired from the fire point
    public int activeWeapon;
    public GameObject[] bullets;
    public Transform firePoint;

    // Cannon flight
    public float canonFlySpeed;
    public float canonStartPosX;
    public bool canonFiring;
    private Vector3 canonTarget;

    private LevelManager theLevelManager;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        playerSprite = GetComponent<SpriteRenderer>();
        theLevelManager = FindObjectOfType<LevelManager>();
        player = Rewired.ReInput.players.GetPlayer(playerId);

        respawnPosition = transform.position;
        // An index into bullets, taken from the weapon GameManager holds.
        activeWeapon = GameManager.instance.currentWeapon;
        activeMoveSpeed = moveSpeed;
        canMove = true;
    }

    void Update()
    {
        if (canonFiring)
        {
            // The flight goes straight to the target; a cannon target's trigger redirects or ends it.
            myRigidBody.velocity = Vector2.zero;
            // The velocity is zeroed so physics adds no motion. MoveTowards never overshoots: at
            // speed 10 and a 0.02-second frame, the hero moves 0.2 units.
            transform.position = Vector3.MoveTowards(transform.position, canonTarget, canonFlySpeed * Time.deltaTime);
        }
        else if (runRight)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            // Ignores input and canMove entirely.
            myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0f);
        }
        else if (canMove)
        {
            // Left is checked first, so it wins when both Left and Right are held.
            if (player.GetButton("Left"))
            {
                myRigidBody.velocity = new Vector3(-activeMoveSpeed, myRigidBody.velocity.y, 0f);
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else if (player.GetButton("Right"))
            {
                myRigidBody.velocity = new Vector3(activeMoveSpeed, myRigidBody.velocity.y, 0f);
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                myRigidBody.velocity = new Vector3(0f, myRigidBody.velocity.y, 0f);
            }

            // A jump happens only on the frame Jump is pressed, and only while grounded.
            if (player.GetButtonDown("Jump") && isGrounded)
            {
                myRigidBody.velocity = new Vector3(myRigidBody.velocity.x, jumpSpeed, 0f);
            }

            if (player.GetButtonDown("Fire"))
            {
                // Spawns the active weapon's bullet at the fire point's position and rotation.
                Instantiate(bullets[activeWeapon], firePoint.position, firePoint.rotation);
            }
        }

        if (flashActive)
        {
            // Blinks by switching the sprite's alpha off and on.
            flashCounter -= Time.deltaTime;
            if (flashCounter <= 0)
            {
                playerSprite.color = new Color(1f, 1f, 1f, playerSprite.color.a > 0 ? 0f : 1f);
                flashCounter = flashLength;
            }
        }

        // Both animator parameters are set on every path, including knockback and cannon flight.
        myAnimator.SetFloat("Speed", Mathf.Abs(myRigidBody.velocity.x));
        myAnimator.SetBool("Grounded", isGrounded);
    }

    public void SetCanonTarget(Vector3 target)
    {
        canonTarget = target;
    }

    public void ResetCanon()
    {
        canonFiring = false;
        myRigidBody.velocity = Vector3.zero;
        // Leaves the flight, stops the hero and gives control back.
        canMove = true;
    }

    public void KnockBack()
    {
        StartCoroutine(KnockBackCo());
    }

    IEnumerator KnockBackCo()
    {
        canMove = false;
        invincible = true;
        // Pushed up and away from the side the player faces.
        myRigidBody.velocity = new Vector3(-transform.localScale.x * knockBackForce, knockBackForce, 0f);
        // Until the wait ends, Update skips the input branch, so physics alone moves the hero.
        yield return new WaitForSeconds(knockBackLength);
        canMove = true;
        invincible = false;
    }

    public void Fart()
    {
        myAnimator.SetTrigger("Fart");
        fartSound.Play();
    }

    public void VibrateController(int motorIndex, float motorLevel, float duration)
    {
        player.SetVibration(motorIndex, motorLevel, duration);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            groundContacts++;
            isGrounded = true;
        }

        if (IsMovingPlatform(other.gameObject))
        {
            // The hero becomes a child of the platform, so the platform's motion carries it.
            transform.parent = other.transform;
            onPlatform = true;
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // Still grounded while another piece of ground is touched.
            groundContacts--;
            isGrounded = groundContacts > 0;
        }

        if (IsMovingPlatform(other.gameObject))
        {
            transform.parent = null;
            onPlatform = false;
        }
    }

    private bool IsMovingPlatform(GameObject other)
    {
        // Walks every MovingObject in the scene on each collision and matches the object it moves.
        foreach (MovingObject mover in FindObjectsOfType<MovingObject>())
        {
            if (mover.objectToMove == other)
            {
                return true;
            }
        }
        return false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<CheckpointController>() != null)
        {
            respawnPosition = other.transform.position;
        }

        if (other.tag == "KillPlane")
        {
            // Damage 10 is the death without a dead body.
            theLevelManager.killPlaneDeathSound.Play();
            theLevelManager.HurtPlayer(10);
        }

        // The bonus entrance is matched by reference to the LevelManager's object.
        if (other.gameObject == theLevelManager.bonusLevelEnter)
        {
            theLevelManager.bonusEnter.Play();
            // The secret LevelXBonus is entered from inside a bonus level.
            if (SceneManager.GetActiveScene().name.EndsWith("Bonus"))
                GameManager.instance.EnterBonusLevelX();
            else
                GameManager.instance.EnterBonusLevel();
        }

        // The bonus exit is matched by object name, not by reference.
        if (other.gameObject.name == "BonusLevelExit")
        {
            if (SceneManager.GetActiveScene().name == "LevelXBonus")
            {
                GameManager.instance.ExitBonusLevelX();
            }
            else
            {
                GameManager.instance.ExitBonusLevel();
            }
        }
    }
}
