using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves a marker along theLevels on the map, only onto unlocked levels, and loads the chosen
/// level's scene.
/// </summary>
public class LevelSelectController : MonoBehaviour
{
    // referene for realtime input
    // systems used: Rewired
    public Rewired.Player player;
    public int playerId;

    private GameManager gameManager;
    public Transform[] theLevels;
    private int lastPlayedLevel;
    private int currentLevelPosition;

    private Transform startPosition, target, nextTarget, previousTarget;

    private bool moveAtStart, canMove, moveToTarget, moveToNextTarget;

    public float smoothing;
    public float distanceToTarget;

    // For the Level Select Tunnel on top of the Screen
    public GameObject tunnel;

    // Pause Panel GameObject Ref
    public GameObject pausePanel;

    // Text for Level Choice Panel
    public Text levelsText;
	public string textToDisplay;

    // for the Current Coins and Lives UI Texts
    public Text coinText;
	public Text livesText;

    // for Loading the Menus and starting the Levels
    public bool playerCanClick;

    private void Awake()
    {
        player = Rewired.ReInput.players.GetPlayer(playerId);
        gameManager = FindObjectOfType<GameManager>();
        gameManager.ResetLevelData();
    }

    private void Start()
    {
        // get the last played Level from GameManager
        if (gameManager.lastPlayedLevel < 20)
        {
            lastPlayedLevel = gameManager.lastPlayedLevel;
        }
        else
        {
            lastPlayedLevel = 19;
        }
        currentLevelPosition = lastPlayedLevel;
        transform.position = theLevels[lastPlayedLevel].position;
        // Stays the marker's own level when SetTargets finds no level after it.
        nextTarget = theLevels[lastPlayedLevel];

        startPosition = transform;

        SetTargets();

        // start moving after a moment to the last played Level - if its level0 wait a second, else just go
        if (nextTarget != startPosition)
        {
            StartCoroutine(StartMovingCo());
        }
        else
        {
            canMove = true;
        }

        coinText.text = "" + gameManager.currentCoins;
        livesText.text = "x" + gameManager.currentLives;

        gameManager.FadeIn();

        StartCoroutine(TurnOnTouchControlsCo());
    }

    // Update is called once per frame
    void Update()
    {

        // enable input -> move to last played Level accrodingly
        if (moveAtStart == true)
        {
            target = nextTarget;
            moveToTarget = true;
            // The same unlock test as SetTargets, so currentLevelPosition follows the target the
            // marker is moving to.
            if (currentLevelPosition < gameManager.unlockedLevels.Length - 1 && gameManager.unlockedLevels[currentLevelPosition + 1] == true)
            {
                currentLevelPosition++;
            }
            SetTargets();
            moveAtStart = false;
            canMove = true;
        }

        // move --> 4 scenarios
        if (playerCanClick && canMove && !pausePanel.activeSelf)
        {
            if (player.GetButtonDown("Left"))
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);

                target = previousTarget;
                moveToTarget = true;
                // At level 0 previousTarget is level 0 itself, so the marker stays put.
                if (currentLevelPosition != 0)
                {
                    currentLevelPosition--;
                }
                SetTargets();
            }

            if (player.GetButtonDown("Right") && currentLevelPosition < gameManager.unlockedLevels.Length - 1)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);

                target = nextTarget;
                moveToTarget = true;
                // A locked next level leaves the position unchanged, and nextTarget then points to
                // the current level.
                if (gameManager.unlockedLevels[currentLevelPosition + 1] == true && currentLevelPosition < theLevels.Length - 1)
                {
                    currentLevelPosition++;
                }
                SetTargets();
            }

            // check if player is at Target
            if (target != null)
            {
                distanceToTarget = Vector2.Distance(transform.position, target.position);
            }

            // start Level
            // check if is at target AND has pressed Fire Button
            if (playerCanClick && distanceToTarget < 0.1f && !pausePanel.activeSelf)
            {
                if (player.GetButtonDown("Fire") || player.GetButtonDown("Jump"))
                {
                    // TurnOffTouchControls here
                    TouchControlsActive.instance.TurnOffTouchControls();

                    playerCanClick = false;

                    GetComponent<AudioSource>().Play();
                    // Scene index is the level position plus 3, so level 0 loads scene 3.
                    gameManager.LoadSceneByIndex(currentLevelPosition + 3);
                }
            }
        }

        if (moveToTarget == true)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, smoothing * Time.deltaTime);
        }

        // At exactly position 14 the tunnel keeps its previous state.
        if (currentLevelPosition > 14)
        {
            tunnel.SetActive(true);
        }
        else if (currentLevelPosition < 14)
        {
            tunnel.SetActive(false);
        }
    }

    private void SetTargets()
    {
        if (currentLevelPosition != 0)
        {
            previousTarget = theLevels[currentLevelPosition - 1];
        }
        else
        {
            previousTarget = theLevels[currentLevelPosition];
        }

        // next target: if next target is = locked level set current target (=do not change it), else set next target
        if (currentLevelPosition < gameManager.unlockedLevels.Length - 1)
        {
            if (gameManager.unlockedLevels[currentLevelPosition + 1] == true)
            {
                // If theLevels is shorter than unlockedLevels, nextTarget keeps its old value at
                // the last map entry.
                if (currentLevelPosition < theLevels.Length - 1)
                {
                    nextTarget = theLevels[currentLevelPosition + 1];
                }
            }
            else
            {
                nextTarget = theLevels[currentLevelPosition];
            }
        }
    }

    IEnumerator StartMovingCo()
    {
        yield return new WaitForSeconds(1);
        moveAtStart = true;
        playerCanClick = true; // only activate PLayer input when started tom Level Select!
    }

    public void UpdateLevelsText()
	{
		levelsText.text = textToDisplay;
	}

    // Turn On the Touch Controls: delayed - otherwise bug with Pause Menu
    IEnumerator TurnOnTouchControlsCo()
    {
        // Uses real time so the delay also passes while the pause menu has stopped time.
        yield return new WaitForSecondsRealtime(0.8f);
        if (GameManager.instance.touchSceenControls == true)
            TouchControlsActive.instance.TurnOnTouchControls();
    }
}
