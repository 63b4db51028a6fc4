/*
 * Gives a newly spawned bullet a velocity based on which way the player faces and which weapon is
 * active. On each trigger hit, it decides whether to spawn an effect and whether to destroy
 * itself. Start stores the player reference once, and OnTriggerEnter2D reuses it. With no player
 * in the scene, Enemy and Destructible hits fall through to the last branch. Weapon 3 keeps the
 * bullet alive on those hits, slowing it and lifting it instead.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float bulletSpeed;
    public float sprayRange;
    private Rigidbody2D myRigidBody;
    private PlayerController thePlayer;
    public int damageToGive;
    public GameObject particlesBlast;
    public GameObject waterSplash;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        thePlayer = FindObjectOfType<PlayerController>();
        if (thePlayer != null)
        {
            // A negative x scale means the player faces left, so both the speed and the bullet
            // sprite are mirrored.
            if (thePlayer.transform.localScale.x < 0)
            {
                bulletSpeed = -bulletSpeed;
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            // sprayRange is overwritten once per bullet and becomes the vertical speed. With
            // sprayRange 14, weapons other than 0 and 2 get 10 to 14 upward, while weapons 0 and 2
            // get -14 to 14.
            if (thePlayer.activeWeapon != 0 && thePlayer.activeWeapon != 2)
                sprayRange = Random.Range(10, sprayRange);
            else
                sprayRange = Random.Range(-sprayRange, sprayRange);
        }

        // The speed varies by up to 20 percent and keeps its sign, so -20 becomes somewhere
        // between -16 and -24.
        bulletSpeed = bulletSpeed * Random.Range(0.8f,1.2f);
        myRigidBody.velocity = new Vector3(bulletSpeed, sprayRange, 0f);

    }

    /// <summary>
    /// Bullets that leave every camera's view are removed.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" && thePlayer != null)
        {
            if (thePlayer.activeWeapon != 3)//Not the bazooka; destroy the bullet
            {
                Destroy(gameObject);
            }
            else
            {
                // Each bazooka hit on an enemy divides the stored speed again, so 20 becomes 8 and
                // then 3.2. The y velocity is kept, and the upward force is added at the next
                // physics step.
                bulletSpeed = bulletSpeed / 2.5f;
                myRigidBody.AddForce(new Vector2(0f, 700f));
                myRigidBody.velocity = new Vector3(bulletSpeed, myRigidBody.velocity.y, 0);
            }
        }
        else if(other.tag == "Destructible" && thePlayer != null)
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            if (thePlayer.activeWeapon != 3)//Not the bazooka; destroy the bullet
            {
                Destroy(gameObject);
            }
            else
            {
                bulletSpeed = bulletSpeed / 1.3f;
                myRigidBody.AddForce(new Vector2(0f, 150f));
                myRigidBody.velocity = new Vector3(bulletSpeed, myRigidBody.velocity.y, 0);
            }
        }
        else if(other.tag == "Water")
        {
            Instantiate(waterSplash, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else if(other.tag == "TreasureBox")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);//Normal behavior; this will destroy the bullet on contact with anything
        }


    }
}
