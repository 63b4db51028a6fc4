/*
 * Plays the coach boss intro when the player enters this trigger. The player is frozen and
 * shielded, and their respawn point is set. Three speech lines in the active language follow at
 * timed gaps. After about 15.7 s the player is freed, the music switches and the boss UI appears.
 * The boss is set alive and reversing, the camera bounds widen, the boss becomes a camera target,
 * and this object destroys itself. Until then, Update eases the camera's horizontal offset toward
 * 0.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireCoachCutScene : MonoBehaviour
{

	private CameraController theCamera;
	private PlayerController thePlayer;
	private LevelManager theLevelManager;
	private FireCoachController theBoss;
	public GameObject bossUI;

	public string[] firstTextToDisplay;
	public string[] secondTextToDisplay;
	public string[] thirdTextToDisplay;

	public Transform respawnPosition;

	MusicController theMusicController;

		// Start is called before the first frame update
		void Start()
		{
			theCamera = FindObjectOfType<CameraController>();
			thePlayer = FindObjectOfType<PlayerController>();
			theLevelManager = FindObjectOfType<LevelManager>();
			theBoss = FindObjectOfType<FireCoachController>();
			theMusicController = FindObjectOfType<MusicController>();
		}

		// Update is called once per frame
		void Update()
		{
			// Each frame closes a deltaTime fraction of the remaining gap, so the offset
			// approaches 0.2 without a fixed end time.
			theCamera.theCamera.OffsetX = Mathf.Lerp(theCamera.theCamera.OffsetX, 0.2f, Time.deltaTime);
		}

	void OnTriggerEnter2D (Collider2D other)  {
		if(other.tag == "Player")  {
			thePlayer.invincible = true;
			thePlayer.canMove = false;
			thePlayer.myRigidBody.velocity = Vector3.zero;
			// A death during the fight respawns the player here instead of before the trigger.
			thePlayer.respawnPosition = respawnPosition.position;
			StartCoroutine(TurnOffCutscene());
		}
	}

	IEnumerator TurnOffCutscene()  {
		theLevelManager.coinSound.Play();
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
		// Control returns with the player already moving at activeMoveSpeed.
		thePlayer.myRigidBody.velocity = new Vector3 (thePlayer.activeMoveSpeed, thePlayer.myRigidBody.velocity.y, 0f);
		theMusicController.StopLevelMusic();
		theMusicController.SwitchMusics();
		theMusicController.SetVolumeHigh();
		theMusicController.PlayLevelMusic();

		bossUI.SetActive(true);
		theBoss.isAlive = true;
		// Setting reversing directly starts the coach moving right on the next physics step,
		// without a breakTime pause.
		theBoss.reversing = true;
		theCamera.theBoundaries.LeftBoundary = 8f;
		theCamera.theBoundaries.RightBoundary = 54f;
		theCamera.theCamera.AddCameraTarget(theBoss.transform, .3f, .3f, 2f, Vector2.zero);
		// Destroying this ends Update's offset easing and keeps the trigger from firing again.
		Destroy(gameObject);
	}
}
