/*
 * When the player passes this trigger while flying from a cannon, the flight target switches to a
 * second point.
 */
using UnityEngine;

public class CanonTarget : MonoBehaviour
{
    private PlayerController thePlayer;
    public Transform myTarget2;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player" && thePlayer.canonFiring)
            thePlayer.SetCanonTarget(myTarget2.position);
    }
}
