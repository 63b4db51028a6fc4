/*
 * Destroys any object tagged Enemy that enters this trigger, shaking the camera and spawning a
 * particle. It then sets the parent body to rise at bounceForce.
 */
using UnityEngine;

public class StompEnemy : MonoBehaviour
{
	private Rigidbody2D playerRigidBody;

    public float bounceForce;

	private ShakeCameraController theCameraShaker;

    public GameObject stompParticle;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a parent with a Rigidbody2D, because the body is taken from the parent rather than
        // searched for.
        playerRigidBody = transform.parent.GetComponent<Rigidbody2D>();
        theCameraShaker = GetComponent<ShakeCameraController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            theCameraShaker.ShakeCamera();
            Instantiate(stompParticle, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            playerRigidBody.velocity = new Vector3(playerRigidBody.velocity.x, bounceForce, 0f);
        }
    }
}
