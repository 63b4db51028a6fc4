/*
 * A HUD icon for one of four collectible letters, chosen by myIndex. On Start it shows bonusSprite
 * if GameManager records that letter as collected. If all letters were found earlier, it hides
 * itself. ActivateSigiFound plays a scale-and-blink sequence, then the icon slides toward the
 * lives text and fades. Icon 3 grants livesToGive lives when it arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SigiBonusUI : MonoBehaviour
{
	private GameManager gameManager;

    public int myIndex;

    private Image myImage;

    public Sprite bonusSprite;

    private bool all4SigisFound;

    private GameObject livesText;

    public int livesToGive;

    private LevelManager theLevelManager;

    public float collectSpeed;

    private AudioSource bonusSigi;

    private bool fadeOut;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        // Later icons fly faster: index 3 adds 6 to the speed set in the inspector.
        collectSpeed += myIndex * 2;
        theLevelManager = FindObjectOfType<LevelManager>();
        livesText = GameObject.Find("LivesText");
        myImage = GetComponent<Image>();
        bonusSigi = GetComponent<AudioSource>();
        UpdateMySprite();
        if (gameManager.allSigisFound)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (all4SigisFound)
        {
            transform.position = Vector3.MoveTowards(transform.position, livesText.transform.position, collectSpeed * Time.deltaTime);

            // Exact equality works here because MoveTowards lands exactly on the target once it is
            // within one step.
            if (transform.position == livesText.transform.position)
            {
                // Only the last icon adds lives, so the reward is given once rather than four
                // times.
                if (myIndex == 3)
                {
                    theLevelManager.AddLives(livesToGive);
                }
                gameObject.SetActive(false);
            }
            if (fadeOut)
            {
                myImage.CrossFadeAlpha(0, 0.3f, false);
            }
        }
    }
    public void UpdateMySprite()
    {
        StartCoroutine(UpdateSigiSprite());
    }
    /// <summary>
    /// The sprite check runs at once; the wait after it delays nothing.
    /// </summary>
    IEnumerator UpdateSigiSprite()
    {
        if (gameManager.sigi[myIndex] == true)
        {
            myImage.sprite = bonusSprite;
        }
        yield return new WaitForSeconds(0.1f);
    }
    public void ActivateSigiFound()
    {
        StartCoroutine(MoveToLivesUI());
    }

    IEnumerator MoveToLivesUI()
    {
        transform.localScale = new Vector3(1.12f, 1.12f, 1.12f);
        yield return new WaitForSeconds(0.2f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        yield return new WaitForSeconds(0.1f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1f);
        yield return new WaitForSeconds(0.2f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        yield return new WaitForSeconds(0.1f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1f);
        yield return new WaitForSeconds(0.2f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        yield return new WaitForSeconds(0.1f);
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1f);
        // Staggers the launch by index: icon 0 leaves at once, icon 3 after 1.2 seconds.
        yield return new WaitForSeconds(myIndex / 2.5f);
        all4SigisFound = true;
        fadeOut = true;
        // Pitch and volume rise with the index, so the four sounds climb. Index 3 adds 1 to the
        // pitch and plays at full volume; index 0 plays at half volume.
        bonusSigi.pitch += 1 * (myIndex / 3f);
        bonusSigi.volume = 0.5f + 0.5f * (myIndex / 3f);
        bonusSigi.Play();
    }
}
