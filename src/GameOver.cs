using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-over screen. It marks the game as over and shows a tip and a main menu label in the active
/// language.
/// </summary>
public class GameOver : MonoBehaviour
{
    private GameManager gameManager;
    AudioSource buttonSelect;

    int activeLanguage;
    string[] scoreText;
    public Text scoreTextUI;

    string[] mainMenuText;
    public Text buttonText;


    bool playerCanClick;

    private void Awake() 
    {
        gameManager = FindObjectOfType<GameManager>(); //You can comment this line or the 2 others if you are running this level without loading initial scene, this is to make sure we delete objectrackingcontroller and not finish in scene with no language manager
        
        // Saving gameOver here makes the next ContinueGame refill lives and coins.
        gameManager.gameOver = true;
        gameManager.SaveProgress();

        activeLanguage = gameManager.currentGameLanguage;

        // Both arrays are indexed by currentGameLanguage, so every language index from 0 to 5
        // needs an entry.
        scoreText = new string[6];
        scoreText[0] = "Short of lives?\nHoard them in the early levels.";
        scoreText[1] = "A court de vies?\nFais le plein dans les premiers niveaux.";
        scoreText[2] = "Nicht genug Leben?\nSammle mehr davon in den ersten Levels.";
        scoreText[3] = "Net genuch Liewen?\nSammel der méi an deenen éischten Levelen.";
        scoreText[4] = "Te estás quedando corto de vidas?\nAcumúlalas en los niveles iniciales.";
        scoreText[5] = "Está sem vidas?\nAcumule-as nas primeiras fases.";

        mainMenuText = new string[6];
        mainMenuText[0] = "Main Menu";
        mainMenuText[1] = "Menu principal";
        mainMenuText[2] = "Hauptmenü";
        mainMenuText[3] = "Haaptmenü";
        mainMenuText[4] = "Menú principal";
        mainMenuText[5] = "Menu principal";

    }

    void Start()
    { 
        Time.timeScale = gameManager.gameSpeed; //restart scale only needed when player jumps from boss area to gameover (player hits a falling rock for example)
        scoreTextUI.text = scoreText[activeLanguage];
        buttonText.text = mainMenuText[activeLanguage];
        buttonSelect = GetComponent<AudioSource>();

        StartCoroutine(PlayerCanClick());
        gameManager.FadeIn();
    }

    private IEnumerator PlayerCanClick() 
    {
        yield return new WaitForSeconds(1);
        playerCanClick = true; //To allow playable intro and not being able to skip timeless sigi level
    }

    public void BackToMainMenu()
    {
        // The tracking controller is destroyed on every press, even while clicks are still
        // blocked.
        if(FindObjectOfType<ObjectsTrackingController>() != null)
        {
            Destroy(FindObjectOfType<ObjectsTrackingController>().gameObject);
        }

        if (playerCanClick)
        {
            // Cleared first so that repeated presses during the fade start only one load.
            playerCanClick = false;
            buttonSelect.Play();
            gameManager.nextSceneName = "MainMenu";
            gameManager.LoadSceneByName(gameManager.nextSceneName);
        }
    }
}
