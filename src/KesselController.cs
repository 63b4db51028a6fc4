/*
 * Polls the player's distance every 0.1 s. When the player is within 8 units and no shot is in
 * progress, it plays the shoot animation, then 0.2 s later spawns a splash and a bullet above
 * itself and shakes the camera. hasShot stays set until a random 2 to 3 s cooldown ends, so only
 * one shot is in flight per cooldown.
 */
using System.Collections;
using Unity;
using System.Collections.Generic;
using UnityEngine;

public class KesselController : MonoBehaviour
{
    private float distanceToPlayer;
    public GameObject bullet;
    private ShakeCameraController theCameraShaker;
    private Animator myAnim;
    private PlayerController thePlayer;
    public GameObject splashParticles;

    private bool canShoot;
    private bool hasShot;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();

        theCameraShaker = GetComponent<ShakeCameraController>();

        myAnim = GetComponent<Animator>();

        StartCoroutine(KesselCo());
    }

    /// <summary>
    /// Restarts itself with StartCoroutine at the end of each pass, so the check repeats for the
    /// object's lifetime.
    /// </summary>
    IEnumerator KesselCo()
    {
        distanceToPlayer = Vector2.Distance(transform.position, thePlayer.transform.position);

        if(distanceToPlayer < 8f)
        {
            canShoot = true;
        }
        else
        {
            canShoot = false;
        }

        // hasShot is set before Shoot starts, so polls during the delay and cooldown cannot start
        // a second shot.
        if(canShoot && !hasShot)
        {
            hasShot = true;

            canShoot = false;

            Shoot();
        }

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(KesselCo());
    }

    void Shoot()
    {
        myAnim.SetTrigger("Shoot");

        StartCoroutine(FireBullet());
    }

    IEnumerator FireBullet()
    {
        yield return new WaitForSeconds(0.2f);

        Instantiate(splashParticles, new Vector3(transform.position.x, transform.position.y + 1f, 0f)
        , transform.rotation);

        Instantiate(bullet, new Vector3(transform.position.x, transform.position.y + 2f, 0f), 
        transform.rotation);

        theCameraShaker.ShakeCamera();

        // Cooldown before hasShot is cleared. canShoot is recomputed on the next poll, so the
        // value set here has no lasting effect.
        yield return new WaitForSeconds(Random.Range(2f, 3f));

        hasShot = false;
        canShoot = true;
    }

}
