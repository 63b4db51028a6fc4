/*
 * Starts the boss fight when the player enters this trigger. The player is frozen and given a new
 * respawn point, a platform is hidden, and a timed coroutine shows three speech lines. It then
 * gives control back, swaps the music, shows the boss UI, marks the boss alive and starts its
 * first jump. Finally it limits the camera to x 25 through 62 and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HulkCutScene : MonoBehaviour {
    private CameraController theCamera;
    private PlayerController thePlayer;
    private LevelManager theLevelManager;
    private HulkController theBoss;
    public GameObject bossUI;
    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] thirdTextToDisplay;
    public Transform respawnPosition;
    public GameObject platform;
    private MusicController theMusicController;
    private bool moveCam;
    private void Start() {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theBoss = FindObjectOfType<HulkController>();
        theMusicController = FindObjectOfType<MusicController>();
    }

    private void Update() {
        // Moves the camera's vertical offset toward 0.24 by deltaTime/10 of the remaining gap each
        // frame, a slow drift.
        theCamera.theCamera.OffsetY = Mathf.Lerp(theCamera.theCamera.OffsetY, 0.24f, Time.deltaTime / 10f);
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.myRigidBody.velocity = Vector3.zero;
            thePlayer.respawnPosition = respawnPosition.position;
            platform.SetActive(false);
            StartCoroutine(TurnOffCutscene());
        }
    }
    /// <summary>
    /// The lines appear 2.5, 7 and 11.5 s after the trigger, and control returns at 15.7 s. The
    /// music calls run in the order stop, switch, raise volume, play.
    /// </summary>
    private IEnumerator TurnOffCutscene() {
        theLevelManager.coinSound.Play();
        theCamera.theCamera.HorizontalFollowSmoothness = .5f;
        theCamera.theCamera.VerticalFollowSmoothness = .2f;
        theCamera.theCamera.AddCameraTarget(theBoss.transform, .3f, .3f, 3f, Vector2.zero);
        yield return new WaitForSeconds(2.5f);
        theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(4.5f);
        theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(4.5f);
        theLevelManager.textToDisplay = thirdTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        yield return new WaitForSeconds(4.2f);
        thePlayer.canMove = true;
        thePlayer.invincible = false;
        theLevelManager.coinSound.Play();
        theMusicController.StopLevelMusic();
        theMusicController.SwitchMusics();
        theMusicController.SetVolumeHigh();
        theMusicController.PlayLevelMusic();
        bossUI.SetActive(true);
        // isAlive has to be true before BossJump, because the boss's jumps, stomps and Update all
        // check it, and Update enables its physics from it.
        theBoss.isAlive = true;
        theBoss.BossJump();
        theCamera.theBoundaries.LeftBoundary = 25f;
        theCamera.theBoundaries.RightBoundary = 62f;
        Destroy(gameObject);
    }
}
