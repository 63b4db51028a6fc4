/*
 * Takes damage from anything tagged Bullet or Rock. A BulletController supplies damageToGive;
 * other hitters deal 5 and have a one-in-ten chance to drop a big coin. At zero or less health it
 * spawns death particles, shakes the camera if a shaker is attached, and destroys itself;
 * otherwise hit particles appear at the hitter. Each hit flashes the sprite red for flashLength.
 * Knockback happens at most once per flash window, because canKnockBack is cleared on knockback
 * and set again by ResetColor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649

public class EnemyHealthController : MonoBehaviour
{
    public int myHealth;
    private Rigidbody2D myRigidBody;
    public float knockBackForce;
    public GameObject deathParticles;
    public GameObject hitParticles;
    public GameObject bigCoin;

    private ShakeCameraController theCameraShaker;
    private SpriteRenderer theSpriteRenderer;
    public float flashLength;
    private float direction;

    private bool canKnockBack;
    // Start is called before the first frame update
    void Start()
    {
        // Both components are optional: no shaker means no shake on death, and no rigidbody means
        // no knockback.
        if(GetComponent<ShakeCameraController>() != null)
        {
            theCameraShaker = GetComponent<ShakeCameraController>();
        }

        if(GetComponent<Rigidbody2D>() != null)
        {
            myRigidBody = GetComponent<Rigidbody2D>();
        }

        theSpriteRenderer = GetComponent<SpriteRenderer>();
        canKnockBack = true;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Bullet" || other.tag == "Rock")
        {
            // The hitter's localScale.x sets the push direction, so knockback follows the
            // projectile's facing.
            direction = other.transform.localScale.x;
            if (other.gameObject.GetComponent<BulletController>() != null)
            {
                myHealth -= other.gameObject.GetComponent<BulletController>().damageToGive;
            }
            else
            {
                myHealth -= 5;
                // Random.Range(0, 10) gives 0 to 9, and only 0 passes, for a 10% drop chance.
                int bigCoinNumber = Random.Range(0, 10);
                if(bigCoinNumber < 1)
                {
                    Instantiate(bigCoin, new Vector3(transform.position.x, transform.position.y + 1f, 0f), transform.rotation);
                }
            }

            if (myHealth <= 0)
            {
                Instantiate(deathParticles, transform.position, transform.rotation);

                if (theCameraShaker != null)
                {
                    theCameraShaker.ShakeCamera();
                }
                
                Destroy(gameObject);
            } else
            {
                Instantiate(hitParticles, other.transform.position, other.transform.rotation);
            }
            
            if(myRigidBody != null && canKnockBack == true)
            {
                KnockBack();
                canKnockBack = false;
            }

            theSpriteRenderer.color = new Color(1f, 0f, 0f, 1f);
            StartCoroutine(ResetColor());
        }
    }

    /// <summary>
    /// Each hit starts its own reset, so the first pending reset to finish restores the colour and
    /// allows knockback again.
    /// </summary>
    private IEnumerator ResetColor()
    {
        yield return new WaitForSeconds(flashLength);
        theSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        canKnockBack = true;
    }

    private void KnockBack()
    {
        // An exact zero vertical velocity adds an upward push of knockBackForce; otherwise the
        // push is only sideways. With knockBackForce 50 and direction 1, the force is (300, 50).
        if(myRigidBody.velocity.y == 0)
        {
            myRigidBody.AddForce(new Vector2(knockBackForce * direction * 6, knockBackForce));
        } else
        {
            myRigidBody.AddForce(new Vector2(knockBackForce * direction * 6, 0f));
        }
    }
}
