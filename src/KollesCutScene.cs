/*
 * Stages the boss intro. Update eases the camera's horizontal offset toward 0.5. When the player
 * enters this trigger they are frozen and made invincible, and TurnOffCutscene retunes the camera,
 * shows three speech lines, switches to the boss music, shows the boss UI and sets the boss's
 * isAlive, which lets KollesController act. The object then destroys itself, which also ends the
 * camera easing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KollesCutScene : MonoBehaviour
{
    private CameraController theCamera;
    private PlayerController thePlayer;
    private LevelManager theLevelManager;
    private KollesController theBoss;

    public GameObject bossUI;

    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] thirdTextToDisplay;

    private MusicController theMusicController;

    // Start is called before the first frame update
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        theBoss = FindObjectOfType<KollesController>();
        theMusicController = FindObjectOfType<MusicController>();
    }

    // Update is called once per frame
    void Update()
    {
        theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.5f, Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.myRigidBody.velocity = Vector3.zero;
            StartCoroutine(TurnOffCutscene());
        }
    }

    IEnumerator TurnOffCutscene()
    {
        theLevelManager.coinSound.Play();
        theCamera.theCamera.HorizontalFollowSmoothness = .4f;
        theCamera.theCamera.VerticalFollowSmoothness = .5f;
        theCamera.theBoundaries.BottomBoundary = -9f;
        // The waits total 2.5 + 4.5 + 4.5 + 4.2 = 15.7 s before the player is freed. Each text
        // array is indexed by activeLanguage and needs an entry per language.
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

        //Play boss music

        theMusicController.StopLevelMusic();
        // The old track is stopped before the switch, and the volume is raised before playback
        // starts.
        theMusicController.SwitchMusics();
        theMusicController.SetVolumeHigh();
        theMusicController.PlayLevelMusic();

        // The boss UI and isAlive are set only after the player is freed, so the boss stays idle
        // through the speeches.
        bossUI.SetActive(true);

        //Activate the boss

        theBoss.isAlive = true;

        theLevelManager.coinSound.Play();

        Destroy(gameObject);
    }
}
