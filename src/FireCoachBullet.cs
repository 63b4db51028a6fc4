/*
 * Launches a projectile up and left at spawn and destroys it with a blast on touching the player,
 * ground or wall tags.
 */
using UnityEngine;

public class FireCoachBullet : MonoBehaviour
{
	private float moveSpeed;
	private float bulletForce;
	Rigidbody2D myRigidBody;

	public GameObject particlesBlast;

		// Start is called before the first frame update
		void Start()
		{
			myRigidBody = GetComponent<Rigidbody2D>();
			bulletForce = FindObjectOfType<ChimneyController>().bulletForce;
			// Speed is bulletForce with ±10% spread. The vertical part is twice the horizontal:
			// bulletForce 5 at factor 1.0 gives velocity (-5, 10).
			moveSpeed = bulletForce * Random.Range(0.9f, 1.1f);	
			myRigidBody.velocity = new Vector3(-moveSpeed, (moveSpeed * 2f), 0f);
		}

	void OnTriggerEnter2D (Collider2D other)  {
		if (other.tag == "Player" || other.tag == "Ground" || other.tag == "Wall")  {
			Instantiate (particlesBlast, transform.position, transform.rotation);
			Destroy (gameObject);
		}

	}
}
