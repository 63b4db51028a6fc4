/*
 * Launches a spinning projectile from Start with a fixed horizontal speed and a jittered vertical
 * speed. When it touches the player, the ground or a wall, it spawns a blast effect and removes
 * itself.
 */
using UnityEngine;
#pragma warning disable 0649
public class ChipTrippleBullet : MonoBehaviour
{

    public float moveSpeedX;
    public float moveSpeedY;
    private float rotationForce;
    private Rigidbody2D myRigidBody;

    public GameObject particlesBlast;


    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        // The spin is picked once per shot, anywhere from 360 degrees per second one way to 360
        // the other.
        rotationForce = Random.Range(-360.0f, 360.0f);
        // The vertical speed is scaled by 0.9 to 1.1, so a moveSpeedY of 5 ends up between 4.5 and
        // 5.5.
        moveSpeedY = moveSpeedY * Random.Range(.9f, 1.1f);
        myRigidBody.velocity = new Vector3(moveSpeedX, moveSpeedY, 0f);
        myRigidBody.angularVelocity = rotationForce;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
