using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

#pragma warning disable 0649
public class CutScene : MonoBehaviour
{
    private PlayerController thePlayer;
    private LevelManager theLevelManager;
    private AudioSource fartSound;
    private MelusinaController melusina;
    public float cutsceneFollowAhead;
    public float cutsceneSmoothing;
    public float cutsceneDuration;
    public string[] firstTextToDisplay;
    public string[] secondTextToDisplay;
    public string[] thirdTextToDisplay;
    public GameObject platform;
    private MusicController theMusicController;
    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theLevelManager = FindObjectOfType<LevelManager>();
        melusina = FindObjectOfType<MelusinaController>();
        fartSound = GetComponent<AudioSource>();
        
        // The platform stays hidden until the end of TurnOffCutscene.
        platform.SetActive(false);

        theMusicController = FindObjectOfType<MusicController>();

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Both flags are undone only at the end of TurnOffCutscene, about 15 seconds later.
            thePlayer.invincible = true;
            thePlayer.canMove = false;
            thePlayer.myRigidBody.velocity = Vector3.zero;

            StartCoroutine(TurnOffCutscene());
        }
    }

    private IEnumerator TurnOffCutscene()
    {
        theLevelManager.coinSound.Play();
        // Timeline from entry: the first line at 2.5 s, the second at 7 s, the fart at 11.5 s, the
        // dive at 11.6 s, Melusina's sound at 12.6 s, and the third line and release at 15.1 s.
        yield return new WaitForSeconds(2.5f);
        theLevelManager.textToDisplay = firstTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();

        yield return new WaitForSeconds(4.5f);
        theLevelManager.textToDisplay = secondTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();

        yield return new WaitForSeconds(4.5f);
        theMusicController.StopLevelMusic();
        theMusicController.SwitchMusics();
        thePlayer.Fart();
        fartSound.Play();
        thePlayer.VibrateController(1, .6f, .3f);
        ProCamera2DShake.Instance.Shake("SigiSmallExplosion");
        thePlayer.VibrateController(0, .6f, .2f);
        GameManager.instance.FartAtMelusina();
        yield return new WaitForSeconds(.1f);
        melusina.isDiving = true;
        yield return new WaitForSeconds(1f);
        melusina.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(2.5f);
        theLevelManager.textToDisplay = thirdTextToDisplay[theLevelManager.activeLanguage];
        theLevelManager.UpdateSpeechText();
        thePlayer.canMove = true;
        thePlayer.invincible = false;
        theMusicController.SetVolumeHigh();
        theMusicController.PlayLevelMusic();
        platform.SetActive(true);
        // Destroying this object ends the coroutine and keeps the trigger from firing again.
        Destroy(gameObject);
    }

}
