/*
 * A spider that waits until the player enters its trigger. Then FixedUpdate drives spiderToMove
 * left at moveSpeed and keeps partsHolder on it. Once that body's reference reads as null, the
 * spider breaks into its body parts with a particle blast. It also drops a coin 2 times in 10. A
 * kill plane destroys this object.
 */
using UnityEngine;

public class SpiderController : MonoBehaviour
{
    public GameObject spiderToMove;

    public Rigidbody2D spiderToMoveRigidBody;

    public float moveSpeed;

    private bool active;

    private EnemyHealthController myHealth;

    public bool isAlive;

    public GameObject[] bodyParts;

    public GameObject partsHolder;

    public GameObject particleBlast;

    public GameObject coin;

    // Start is called before the first frame update
    void Start()
    {
        isAlive = true;
        // Each spider gets 80 to 120 percent of the inspector speed.
        moveSpeed *= Random.Range(0.8f, 1.2f);
    }

    void FixedUpdate()
    {
        if (active)
        {
            // A destroyed Rigidbody2D compares equal to null in Unity, so the else branch runs
            // after the moving body is destroyed.
            if (spiderToMoveRigidBody != null)
            {
                spiderToMoveRigidBody.velocity = new Vector3(-moveSpeed, spiderToMoveRigidBody.velocity.y, 0);
                partsHolder.transform.position = spiderToMove.transform.position;
            }
            else
            {
                EnableBodyParts();
            }
        }
    }


    private void EnableBodyParts()
    {
        // Clearing active first makes the break-apart run only once.
        if (active)
        {
            active = false;
            for (int i = 0; i < bodyParts.Length; i++)
            {
                bodyParts[i].gameObject.SetActive(true);
                bodyParts[i].gameObject.transform.localScale = partsHolder.transform.localScale;
            }
            Instantiate(particleBlast, partsHolder.transform.position, Quaternion.Euler(new Vector3(0, 0, 154)));
            // The integer range is 0 to 9; only 0 and 1 spawn a coin.
            int spawnCoin = Random.Range(0, 10);
            if (spawnCoin < 2)
            {
                Instantiate(coin, partsHolder.transform.position + new Vector3(0, 1, 0), partsHolder.transform.rotation);
            }
        }     
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "KillPlane")
        {
            Destroy(gameObject);
        }

        if (other.tag == "Player")
        {
            active = true;
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
