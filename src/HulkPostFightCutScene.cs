/*
 * Ends the level after the boss fight. On start it moves the camera's right boundary to 75 and
 * plays the coin sound. When the player enters the trigger, they are stopped, turned right and
 * made invincible. A timed coroutine then shows three speech lines, writes progress and stats
 * through the game manager and loads the GameWon scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HulkPostFightCutScene : MonoBehaviour {
    private GameManager gameManager;
    private CameraController theCamera;
    private PlayerController thePlayer;
    private LevelManager theLevelManager;
    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] thirdTextToDisplay;
    private void Start() {
        gameManager = FindObjectOfType<GameManager>();
        theCamera = FindObjectOfType<CameraController>();
        theCamera.theBoundaries.RightBoundary = 75;
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theLevelManager.coinSound.Play();
    }

    private void Update() {
        // Moves the horizontal camera offset toward 0.6, closing deltaTime of the gap each frame.
        theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.6f, Time.deltaTime);
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            thePlayer.runRight = false;
            thePlayer.canMove = false;
            thePlayer.invincible = true;
            thePlayer.myRigidBody.velocity = Vector3.zero;
            thePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
            StartCoroutine(TurnOffCutscene());
        }
    }
    private IEnumerator TurnOffCutscene() {
        // The lines show 4, 8.5 and 13 s after the trigger, and saving starts at 18.5 s.
        yield return new WaitForSeconds(4f);
        theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(4.5f);
        theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(4.5f);
        theLevelManager.textToDisplay = thirdTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(5.5f);

        gameManager.SaveMelusina();
        gameManager.currentCoins = theLevelManager.coinCount;
        gameManager.currentLives = theLevelManager.currentLives;
        // The level slot is the build index minus 3, so scene 7 gives slot 4. That slot is marked
        // in sigiFoundInLevels before SaveProgress is called.
        gameManager.lastPlayedLevel = SceneManager.GetActiveScene().buildIndex - 3;
        gameManager.sigiFoundInLevels[gameManager.lastPlayedLevel] = true;
        gameManager.SaveProgress();
        gameManager.SaveTime();
        gameManager.AddCoinStats();
        gameManager.AddZombieStats();
        gameManager.nextSceneName = "GameWon";
        gameManager.LoadSceneByName(gameManager.nextSceneName);
    }
}
