/*
 * Moves objectToMove back and forth between startPoint and endPoint at moveSpeed units per second,
 * turning around whenever it reaches either end.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    public GameObject objectToMove;
    public Transform startPoint;
    public Transform endPoint;
    public float moveSpeed;
    private Vector3 currentTarget;

    // Start is called before the first frame update
    void Start()
    {
        currentTarget = endPoint.position;
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards never overshoots, so the object lands exactly on the target and Vector3's
        // approximate == detects the arrival. Endpoints that move are picked up only when the
        // target flips.
        objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, currentTarget, moveSpeed * Time.deltaTime);

        if(objectToMove.transform.position == endPoint.position)
        {
            currentTarget = startPoint.position;
        }
        else if(objectToMove.transform.position == startPoint.position)
        {
            currentTarget = endPoint.position;
        }
    }
}
