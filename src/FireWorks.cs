/*
 * Launches a rocket upward at random speed 18–28 with sideways drift of ±3. A coroutine checks
 * every 0.1 s and bursts the rocket once it falls faster than 1 unit/s, just past the top of its
 * arc.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireWorks : MonoBehaviour
{
	Rigidbody2D myRigidBody;
	private float yForce;
	private float xforce;

	bool hasBurst;

	public GameObject fireWorksExplode;

		// Start is called before the first frame update
		void Start()
		{
			myRigidBody = GetComponent<Rigidbody2D>();
			yForce = Random.Range(18f, 28f);
			xforce = Random.Range(-3f, 3f);
			myRigidBody.velocity = new Vector3(xforce, yForce, 0f);
			StartCoroutine(BurstCo());
		}

	IEnumerator BurstCo()  {
		// hasBurst stops a second burst before Destroy takes effect.
		if(myRigidBody.velocity.y < -1f && !hasBurst)  {
			hasBurst = true;
			Burst();
		}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(BurstCo());
	}

	

	/// <summary>
	/// Spawns the explosion at the rocket's position, then removes the rocket.
	/// </summary>
	void Burst()  {
		Instantiate (fireWorksExplode, transform.position, transform.rotation);
		Destroy (gameObject);
	}
}
