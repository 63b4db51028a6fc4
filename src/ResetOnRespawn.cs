using UnityEngine;

/// <summary>
/// Puts its object back as it was at Start when the player respawns.
/// </summary>
public class ResetOnRespawn : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 startLocalScale;
    private Rigidbody2D myRigidBody;

    void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
        startLocalScale = transform.localScale;
        myRigidBody = GetComponent<Rigidbody2D>();
    }

    public void ResetGameObject()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
        transform.localScale = startLocalScale;

        if (myRigidBody != null)
        {
            myRigidBody.velocity = Vector3.zero;
        }
    }
}
