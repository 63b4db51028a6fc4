/*
 * Flies a collected coin to the on-screen coin counter. Touching the player marks it as taken,
 * stops its spin animation and plays the coin sound. Each later frame moves it toward the object
 * named "CoinUI" until it is within one unit, when the level manager's coin count is raised and
 * the coin is removed.
 */
using UnityEngine;
#pragma warning disable 0649
public class Coin : MonoBehaviour
{
    private LevelManager theLevelManager;
    private Animator myAnimator;
    private GameObject CoinUI;
    private bool coinTaken;
    public float collectSpeed;
    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
        myAnimator = GetComponent<Animator>();
        CoinUI = GameObject.Find("CoinUI");

        // ready turns true only here, once the level manager and animator used by the trigger
        // handler have been looked up.
        ready = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(coinTaken)
        {
            // It moves at most collectSpeed times the frame time each frame, so the coin travels
            // at a steady speed rather than easing in.
            transform.position = Vector3.MoveTowards(transform.position, CoinUI.transform.position, collectSpeed * Time.deltaTime);

            // The one-unit radius is checked in 2D, so a difference in z between the coin and the
            // counter is ignored.
            if(Vector2.Distance(transform.position, CoinUI.transform.position) < 1f)
            {
                theLevelManager.AddCoins();
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(ready && other.tag == "Player")
        {
            coinTaken = true;
            myAnimator.SetBool("NoRotation", coinTaken);
            theLevelManager.coinSound.Play();
        }
    }

    private bool ready;
}
