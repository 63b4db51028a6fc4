/*
 * A world pickup for one of four letters, which Start hides if GameManager already records it.
 * When the player touches it, the letter is recorded and the matching HUD icon, Sigi0 to Sigi3, is
 * found. Update then flies the pickup to that icon. Within 0.1 units it swaps the icon's sprite,
 * tells LevelManager and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SigiCollectible : MonoBehaviour
{
	private GameManager gameManager;

    public int myIndex;

    private LevelManager theLevelManager;

    private GameObject sigiPlaceholder;

    private bool sigiTaken;

    public float collectSpeed;

    private AudioSource pickUpExtraSigi;

	// Start is called before the first frame update
	void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        theLevelManager = FindObjectOfType<LevelManager>();
        pickUpExtraSigi = GetComponent<AudioSource>();
        if (gameManager.sigi[myIndex])
        {
            gameObject.SetActive(false);         
        }
    }

    void Update()
    {
        if (sigiTaken)
        {
            transform.position = Vector3.MoveTowards(transform.position, sigiPlaceholder.transform.position, collectSpeed * Time.deltaTime);

            // Converting to Vector2 drops z, so only the x and y gap is measured.
            if (Vector2.Distance(transform.position, sigiPlaceholder.transform.position) < 0.1f)
            {
                sigiPlaceholder.GetComponent<Image>().sprite = sigiPlaceholder.GetComponent<SigiBonusUI>().bonusSprite;
                theLevelManager.UpdateSigiBonus(myIndex);
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameManager.SetCollectedSigiLetters(myIndex);
            // Any index other than 0, 1 or 2 falls through to Sigi3.
            if (myIndex == 0)
            {
                sigiPlaceholder = GameObject.Find("Sigi0");
            }
            else if (myIndex  == 1)
            {
                sigiPlaceholder = GameObject.Find("Sigi1");
            }
            else if (myIndex == 2)
            {
                sigiPlaceholder = GameObject.Find("Sigi2");
            }
            else
            {
                sigiPlaceholder = GameObject.Find("Sigi3");
            }
            sigiTaken = true;
            pickUpExtraSigi.Play();
        }
    }
}
