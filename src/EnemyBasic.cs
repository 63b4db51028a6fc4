/*
 * Patrols an enemy between two points. A coroutine restarts itself every 0.25 seconds. Each pass
 * turns the enemy around once it has passed the right or left point, sets its sideways velocity to
 * plus or minus moveSpeed while keeping the vertical velocity, and faces the sprite along the
 * motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0649
public class EnemyBasic : MonoBehaviour
{
    public Transform leftPoint;
    public Transform rightPoint;
    public float moveSpeed;
    private Rigidbody2D myRigidBody;
    public bool movingRight;

    // Start is called before the first frame update
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody2D>();

        StartCoroutine(EnemyBasicCo());
    }

    private IEnumerator EnemyBasicCo()
    {
        // Because the bounds are checked only every 0.25 seconds, the enemy can overshoot a point
        // by up to moveSpeed × 0.25, for example 0.5 units at speed 2.
        if(movingRight)
        {
            if(transform.position.x > rightPoint.position.x)
            {
                movingRight = false;
            }
        }

        // This runs after the first check, so an enemy that has just turned left is checked
        // against leftPoint in the same pass.
        if(!movingRight)
        {
            if(transform.position.x < leftPoint.position.x)
            {
                movingRight = true;
            }
        }


        if(movingRight)
        {
            // The vertical velocity is carried over so gravity and knockback still act.
            myRigidBody.velocity = new Vector3(moveSpeed, myRigidBody.velocity.y, 0f);
        } else
        {
            myRigidBody.velocity = new Vector3(-moveSpeed, myRigidBody.velocity.y, 0f);
        }

        // At zero sideways velocity the current facing is kept.
        if(myRigidBody.velocity.x > 0f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        } else if(myRigidBody.velocity.x < 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        yield return new WaitForSeconds(.25f);
        StartCoroutine(EnemyBasicCo());
    }
}
