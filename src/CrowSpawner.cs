/*
 * Spawns a crow when the player enters this trigger, ten units above it and up to seven units to
 * either side. It spawns only once enough entries have been counted, while the player is not
 * invincible, no crow exists, and at least minTimeBetweenSpawns has passed since the last spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class CrowSpawner : MonoBehaviour
{
    private PlayerController thePlayer;
    public GameObject crowToSpawn;
    public int collisionsBeforeFirstSpawn;
    public float minTimeBetweenSpawns;
    private bool canSpawn;
    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        canSpawn = true;
    }

    private IEnumerator ResetCanSpawnCo()
    {
        yield return new WaitForSeconds(minTimeBetweenSpawns);
        canSpawn = true;
    }

    /// <summary>
    /// Stopping coroutines here means a pending ResetCanSpawnCo does not run after the spawner is
    /// gone.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // The counter drops on every player entry, even ones that spawn nothing, so with a
            // value of 3 the third entry is the first that can spawn.
            collisionsBeforeFirstSpawn--;
            if(!thePlayer.invincible && canSpawn && collisionsBeforeFirstSpawn <= 0 && FindObjectOfType<CrowController>() == null)
            {
                // Spawning stays blocked until ResetCanSpawnCo turns canSpawn back on after the
                // set delay.
                canSpawn = false;
                Instantiate(crowToSpawn, new Vector3(transform.position.x + Random.Range(-7f, 7f), transform
                .position.y + 10f, transform.position.z), transform.rotation);
                StartCoroutine(ResetCanSpawnCo());
            }
        }
    }
}
