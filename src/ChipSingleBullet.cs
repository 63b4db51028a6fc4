/*
 * Throws a spinning chip in an arc toward the player and bursts it on contact with the player, the
 * ground or a wall.
 */
using UnityEngine;

public class ChipSingleBullet : MonoBehaviour
{
    public float moveSpeed;
    private PlayerController thePlayer;
    private Rigidbody2D myRigidBody;
    public GameObject particlesBlast;
    private float rotationForce = 720f;

    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        thePlayer = FindObjectOfType<PlayerController>();
        // The speed varies by up to 4 percent.
        moveSpeed = moveSpeed * Random.Range(0.96f,1.04f);

        if (thePlayer != null)
        {
            // A player to the left sends the chip left with a positive spin, and one to the right
            // mirrors that. The upward speed is twice the sideways speed, so 5 gives (-5, 10).
            if (thePlayer.transform.position.x < transform.position.x)
            {
                myRigidBody.velocity = new Vector3(-moveSpeed, moveSpeed * 2, 0f);
                myRigidBody.angularVelocity = rotationForce;
            }
            else
            {
                myRigidBody.velocity = new Vector3(moveSpeed, moveSpeed * 2, 0f);
                myRigidBody.angularVelocity = -rotationForce;
            }
        }
        else
        {
            // With no player, the chip is thrown to the left.
            myRigidBody.velocity = new Vector3(-moveSpeed, moveSpeed * 2, 0f);
            myRigidBody.angularVelocity = rotationForce;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders with any other tag are passed through.
        if (other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall")
        {
            Instantiate(particlesBlast, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
