/*
 * Runs a crow enemy that hovers over the player, drops an egg projectile when close and explodes
 * when hit by a bullet or a stomp. Update eases the crow toward myTarget. The target's x follows
 * the player every frame, and its y is re-rolled by a coroutine that restarts itself every one to
 * three seconds and also re-arms egg laying. Laying an egg freezes the crow for a short pause, and
 * the egg is fired on the frame that pause runs out. The crow screams at spawn and on each egg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class CrowController : MonoBehaviour
{
    private PlayerController thePlayer;
    private CameraController theCamera;
    private Animator myAnim;
    private Vector2 myTarget;
    public float moveSpeed;
    private float initialMoveSpeed;
    private float pauseCounter;
    private bool hasLayedEgg;
    public GameObject myExplosion;
    public GameObject myFeathers;
    public GameObject myBulletEgg;

    public AudioSource crowSound1;
    public AudioSource crowSound2;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = FindObjectOfType<CameraController>();
        myAnim = GetComponent<Animator>();
        // The configured speed is kept here because moveSpeed is overwritten every frame in
        // Update.
        initialMoveSpeed = moveSpeed;
        StartCoroutine(ResetTargetCo());

        CrowScream();
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp with factor moveSpeed times the frame time closes that fraction of the gap each
        // frame, so the crow slows as it nears the target.
        transform.position = Vector2.Lerp(transform.position, myTarget, moveSpeed * Time.deltaTime);
        // The tilt grows with speed and leans by facing direction; with moveSpeed at 0 during a
        // pause, the target is the identity rotation and the crow eases back upright.
        transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion(0f, 0f, -(moveSpeed * transform.localScale.x) / 10f, Quaternion.identity.w), Time.deltaTime);


        // While pauseCounter is positive the crow holds still; on the frame it drops below zero
        // the egg is spawned at about 2 units per second toward the side the crow faces.
        if(pauseCounter > 0)
        {
            moveSpeed = 0f;
            pauseCounter -= Time.deltaTime;

            if(pauseCounter < 0)
            {
                hasLayedEgg = true;
                GameObject bulletClone = Instantiate(myBulletEgg, transform.position, transform.rotation);
                bulletClone.GetComponent<CrowEggBullet>().moveSpeed = 2f * Random.Range(.9f, 1.1f) * transform.localScale.x;
            }
        } else
        {
            // Speed falls off with distance to the player: with initialMoveSpeed 3 and the player
            // 7 units away, moveSpeed is 3 - 7/7 = 2.
            moveSpeed = initialMoveSpeed - (Vector2.Distance(thePlayer.transform.position, transform.position) / 7);

            // While the player is invincible, the target x stays where it was, so the crow stops
            // following sideways.
            if (!thePlayer.invincible)
            {
                // localScale.x is ±1, so the target sits one unit from the player on the side the
                // crow faces.
                myTarget.x = thePlayer.transform.position.x + transform.localScale.x;
            }

            // The one-unit dead zone keeps the crow from flipping back and forth while it is
            // nearly above the player.
            if (Mathf.Abs(thePlayer.transform.position.x - transform.position.x) > 1f)
            {
                if (thePlayer.transform.position.x < transform.position.x)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }

        // An egg needs the player within 2.4 units sideways and 3.8 units vertically and not
        // invincible, with no egg laid since the last target reset.
        if(!hasLayedEgg)
        {
            if(Mathf.Abs(transform.position.x - thePlayer.transform.position.x) < 2.4f)
            {
                if (Mathf.Abs(transform.position.y - thePlayer.transform.position.y) < 3.8f && !thePlayer.invincible)
                {
                    FartBulletEgg();
                }
            }
        }
    }


    private void FartBulletEgg()
    {
        hasLayedEgg = true;
        CrowScream();
        myAnim.SetTrigger("Fart");
        // The pause lasts 0.3 to 0.5 seconds before the egg leaves.
        pauseCounter = .2f + Random.Range(.1f, .3f);
    }

    private void ResetTarget()
    {
        // The hover height is re-rolled to 2 to 3.8 units above the player's current y.
        myTarget.y = thePlayer.transform.position.y + Random.Range(2f, 3.8f);
    }

    private void CrowScream()
    {
        // The integer Random.Range leaves out its upper bound, so this yields 0 or 1 with equal
        // odds.
        int soundToPlay = Random.Range(0, 2);
        if(soundToPlay == 0)
        {
            crowSound1.pitch = 1f * Random.Range(.9f, 1.1f);
            crowSound1.Play();
        } else
        {
            crowSound2.pitch = 1f * Random.Range(.9f, 1.1f);
            crowSound2.Play();
        }
    }

    private IEnumerator ResetTargetCo()
    {
        // The player check guards ResetTarget, which reads the player's position.
        if(FindObjectOfType<PlayerController>() != null)
        {
        ResetTarget();
        }
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        // Instead of looping, the coroutine restarts itself and clears hasLayedEgg only after each
        // wait, so at most one egg is laid per one-to-three-second interval.
        StartCoroutine(ResetTargetCo());
        hasLayedEgg = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Bullet" || collision.tag == "StompBox")
        {
            theCamera.Screenshake(.5f);
            Instantiate(myExplosion, transform.position, transform.rotation);
            Instantiate(myFeathers, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
