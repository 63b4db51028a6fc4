/*
 * Shows the end screen after a won game. Awake marks the run as over, saves progress and restores
 * timeScale to gameSpeed. Start fills localized texts picked by GameManager's language index and
 * shows the total play time. It then computes the percentage, fades in and, after a delay, asks
 * for a time leaderboard update. Clicks are ignored until the lockout coroutine ends. The button
 * then loads MainMenu through the manager's fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameWon : MonoBehaviour
{
    private GameManager gameManager;
    AudioSource buttonSelect;
    CalculateGamePercentage theGameStats;

    /// <summary>
    /// Indexes all three six-entry text arrays, so it must be 0 to 5.
    /// </summary>
    int activeLanguage;
    string[] scoreText;
    public Text scoreTextUI;

    string[] mainMenuText;
    public Text buttonText;

    bool playerCanClick;

    string[] timeTitleText;
    public Text timeTitle;

    string timeLabel;

    public GameObject leaderboardButton;
    public GameObject twitterButton;

    private void Awake() 
    {
        gameManager = FindObjectOfType<GameManager>(); //You can comment this line or the 2 others if you are running this level without loading initial scene, this is to make sure we delete objectrackingcontroller and not finish in scene with no language manager
        
        activeLanguage = gameManager.currentGameLanguage;

        Time.timeScale = gameManager.gameSpeed; // To have boss intro in certain speed but when entering gameover set level speed back to normal

        gameManager.gameOver = true;
        gameManager.SaveProgress();

        scoreText = new string[6];
        scoreText[0] = "Well done, your final score is";
        scoreText[1] = "Bravo, ton score final est de";
        scoreText[2] = "Super gemacht, dein Score ist";
        scoreText[3] = "Super gemeet, däi Score ass";
        scoreText[4] = "Bien hecho, su puntaje final es";
        scoreText[5] = "Bom trabalho, sua pontuação final é";

        mainMenuText = new string[6];
        mainMenuText[0] = "Main Menu";
        mainMenuText[1] = "Menu principal";
        mainMenuText[2] = "Hauptmenü";
        mainMenuText[3] = "Haaptmenü";
        mainMenuText[4] = "Menú principal";
        mainMenuText[5] = "Menu principal";

        timeTitleText = new string[6];
        timeTitleText[0] = "Game time   ";
        timeTitleText[1] = "Temps joué   ";
        timeTitleText[2] = "Spielzeit   ";
        timeTitleText[3] = "Spillzäit   ";
        timeTitleText[4] = "Tiempo de juego   ";
        timeTitleText[5] = "Tempo de jogo   ";
    }

    void Start()
    {
        // The cast drops fractions and TimeSpan prints hh:mm:ss, e.g. 3725.9 s becomes 01:02:05.
        timeLabel = System.TimeSpan.FromSeconds((int)gameManager.totalGameTime).ToString();
        scoreTextUI.text = scoreText[activeLanguage];
        buttonText.text = mainMenuText[activeLanguage];
        timeTitle.text = timeTitleText[activeLanguage] +  timeLabel;
        buttonSelect = GetComponent<AudioSource>();

        theGameStats = GetComponent<CalculateGamePercentage>();
        theGameStats.CalculatePercentage();

        StartCoroutine(PlayerCanClick());
        gameManager.FadeIn();

        StartCoroutine(UpdateLeaderBoardsCo());
    }

    private IEnumerator UpdateLeaderBoardsCo()
    {
        yield return null;
        yield return null;
        yield return null;
        // Realtime wait, so it is unaffected by timeScale.
        yield return new WaitForSecondsRealtime(1.5f);
        GameManager.instance.UpdateTimeLeaderboard();
        yield return null;
    }

    private IEnumerator PlayerCanClick()
    {
        // Scaled by timeScale; with a gameSpeed of 1.1 this lasts about 0.91 real seconds.
        yield return new WaitForSeconds(1);
        playerCanClick = true; //To allow playable intro and not being able to skip timeless sigi level
    }

    public void BackToMainMenu()
    {
        // Runs on every click, even while clicks are still locked out.
        if (FindObjectOfType<ObjectsTrackingController>() != null)
        {
            Destroy(FindObjectOfType<ObjectsTrackingController>().gameObject);
        }

        if (playerCanClick)
        {
            // Cleared first so repeated clicks can't start a second load.
            playerCanClick = false;
            buttonSelect.Play();
            gameManager.nextSceneName = "MainMenu";
            gameManager.LoadSceneByName(gameManager.nextSceneName);
        }
    }
}
