/*
 * Moves sideways at moveSpeed, which the crow writes on the new instance right after Instantiate
 * and before this Start runs. It bursts into particles on hitting the player, the ground or a
 * wall.
 */
using UnityEngine;
#pragma warning disable 0649
public class CrowEggBullet : MonoBehaviour
{
    public float moveSpeed;
    private float bulletForce;
    private Rigidbody2D myRigidBody;

    public GameObject particlesBlast;


    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        // The vertical velocity is set to zero only at launch; after that the rigidbody's own
        // settings decide whether it falls.
        myRigidBody.velocity = new Vector3(moveSpeed, 0f, 0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
