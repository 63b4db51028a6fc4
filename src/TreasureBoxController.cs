/*
 * A chest opened by bullets. Each bullet that hits while grounded uses up one of hitsUntilOpen,
 * flashes the box red and makes it hop. The last hit makes it hop three times as high. On its next
 * collision with no hits left, it opens with a new sprite, sound, shake and particles. It then
 * spawns items from allTreasures and registers with ObjectLifeTracker.
 */
using System.Collections;
using UnityEngine;

public class TreasureBoxController : MonoBehaviour
{
	public int hitsUntilOpen;

    public float jumpForce;

    public GameObject[] allTreasures;

    public int numberOfObjectsToSpawn = 3;

    private Rigidbody2D myRigidBody;

    public Sprite treasureBoxOpen;

    private SpriteRenderer theSpriteRenderer;

    private ShakeCameraController theCameraShaker;

    private AudioSource openTreasureSound;

    private LevelManager theLevelManager;

    private PlayerController thePlayer;

    public GameObject treasureParticles;

    public float flashLength;

    public bool grounded;

    public AudioSource treasureHit;
    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
        myRigidBody = GetComponent<Rigidbody2D>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        openTreasureSound = GetComponent<AudioSource>();
        thePlayer = FindObjectOfType<PlayerController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            // Hits count only while grounded, so each hop scores one hit. This line clears
            // grounded, and any collision sets it again.
            if (grounded)
            {
                grounded = false;
                hitsUntilOpen--;
                treasureHit.Play();
                if (hitsUntilOpen > 0)
                {
                    myRigidBody.velocity = new Vector3(myRigidBody.velocity.x, jumpForce, 0);
                    theSpriteRenderer.color = new Color(1f, 0, 0, 1);
                    StartCoroutine(ResetColor());
                }
                else if (hitsUntilOpen == 0)
                {
                    myRigidBody.velocity = new Vector3(myRigidBody.velocity.x, jumpForce * 3f, 0);
                    theSpriteRenderer.color = new Color(1f, 0, 0, 1);
                    StartCoroutine(ResetColor());
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        grounded = true;
        // grounded was just set, so in practice this tests only the hit count.
        if (hitsUntilOpen <= 0 && grounded == true)
        {
            SpawnTreasure();
        }
    }

    IEnumerator ResetColor()
    {
        yield return new WaitForSeconds(flashLength);
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
    }

    void SpawnTreasure()
    {
        gameObject.layer = LayerMask.NameToLayer("Inactive");
        // Raising the count to 10 stops later collisions from reopening the chest, since opening
        // needs zero or less.
        hitsUntilOpen = 10;
        theSpriteRenderer.sprite = treasureBoxOpen;
        openTreasureSound.Play();
        theCameraShaker.ShakeCamera();
        Instantiate(treasureParticles, transform.position, transform.rotation);
        Vector3 upperSpawnPoint = new Vector3(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(2f, 3.5f), 0);
                               // The int Range excludes its max, hence the +1, so the index runs
                               // from minLevelWeapon to maxLevelWeapon inclusive. Nothing spawns
                               // if it matches the player's current weapon.
                               int weaponToSpawn = Random.Range(theLevelManager.minLevelWeapon, theLevelManager.maxLevelWeapon + 1);
        if (weaponToSpawn != thePlayer.activeWeapon)
        {
            Instantiate(allTreasures[weaponToSpawn], upperSpawnPoint, transform.rotation);
        }
        // With the default of 3, this loop runs once, alongside the weapon and the lower item.
        for (int i = 0; i < numberOfObjectsToSpawn -2; i++)
        {
            Vector3 spawnPoint = new Vector3(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(0.5f, 3f), 0);
            Instantiate(allTreasures[Random.Range(5, 15)], spawnPoint, transform.rotation);
        }
        Vector3 lowerSpawnPoint = new Vector3(transform.position.x + Random.Range(-2f, 2f), transform.position.y + Random.Range(0.5f, 3f), 0);
        // Below 3 health the lower item comes from indexes 13 to 19, otherwise from 5 to 8.
        // allTreasures needs at least 20 entries.
        if (theLevelManager.currentHealth < 3)
        {
            Instantiate(allTreasures[Random.Range(13, 20)], lowerSpawnPoint, transform.rotation);
        }
        else
        {
            Instantiate(allTreasures[Random.Range(5, 9)], lowerSpawnPoint, transform.rotation);
        }
        GetComponent<ObjectLifeTracker>().AddToObjectsTracker();
    }
}
