/*
 * A bouncy tire. BounceTireAnim fires the Bounce animation trigger, then Land half a second later.
 * BounceTire sets an upward velocity and plays the bounce sound at a random pitch between 1.3 and
 * 1.6.
 */
using System.Collections;
using UnityEngine;

public class TireBounce : MonoBehaviour
{
	private AudioSource bounceSound;

    private Animator myAnim;

    private Rigidbody2D myRigidBody;

    public float tireBounceForce;
    // Start is called before the first frame update
    void Start()
    {
        myAnim = GetComponent<Animator>();
        myRigidBody = GetComponent<Rigidbody2D>();
        bounceSound = GetComponent<AudioSource>();
    }

    public void BounceTireAnim()
    {
        myAnim.SetTrigger("Bounce");
        StartCoroutine(BounceAnimCo());
    }

    public void BounceTire()
    {
        // Replaces the whole velocity, so any horizontal motion drops to zero.
        myRigidBody.velocity = new Vector3(0, tireBounceForce, 0);
        bounceSound.pitch = Random.Range(1.3f, 1.6f);
        bounceSound.Play();
    }

    IEnumerator BounceAnimCo()
    {
        yield return new WaitForSeconds(0.5f);
        myAnim.SetTrigger("Land");
    }
}
