/*
 * Launches a projectile straight up at ForceY, scaled at random by 0.9 to 1.1. When it touches
 * "Ground" it spawns a splash 1.32 units above itself and destroys itself.
 */
using UnityEngine;

public class KesselBullet : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float ForceY;

    public GameObject splashParticles;
    void Start()
    {
        ForceY = ForceY * Random.Range(0.9f, 1.1f);

        myRigidBody = GetComponent<Rigidbody2D>();

        myRigidBody.velocity = new Vector3(0f, ForceY, 0f);
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Ground")
        {
            Instantiate(splashParticles, new Vector3(transform.position.x, transform.position.y + 1.32f, 
            0f), Quaternion.identity);

            Destroy(gameObject);
        }
    }
}
