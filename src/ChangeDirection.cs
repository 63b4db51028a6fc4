/*
 * Turns a spider around when a wall lies ahead by reversing the parent's speed and flipping this
 * object's scale. The flipped scale makes the next ray point the new way.
 */
using UnityEngine;

public class ChangeDirection : MonoBehaviour
{
    public SpiderController myParent;
    public LayerMask whatIsWall;
    private float flipDistance = 1f;


    void Start()
    {
    }

    void Update()
    {
        // The ray points opposite to the x scale and only reaches as far as flipDistance.
        RaycastHit2D whatIHit = Physics2D.Raycast(transform.position, new Vector2(-transform.localScale.x,0f), flipDistance, whatIsWall);
        if (whatIHit.collider != null)
        {
            Flip();
        }
    }

    void Flip()
    {
        myParent.moveSpeed = myParent.moveSpeed * -1;
        if (myParent.moveSpeed < 0)
        {
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
        }
        else if (myParent.moveSpeed > 0)
        {
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
        }
        // Each flip picks a new reach between 1 and 2, so the spider turns at varying distances
        // from walls.
        flipDistance = Random.Range(1f, 2f);
    }
}
