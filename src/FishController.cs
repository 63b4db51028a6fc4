/*
 * Wakes the fish when the player comes within distanceToAwake and makes it leap with a randomized
 * upward speed, then alternates between jumping and waiting while the player stays close.
 * AwakeFishCo polls every 0.2 s and shares canJump with FishJump: FishJump clears it and the
 * coroutine sets it again after a random pause. Update tilts the fish by its vertical speed and
 * sets outOfWater at full downward tilt. The next Water trigger turns that flag into a splash.
 */
using UnityEngine;

public class FishController : MonoBehaviour
{
    PlayerController thePlayer;

    public float distanceToAwake;
    public float forceY;

    Rigidbody2D myRigidBody;
    bool outOfWater;

    public GameObject splashParticle;
    public GameObject burstParticle;
    public float timeBetweenJumps;

    AudioSource fishBiteSound;

    /// <summary>
    /// Lowest y the fish may sit at; both AwakeFishCo and FishJump lift it back to this height
    /// before acting.
    /// </summary>
    Vector3 initialPosition;

    bool awake;
    bool canJump;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        fishBiteSound = GetComponent<AudioSource>();
        thePlayer = FindObjectOfType<PlayerController>();

        initialPosition = transform.position;

        // Starting armed means the first poll with the player in range jumps at once.
        canJump = true;
        StartCoroutine(AwakeFishCo());
    }

    // Update is called once per frame
    void Update()
    {
        if(awake)
        {
            if (myRigidBody.velocity.y < 0)
            {
                // Mathf.Lerp clamps t to 0..1, so the tilt reaches 90 degrees once falling speed
                // is 12 or more; a fall at -6 gives 45 degrees.
                float currentAngle = Mathf.Lerp(0, 90, Mathf.Abs(myRigidBody.velocity.y / 12f));
                transform.rotation = Quaternion.Euler(0, 0, currentAngle);

                // Exact equality only holds when t was clamped to 1, so a splash needs a fall of
                // at least 12 units per second.
                if (currentAngle == 90)
                {
                    outOfWater = true;
                }
            }
            else if (myRigidBody.velocity.y > 0)
            {
                float currentAngle = Mathf.Lerp(0, -90, Mathf.Abs(myRigidBody.velocity.y / 12f));
                transform.rotation = Quaternion.Euler(0, 0, currentAngle);
            }
        }
    }

    /// <summary>
    /// Each pass ends by starting a fresh copy of itself instead of looping.
    /// </summary>
    System.Collections.IEnumerator AwakeFishCo()
    {
        if (transform.position.y < initialPosition.y)
        {
            transform.position = new Vector3(transform.position.x, initialPosition.y, 0);
        }

        if (Vector2.Distance(transform.position, thePlayer.transform.position) < distanceToAwake)
        {
            awake = true;

            // With the player held in range, jumps are spaced by the random pause plus two 0.2 s
            // waits; timeBetweenJumps 2 with factor 1 gives 2.4 s.
            if (canJump)
            {
                FishJump();
                // The layer stays Enemies afterward; nothing here resets it.
                gameObject.layer = LayerMask.NameToLayer("Enemies");
            }
            else
            {
                yield return new WaitForSeconds(timeBetweenJumps * Random.Range(0.8f, 1.2f));
                canJump = true;
            }
        }
        else
        {
            awake = false;
        }

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(AwakeFishCo());
    }

    void FishJump()
    {
        if (transform.position.y < initialPosition.y)
        {
            transform.position = new Vector3(transform.position.x, initialPosition.y, 0);
        }

        canJump = false;
        // The whole velocity is replaced, so any horizontal motion is dropped.
        myRigidBody.velocity = new Vector3(0, forceY * Random.Range(0.9f, 1.1f), 0);
        fishBiteSound.Play();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Water" && outOfWater == true)
        {
            Instantiate(splashParticle, transform.position, transform.rotation);
            outOfWater = false;
        }

        if(other.tag == "Bullet")
        {
            Instantiate(burstParticle, transform.position, transform.rotation);
        }
    }
}
