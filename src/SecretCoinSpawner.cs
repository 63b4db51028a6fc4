/*
 * Rewards a hard landing on this spot, once. The player's stomp box must enter this trigger while
 * the player falls faster than 5 units per second. The stomp then shakes the camera, opens a
 * ground hole, plays a sound and scatters coins above the spot. It may also show a text block, and
 * it bounces the player up. Start must cache the player's body, the shaker and the audio source
 * before the first trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecretCoinSpawner : MonoBehaviour
{
	private Rigidbody2D playerRigidBody;

    private AudioSource treasureSound;

    public GameObject coin;

    public GameObject textBlock;

    private ShakeCameraController theCameraShaker;

    public GameObject stompParticle;

    public GameObject groundHole;

    /// <summary>
    /// Set by the first stomp that qualifies, so later stomps do nothing.
    /// </summary>
    private bool hasBeenStomped;
    // Start is called before the first frame update
    void Start()
    {
        playerRigidBody = FindObjectOfType<PlayerController>().GetComponent<Rigidbody2D>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        treasureSound = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "StompBox")
        {
            if (!hasBeenStomped)
            {
                // Negative y means falling, so only a downward speed past -5 counts.
                if (playerRigidBody.velocity.y < -5f)
                {
                    hasBeenStomped = true;
                    theCameraShaker.ShakeCamera();
                    Instantiate(groundHole, transform.position, transform.rotation);
                    treasureSound.Play();
                    // The integer Random.Range excludes its upper bound, so this gives 5 to 14
                    // coins.
                    int coinsToSpawn = Random.Range(2 + 3, 12 + 3);
                    for (int i = 0; i < coinsToSpawn; i++)
                    {
                        Instantiate(coin, new Vector3(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(1f, 4f), 0), transform.rotation);
                    }
                    // Only 13 or 14 coins, two of the ten outcomes, show the text block, and never
                    // in the scene named Level0.
                    if ((coinsToSpawn > 12) && (SceneManager.GetActiveScene().name != "Level0"))
                    {
                        Instantiate(textBlock, transform.position, transform.rotation);
                    }
                    // Sets the vertical speed to 10 and keeps the horizontal speed, so the player
                    // bounces upward.
                    playerRigidBody.velocity = new Vector3(playerRigidBody.velocity.x, 10f, 0);
                    Instantiate(stompParticle, transform.position, transform.rotation);
                    GetComponent<ObjectLifeTracker>().AddToObjectsTracker();
                }
            }
        }
    }
}
