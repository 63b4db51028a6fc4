/*
 * Spawns fireworks without end: first after 0.8 s, then each rocket within ±5 units across and the
 * next after a random 0–1.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireWorksSpawner : MonoBehaviour
{

	public GameObject fireWorks;

	float timer = 0.8f;

		// Start is called before the first frame update
		void Start()
		{
			timer = .8f;
			StartCoroutine(SpawnFireworksCo());
		}

	IEnumerator SpawnFireworksCo()  {
		yield return new WaitForSeconds(timer);
		SpawnFireworks();
	}

	void SpawnFireworks()  {
		Instantiate(fireWorks, new Vector3(transform.position.x + Random.Range(-5f, 5f), transform.position.y, 0f), transform.rotation);
		// The delay can be zero, so two rockets can spawn on consecutive frames.
		timer = Random.Range(0f, 1.2f);
		StartCoroutine(SpawnFireworksCo());
	}
}
