/*
 * Any player touching this trigger resets the cannon flight, with no check of canonFiring.
 */
using UnityEngine;

public class CanonTarget2 : MonoBehaviour
{
    private PlayerController thePlayer;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            thePlayer.ResetCanon();

    }
}
