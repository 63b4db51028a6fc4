/*
 * Once the player touches it, it hides its sprite and spawns ten coin prefabs at the player's
 * position over about 0.6 seconds, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649
public class CoinBig : MonoBehaviour
{
    public GameObject coin;
    private PlayerController thePlayer;
    private SpriteRenderer theSpriteRenderer;

    private WaitForSeconds waitForSeconds;


    private void Awake()
    {
        // One cached WaitForSeconds is reused for all ten yields in CreateCoin.
        waitForSeconds = new WaitForSeconds(0.06f);
    }


    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A hidden sprite means the coins are already on their way.
        if(other.tag == "Player" && theSpriteRenderer.enabled)
        {
            theSpriteRenderer.enabled = false;
            StartCoroutine(CreateCoin());
        }
    }

    public IEnumerator CreateCoin()
    {
        for(int i = 0; i < 10; i++)
        {
            // The wait comes before each spawn, so the first coin appears 0.06 seconds after the
            // touch and the tenth about 0.6 seconds after.
            yield return waitForSeconds;
            
            // If the player is gone, that coin is skipped, but the loop still runs to the end and
            // destroys this object.
            if(thePlayer != null)
            {
                Instantiate(coin, thePlayer.transform.position, transform.rotation);
            }
        }
        Destroy(gameObject);
    }
}
