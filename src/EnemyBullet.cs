/*
 * Fires a bullet at a random speed and angle. A positive moveSpeed is negated, so the shot goes
 * toward negative x at 0.8 to 1.2 times the set speed, with a vertical drift anywhere in plus or
 * minus spray. The bullet is removed once no camera renders it, or with a particle burst when it
 * hits the player, the ground or a wall.
 */
using UnityEngine;
#pragma warning disable 0649
public class EnemyBullet : MonoBehaviour
{
    public float moveSpeed;
    public float spray;
    private Rigidbody2D myRigidBody;

    public GameObject particlesBlast;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        // For example, a moveSpeed of 5 becomes between -6 and -4.
        moveSpeed = -moveSpeed * Random.Range(.8f, 1.2f);
        // The field is overwritten with the rolled value, so each bullet reads its own spray only
        // once, at Start.
        spray = Random.Range(-spray, spray);

        myRigidBody.velocity = new Vector3(moveSpeed, spray, 0f);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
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
