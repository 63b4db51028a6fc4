/*
 * A chimney on the fire coach that fires bullets on a randomized timer while the coach is
 * reversing. It passes bullet hits on to the coach's health. The timer starts at the coach's base
 * interval, so the first shot waits a full interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChimneyController : MonoBehaviour
{
    public Animator myAnim;
    FireCoachController theFireCoach;
    public Transform bulletSpawner;
    public GameObject chimneyBullet;
    public float bulletForce;
    public int bulletHarm;

    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    public GameObject hitParticles;

    private float timer;

    void Start ()
    {
        theFireCoach = FindObjectOfType<FireCoachController>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        myAnim = GetComponent<Animator>();
        timer = theFireCoach.timeBetweenShots;
	}

    void Update()
    {
        if (theFireCoach.reversing)
        {
            // The timer only counts down while the coach is reversing, and it keeps its remaining
            // time otherwise.
            timer = timer - Time.deltaTime;
            if (timer < 0)
            {
                // Each next interval is 0.8 to 1.1 times the base, so 2 seconds becomes 1.6 to
                // 2.2.
                timer = theFireCoach.timeBetweenShots * Random.Range(0.8f,1.1f);
                Fire();
            }
        }
    }

    public void Fire()
    {
        myAnim.SetTrigger("Shoot");
        Instantiate(chimneyBullet, bulletSpawner.position,bulletSpawner.rotation);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Hits are ignored once the coach is dead, and each hit's damage is taken from the coach's
        // health, not the chimney's.
        if (other.tag == "Bullet" && theFireCoach.isAlive)
        {
            Instantiate(hitParticles, other.transform.position, other.transform.rotation);
            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);//SETS LIFESPRITE COLOR TO RED
            StartCoroutine(ResetColor());
            theFireCoach.myHealth -= bulletHarm;
            theFireCoach.UpdateHeartMeter();
        }
    }

    /// <summary>
    /// Returns the sprite to white after flashLength seconds.
    /// </summary>
    IEnumerator ResetColor()//flash red when hit
    {
        if (theSpriteRenderer != null)
        {
            yield return new WaitForSeconds(flashLength);
            theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
