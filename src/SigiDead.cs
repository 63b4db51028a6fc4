/*
 * A death effect. On Start the body is flung away from the facing given by localScale.x and set
 * spinning. The sprite then loops through transparent, white and red, changing every 0.05 seconds.
 */
using System.Collections;
using UnityEngine;

public class SigiDead : MonoBehaviour
{
	private SpriteRenderer mySprite;

    private Rigidbody2D myRigidBody;

    public float burstForceX;
    public float burstForceY;
    public float rotationForce;
    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        // Negating localScale.x sends the body backward: a scale of 1 gives an x velocity of
        // -burstForceX.
        myRigidBody.velocity = new Vector3(burstForceX * (-transform.localScale.x), burstForceY, 0);
        myRigidBody.angularVelocity = rotationForce * transform.localScale.x;
        mySprite = GetComponent<SpriteRenderer>();
        StartCoroutine(SigiDeadFlashCo());
    }

    IEnumerator SigiDeadFlashCo()
    {
        yield return new WaitForSeconds(.05f);
        mySprite.color = new Color(1.0f, 1.0f, 1.0f, 0);
        yield return new WaitForSeconds(.05f);
        mySprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        yield return new WaitForSeconds(.05f);
        mySprite.color = new Color(1.0f, 0, 0, 1.0f);
        // Each pass starts a new pass, so the flashing lasts until the object is destroyed or
        // disabled.
        StartCoroutine(SigiDeadFlashCo());
    }
}
