/*
 * A lamp broken by the first bullet. It shakes the camera, spawns two particle effects, swaps to
 * the broken sprite and plays a sound. It removes its glow, moves to the Inactive layer, sways if
 * it has an Animator, and drops a coin 2 times in 10.
 */
using UnityEngine;

public class StreetLamp : MonoBehaviour
{
    public Sprite brokenLamp;

    private SpriteRenderer theSpriteRenderer;

    private Animator myAnim;

    private bool dead;

    public GameObject particleBurst;

    public GameObject particleLamp;

    public GameObject coin;

    public GameObject glow;

    private ShakeCameraController theCameraShaker;

    private AudioSource destroyLampSound;
	// Start is called before the first frame update
	void Start()
    {
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        theCameraShaker = GetComponent<ShakeCameraController>();
        destroyLampSound = GetComponent<AudioSource>();
        // The Animator is optional. Without one, myAnim stays null, and the later check guards the
        // trigger call.
        if (GetComponent<Animator>() != null)
        {
            myAnim = GetComponent<Animator>();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            if (!dead)
            {
                theCameraShaker.ShakeCamera();
                Instantiate(particleBurst, transform.position, transform.rotation);
                Instantiate(particleLamp, transform.position, transform.rotation);
                theSpriteRenderer.sprite = brokenLamp;
                destroyLampSound.Play();
                // Once set, dead makes later bullets do nothing.
                dead = true;
                Destroy(glow);
                gameObject.layer = LayerMask.NameToLayer("Inactive");
                if (GetComponent<Animator>() != null)
                {
                    myAnim.SetTrigger("Sway");
                }
                // Only 0 and 1 of the ten integer outcomes spawn a coin.
                int spawnCoin = Random.Range(0, 10);
                if (spawnCoin < 2)
                {
                    Instantiate(coin, transform.position, transform.rotation);
                }
            }
        }
    }
}
