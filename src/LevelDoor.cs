/*
 * Acts as a door on the level-select map. At start it reads its level's unlock flag from
 * GameManager and picks the boss-open, open or closed sprite. Each frame, while the named player
 * object is within 0.3 units, it sends its title in the current language to the level selector,
 * wrapped in asterisks once that level's bonus is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDoor : MonoBehaviour
{
    private GameManager gameManager;
    private LevelSelectController theLevelSelector;

    public int myLevelNumber;

    public bool unlocked;

    public bool isBossDoor;

    public Sprite doorBottomOpen, bossDoorBottomOpen, doorBottomClosed;

    public SpriteRenderer doorBottom;

    public string[] levelTitles;

    private GameObject thePlayer;

    private float distanceToPlayer;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        theLevelSelector = FindObjectOfType<LevelSelectController>();
        thePlayer = GameObject.Find("SigiLevelSelect");

        if (gameManager.unlockedLevels[myLevelNumber])
        {
            unlocked = true;
        }
        else
        {
            unlocked = false;
        }

        if(unlocked && isBossDoor)
        {
            doorBottom.sprite = bossDoorBottomOpen;
        } else if (unlocked)
        {
            doorBottom.sprite = doorBottomOpen;
        }
        else
        {
            doorBottom.sprite = doorBottomClosed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        distanceToPlayer = Vector2.Distance(transform.position, thePlayer.transform.position);

        // Level 0 never gets the asterisks, even when its flag is set. Beyond 0.3 units nothing is
        // written, so the selector's text is left as it was.
        if (distanceToPlayer < .3f && gameManager.sigiFoundInLevels[myLevelNumber] && myLevelNumber != 0)
        {
            theLevelSelector.textToDisplay = "* " + levelTitles[gameManager.currentGameLanguage] + " *";
            theLevelSelector.UpdateLevelsText();
        }
        else if(distanceToPlayer < .3f)
        {
            theLevelSelector.textToDisplay = levelTitles[gameManager.currentGameLanguage];
            theLevelSelector.UpdateLevelsText();
        }
    }
}
