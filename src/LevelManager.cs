/*
 * Runs one level's player state: health hearts, coins, lives, deaths with respawn or game over,
 * bonus-level entry and exit, and the timed speech box. Awake and Start copy state from the
 * persistent GameManager into local counters and UI, and AddLives writes the life count back.
 * HurtPlayer lowers health; on death it takes a life and calls Respawn. Respawn either starts the
 * GameOver coroutine or RespawnTimer, which brings the player back in timed steps. Awake must run
 * before Start, because SetRespawnTexts in Start reads the activeLanguage that Awake copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Found in Awake and used by nearly every method; without a GameManager in the scene, Awake
    /// throws on its first use.
    /// </summary>
    private GameManager gameManager;
    private CameraController theCamera;
    private Camera touchCam;

    /// <summary>
    /// RespawnTimer waits this many seconds with WaitForSeconds, so the wait is in scaled game
    /// time.
    /// </summary>
    public float waitToRespawn; // Timer to Respawn

    private PlayerController thePlayer;

    private MusicController theMusicController;

    // Coins
    public int coinCount;
    public Text coinText;
    public AudioSource coinSound;

    public ScaleEffect scaleCoinsText;

    // Health
    public Image heart1;
    public Image heart2;
    public Image heart3;

    /// <summary>
    /// UpdateHeartMeter puts these two sprites on heart1 to heart3 to match currentHealth.
    /// </summary>
    public Sprite heartFull;
    public Sprite heartEmpty;

    public int maxHealth;
    /// <summary>
    /// Start loads this from GameManager; HurtPlayer can take it below zero, and Update treats any
    /// value at or below zero as a death.
    /// </summary>
    public int currentHealth;

    public AudioSource hurtPlayerSound;
    public AudioSource healthUpSound;

    public int minLevelWeapon; // Minimum lvl. to upgrade Weapon
    public int maxLevelWeapon; // Maximum lvl. to upgrade Weapon

    public int addBonusLife;

    public AudioSource collected4Sigis;
    public AudioSource bonusEnter;

    // For Respawning Objects
    private ResetOnRespawn[] objectsToReset;

    // Game Over
    public bool gameOver;

    // Lives
    public Text livesText;
    public int startingLives; // Initial Amount of Lives
    /// <summary>
    /// Start loads this from GameManager; AddLives writes it back after adding lives.
    /// </summary>
    public int currentLives;
    public AudioSource livesSound;
    public GameObject livesTextPosition;
    public ScaleEffect scaleLivesText;

    public AudioSource killPlaneDeathSound;

    public GameObject thunderPanel;

    public AudioSource gameOverJingle;

    public Transform bonusLevelExitPoint;
    public GameObject bonusLevelEnter;
    private GameObject caveEnterLeft;
    private GameObject caveEnterRight;
    private Transform bonusLevelExitPointDef;

    // Count up to four Stars, and get a Power-Up
    private GameObject[] sigiBonus = new GameObject[4];

    // For Texts
    public int activeLanguage;

    public Text speechText;
    public string textToDisplay;
    private string[] pouletText;

    /// <summary>
    /// Set to 4.2 seconds in Start; UpdateSpeechText copies it into textTimer each time a line is
    /// shown.
    /// </summary>
    private float timeToShowText;
    /// <summary>
    /// Counts down in Update; the frame after it drops below zero, the speech text is cleared and
    /// the timer is reset to 0.
    /// </summary>
    public float textTimer;

    /// <summary>
    /// Holds 120 slots, 20 per language: language n uses indexes n*20 to n*20+19, so language 2
    /// uses 40 to 59.
    /// </summary>
    private string[] respawnTexts;
    private int randomText;

    // DayTime
    public int dayTime;
    private float initialBloom;
   
    // Effect when a Player dies
    private Transform deathTransform;
    /// <summary>
    /// SpawnDeadSigi instantiates this prefab where the player died.
    /// </summary>
    [SerializeField]
    private GameObject deadSigiPrefab;

    // // // // // // // // // // // // // // // // // // // // // // // // // // // // // // // // 

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        theCamera = FindObjectOfType<CameraController>();
        thePlayer = FindObjectOfType<PlayerController>();

        // change the Player Position when coming out of a Bonus Level and destroy the BonusEntrance GameObject
        // otherwise check if the Level has a Cave with a BonusEntrance, if so, set GameObject near that
        if (gameManager.fromBonusLevel == true)
        {
            // On return from a bonus level, the player goes to the stored exit position and the
            // camera moves to the same x and y but keeps its own z.
            thePlayer.transform.position = gameManager.bonusLevelExitPosition;
            theCamera.transform.position = new Vector3(gameManager.bonusLevelExitPosition.x, gameManager.bonusLevelExitPosition.y, 
                theCamera.transform.position.z);
            FindObjectOfType<ObjectsTrackingController>().KillObjects();
            // The bonus entrance is destroyed, so on return the level has no entrance to use
            // again.
            Destroy(bonusLevelEnter);
        }
        else
        {
            // The left cave is checked first, so if both cave objects exist only the left one
            // places the entrance.
            if (GameObject.Find("CaveBonusEntranceLeft") != null)
            {
                caveEnterLeft = GameObject.Find("CaveBonusEntranceLeft");
                // The entrance goes one unit right of the left cave, with z forced to 0: a cave at
                // (10, 3) puts it at (11, 3, 0).
                bonusLevelEnter.transform.position = new Vector3(caveEnterLeft.transform.position.x + 1, caveEnterLeft.transform.position.y, 0);
            }
            else if (GameObject.Find("CaveBonusEntranceRight") != null)
            {
                caveEnterRight = GameObject.Find("CaveBonusEntranceRight");
                // The entrance goes one unit left of the right cave: a cave at (10, 3) puts it at
                // (9, 3, 0).
                bonusLevelEnter.transform.position = new Vector3(caveEnterRight.transform.position.x - 1, caveEnterRight.transform.position.y, 0);
            }

            // These two scenes force dayTime to 2, but only on a normal load and not on return
            // from a bonus level.
            if (SceneManager.GetActiveScene().name == "Level0" || SceneManager.GetActiveScene().name == "Level20")
            {
                gameManager.dayTime = 2;
            }
        }

        // Copying the language here, in Awake, lets Start fill the respawn texts for the right
        // language.
        activeLanguage = gameManager.currentGameLanguage;
        dayTime = gameManager.dayTime;
    }

    /// <summary>
    /// Start first sets Time.timeScale from gameSpeed. Time.timeScale is global and stays set
    /// across scene loads, and GameOver leaves it near 0.3.
    /// </summary>
    private void Start()
    {
        // turn the Time on
        Time.timeScale = gameManager.gameSpeed;

        timeToShowText = 4.2f;

        currentHealth = gameManager.currentHealth;
        UpdateHeartMeter();

        coinCount = gameManager.currentCoins;
        coinText.text = "" + coinCount;

        currentLives = gameManager.currentLives;
        livesText.text = "x" + currentLives;

        // 120 slots means 6 languages times 20 lines; SetRespawnTexts fills only the block for the
        // active language.
        respawnTexts = new string[120];
        SetRespawnTexts();
        // SetPouletText writes into this array, so calling it before Start has run would throw.
        pouletText = new string[6];

        theMusicController = FindObjectOfType<MusicController>();

        // outside of a Bonus Level remember the default exit point for the Bonus Level
        if (SceneManager.GetActiveScene().name.EndsWith("Bonus") != true)
        {
            // In every scene whose name does not end with "Bonus", the default exit point is saved
            // to GameManager; this needs an object named BonusLevelExitPointDef in that scene.
            gameManager.bonusLevelExitPosition = GameObject.Find("BonusLevelExitPointDef").transform.position;
        }

        // get Reference to all Sigis on Level to Update the SigiBonus Array
        sigiBonus[0] = GameObject.Find("Sigi0");
        // GameObject.Find returns null when no object has that name, and UpdateSigiBonus would
        // then throw for that index.
        sigiBonus[1] = GameObject.Find("Sigi1");
        sigiBonus[2] = GameObject.Find("Sigi2");
        sigiBonus[3] = GameObject.Find("Sigi3");

        gameManager.FadeIn();
        // Cleared only after Awake has used it, so the next scene load places the player normally.
        gameManager.fromBonusLevel = false;
        StartCoroutine(CheckvolumeCo());
    }

    private void Update()
    {
        // If player is out of health, start the Respawn
        if (currentHealth <= 0 && gameOver == false)
        {
            // Respawn runs once per death even though Update checks every frame: the lives branch
            // restores health at once and the game-over branch sets gameOver.
            Respawn();
        }

        // A timer of exactly 0 does nothing, so the text stays until UpdateSpeechText starts a new
        // countdown. At 4.2 s and 0.02 s per frame, the text stays about 210 frames.
        if (textTimer > 0)
        {
            textTimer -= Time.deltaTime;
        }
        else if (textTimer < 0)
        {
            textTimer = 0;
            speechText.text = string.Empty;
        }

        // After game over, volume and pitch drop by 10 per second of scaled time; GameOver lowers
        // them too, so the two drops stack.
        if (gameOver)
        {
            // turn the Sound down at death
            killPlaneDeathSound.volume -= Time.deltaTime * 10;
            killPlaneDeathSound.pitch -= Time.deltaTime * 10;
        }
    }

    /// <summary>
    /// Hides the player, plays the jingle and stops the music. Then, every 0.05 scaled seconds, it
    /// lowers timeScale by 0.1 until it is 0.3 or less, and loads the "GameOver" scene. From a
    /// speed of 1 this takes about seven steps. Each wait lasts longer in real time as timeScale
    /// falls.
    /// </summary>
    private IEnumerator GameOver()
    {
        thePlayer.gameObject.SetActive(false);
        gameOverJingle.Play();
        theMusicController.StopLevelMusic();

        // slow down Time to 0
        while (Time.timeScale > 0.3f)
        {
            yield return new WaitForSeconds(0.05f);
            killPlaneDeathSound.volume -= Time.deltaTime * 6;
            killPlaneDeathSound.pitch -= Time.deltaTime * 6;
            Time.timeScale -= 0.1f;
            Debug.Log(Time.timeScale);
        }

        gameManager.nextSceneName = "GameOver";
        gameManager.LoadSceneByName(gameManager.nextSceneName);
    }

    public void Respawn()
    {
        // Health has already reached zero; with no lives left the level ends instead of
        // respawning.
        if (currentLives <= 0)
        {
            gameOver = true;
            // StopAllCoroutines halts every coroutine on this component, including a RespawnTimer
            // or CheckvolumeCo still running, before GameOver starts.
            StopAllCoroutines();
            StartCoroutine(GameOver());
        }
        else
        {
            thePlayer.canMove = false;
            thePlayer.gameObject.SetActive(false);
            thePlayer.onPlatform = false;
            // The player is unparented so that a platform it stood on no longer moves the disabled
            // player.
            thePlayer.transform.parent = null;
            
            // Health is restored here, before the respawn delay, so that Update does not call
            // Respawn again on the next frame.
            currentHealth = maxHealth;

            StartCoroutine(RespawnTimer());
        }
    }

    /// <summary>
    /// Brings the player back in timed steps: pause the music and wait waitToRespawn, reset objects
    /// and move the player to respawnPosition, flash for 0.5 s, run the thunder effect for 0.5 s,
    /// give back control, and clear invincibility 1 s later.
    /// </summary>
    public IEnumerator RespawnTimer()
    {
        // In scenes other than Level15 and Level5, the player's scale is reset to (1, 1, 1); in
        // those two scenes it keeps its scale.
        if (SceneManager.GetActiveScene().name != "Level15")
        {
            if (SceneManager.GetActiveScene().name != "Level5")
            {
                thePlayer.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // Stop the Music of the Level playing
        theMusicController.PauseLevelMusic();

        // Music stays paused during this wait and resumes after the thunder effect.
        yield return new WaitForSeconds(waitToRespawn);

        // Set LevelManager back to Max Health
        UpdateHeartMeter();
        
        // reset the Objects that we set to be reset
        objectsToReset = FindObjectsOfType<ResetOnRespawn>();
        // FindObjectsOfType returns only active objects, so an inactive ResetOnRespawn object is
        // not reset.
        for (int i = 0; i < objectsToReset.Length; i++)
        {
            objectsToReset[i].ResetGameObject();
        }

        // The player is moved while still inactive, then enabled at the respawn position.
        thePlayer.transform.position = thePlayer.respawnPosition;

        thePlayer.gameObject.SetActive(true);
        // Velocity is zeroed so the player does not keep the speed it had before dying.
        thePlayer.myRigidBody.velocity = Vector3.zero;
        thePlayer.flashActive = true;
        yield return new WaitForSeconds(0.5f);
        thePlayer.flashActive = false;
        // The colour is set back to opaque white after the flash.
        thePlayer.playerSprite.color = new Color(1f, 1f, 1f, 1f);
        thunderPanel.SetActive(true);
        thePlayer.myAnimator.SetTrigger("Thunder");
        thePlayer.thunder.SetActive(true);

        // turn the Music back on
        theCamera.RespawnShake();
        yield return new WaitForSeconds(0.5f);
        thePlayer.thunder.SetActive(false);
        thunderPanel.SetActive(false);
        theMusicController.UnPauseLevelMusic();
        // The player can move again here, but stays invincible for one more second, because
        // HurtPlayer set invincible before Respawn.
        thePlayer.isRespawning = false;
        thePlayer.canMove = true;

        yield return new WaitForSeconds(1f);
        thePlayer.invincible = false;

        // The integer Random.Range excludes its upper bound, so this gives 0 to 4; values below 2
        // mean a line is shown after 2 of 5 respawns.
        int randomNumber = Random.Range(0, 5);
        if (randomNumber < 2)
        {
            // Each language picks from its own block of 20 in respawnTexts; language 3 draws 60 to
            // 79.
            if (activeLanguage == 0)
            {
                randomText = Random.Range(0, 20);
            }
            else if (activeLanguage == 1)
            {
                randomText = Random.Range(20, 40);
            }
            else if (activeLanguage == 2)
            {
                randomText = Random.Range(40, 60);
            }
            else if (activeLanguage == 3)
            {
                randomText = Random.Range(60, 80);
            }
            else if (activeLanguage == 4)
            {
                randomText = Random.Range(80, 100);
            }
            else if (activeLanguage == 5)
            {
                randomText = Random.Range(100, 120);
            }
            textToDisplay = respawnTexts[randomText];
            UpdateSpeechText();
        }
    }

    /// <summary>
    /// Every call adds one to totalCoins in GameManager, while the shown count wraps at 100.
    /// </summary>
    public void AddCoins()
    {
        coinCount++;

        scaleCoinsText.ScaleUIText();

        // At 100 coins, 99 plus one, AddLives(1) runs, the count returns to 0 and GameManager
        // records the hundred.
        if (coinCount == 100)
        {
            AddLives(1);
            coinCount = 0;
            gameManager.AddCoinStats();
        }

        coinText.text = "" + coinCount;
        gameManager.totalCoins++;
    }

    /// <summary>
    /// Below max health, any amount is added and only the upper cap is applied: max 3, health 2,
    /// adding 5 gives 3. At full health only negative amounts apply, floored at 0.
    /// </summary>
    public void AddHealth(int healthToAdd)
    {
        if (currentHealth < maxHealth)
        {
            currentHealth += healthToAdd;
            if (currentHealth > maxHealth)
            {
                currentHealth = maxHealth;
            }
            UpdateHeartMeter();
        }
        else if (healthToAdd < 0)
        {
            // Here health is at or above max, so only a loss is applied; 3 minus 5 gives 0.
            currentHealth += healthToAdd;
            if (currentHealth < 0)
            {
                currentHealth = 0;
            }
            UpdateHeartMeter();
        }
    }

    public void HealthUpSound()
    {
        // Pitch is drawn from 1.24 to 1.8 on each call.
        healthUpSound.pitch = Random.Range(1.24f, 1.8f);
        healthUpSound.Play();
    }

    /// <summary>
    /// Adds lives only while the count is below 999. Each call also refills health to max and plays
    /// both the lives and coin sounds.
    /// </summary>
    public void AddLives(int livesToAdd)
    {
        if (currentLives < 999)
        {
            currentLives += livesToAdd;
            gameManager.currentLives = currentLives;
            livesSound.Play();
            // The lives UI shows an "x" prefix, so 4 lives shows "x4".
            livesText.text = "x" + currentLives;

            // animate the Lives Text
            scaleLivesText.ScaleUIText();

            // give the Player full health
            currentHealth = maxHealth;
            UpdateHeartMeter();

            // Coins Sound
            coinSound.Play();
        }
    }

    /// <summary>
    /// Hits are ignored while the player is invincible or after game over.
    /// </summary>
    public void HurtPlayer(int damageToTake)
    {
        if (thePlayer.invincible == false && gameOver == false)
        {
            currentHealth -= damageToTake;
            UpdateHeartMeter();

            // A hit the player survives causes a knockback and the hurt sound; a hit to zero or
            // below is a death.
            if (currentHealth > 0)
            {
                thePlayer.KnockBack();
                hurtPlayerSound.Play();
            }
            else
            {
                // save position for DeathSigi Particle System
                deathTransform = thePlayer.transform;

                // Death takes one life here; Respawn then sees zero lives as game over.
                currentLives -= 1;

                // The clamp keeps the count from 0 to 999, so a death at 0 lives shows "x0" and
                // not a negative number.
                currentLives = Mathf.Clamp(currentLives, 0, 999);

                livesText.text = "x" + currentLives;

                // A hit of exactly 10 damage skips the dead sigi effect.
                if (damageToTake != 10)
                {
                    SpawnDeadSigi();
                }

                // Invincibility is set before Respawn, so further hits are ignored until
                // RespawnTimer clears it.
                thePlayer.invincible = true;
                // This stops every coroutine running on the player component, not on this one.
                thePlayer.StopAllCoroutines();
                Respawn();
            }
        }
    }

    private void SpawnDeadSigi()
    {
        // deathTransform refers to the player's own transform, read here during the same
        // HurtPlayer call, so it still holds the position at death.
        GameObject theDeadSigi = Instantiate(deadSigiPrefab, deathTransform.position, Quaternion.identity);
        // The effect copies the player's local scale, so any flip or size of the player carries
        // over.
        theDeadSigi.transform.localScale = deathTransform.localScale;
    }

    /// <summary>
    /// myLetterIndex must be 0 to 3 to index sigiBonus.
    /// </summary>
    public void UpdateSigiBonus(int myLetterIndex)
    {
        // find the correct indux and update the Letter Bubble
        sigiBonus[myLetterIndex].GetComponent<SigiBonusUI>().UpdateMySprite();

        // Once GameManager reports all sigis found, the sound plays and all four bubbles switch to
        // their found state.
        if (gameManager.allSigisFound)
        {
            collected4Sigis.Play();

            // enable all Letter Bubbles
            for (int i = 0; i < sigiBonus.Length; i++)
            {
                sigiBonus[i].GetComponent<SigiBonusUI>().ActivateSigiFound();
            }
        }
    }

    /// <summary>
    /// Maps health onto three hearts: 3 fills all, 2 fills two, 1 fills one.
    /// </summary>
    public void UpdateHeartMeter()
    {
        // Only 1, 2 and 3 have cases; 0, negatives and anything above 3 show every heart empty.
        switch (currentHealth)
        {
            case 3:
                heart1.sprite = heartFull;
                heart2.sprite = heartFull;
                heart3.sprite = heartFull;
                break;

            case 2:
                heart1.sprite = heartFull;
                heart2.sprite = heartFull;
                heart3.sprite = heartEmpty;
                break;

            case 1:
                heart1.sprite = heartFull;
                heart2.sprite = heartEmpty;
                heart3.sprite = heartEmpty;
                break;

            default:
                heart1.sprite = heartEmpty;
                heart2.sprite = heartEmpty;
                heart3.sprite = heartEmpty;
                break;
        }
    }

    // Set texts (3rd lines) for the Speech Box
    public void UpdateSpeechText()
    {
        // The text appears at once; Update clears it after the timer runs out.
        textTimer = timeToShowText;
        speechText.text = textToDisplay;
    }

    // Texts after respawn
    private void SetRespawnTexts()
    {
        // Only the active language's block is filled, and the other 100 slots stay null. Any
        // language other than 0 to 4 gets the Portuguese lines at 100 to 119.
        if (activeLanguage == 0)
        {
            // English
            respawnTexts[0] = "Love will find a way.";
            respawnTexts[1] = "Those zombies are off their trolley.";
            respawnTexts[2] = "Let’s get those zombies.";
            respawnTexts[3] = "Let’s go, I’m full of beans.";
            respawnTexts[4] = "Crikey, that tickles my toes.";
            respawnTexts[5] = "Time to give them a bunch of fives!";
            respawnTexts[6] = "Love me, love my dog.";
            respawnTexts[7] = "Those zombies are such plonkers.";
            respawnTexts[8] = "Don’t get your knickers in a twist now!";
            respawnTexts[9] = "Accidents will happen!";
            respawnTexts[10] = "Let’s get these farty pants moving again.";
            respawnTexts[11] = "Oh bloomin ‘eck, let’s try again.";
            respawnTexts[12] = "Stop making a sausage of it.";
            respawnTexts[13] = "Feeling peckish. Where’s the chippy?";
            respawnTexts[14] = "Let me catch my breath...";
            respawnTexts[15] = "I feel like I haven’t eaten for donkey’s years.";
            respawnTexts[16] = "At this rate, we’ll make it when pigs fly.";
            respawnTexts[17] = "It’s time to do a runner.";
            respawnTexts[18] = "Dog's bollocks!";
            respawnTexts[19] = "A loving heart is the truest wisdom.";
        }
        else if (activeLanguage == 1)
        {
            // French
            respawnTexts[20] = "Ça sue grave dans le boubou.";
            respawnTexts[21] = "On pet plus loin les doigts dans le nez.";
            respawnTexts[22] = "J’aimerai vraiment retrouver cette fille.";
            respawnTexts[23] = "Allez, on se remet en selle.";
            respawnTexts[24] = "On va laisser cuire les zombies dans leur jus.";
            respawnTexts[25] = "J’avais une idée derrière la tête.";
            respawnTexts[26] = "Chaque pet compte, même un petit.";
            respawnTexts[27] = "Une haleine de chacal, ces zombies.";
            respawnTexts[28] = "Argh, des bigoudis sous les orteils.";
            respawnTexts[29] = "Là j’ai des gazouillis de toutes les odeurs.";
            respawnTexts[30] = "Un peu chauve des neurones ou quoi?";
            respawnTexts[31] = "Non, je ne suis pas un zizi-cui-cui!";
            respawnTexts[32] = "Oups, j’ai failli faire dans mon froc.";
            respawnTexts[33] = "C’est la semaine des quatre jeudis ou quoi?";
            respawnTexts[34] = "Pff, j’avais la tête dans le guidon.";
            respawnTexts[35] = "Direction baraque à frittes!";
            respawnTexts[36] = "Ça me fait friser sous le casque.";
            respawnTexts[37] = "J’ai des glouglous dans la tête.";
            respawnTexts[38] = "On y va, pour femme et frites...";
            respawnTexts[39] = "Une bonne grillade vaut deux cuissons.";
        }
        else if (activeLanguage == 2)
        {
            // German
            respawnTexts[40] = "Keine Panik, oder vielleicht doch!";
            respawnTexts[41] = "Eine angebissene Fritte hält sich nicht!";
            respawnTexts[42] = "Das kitzelt bis in die Nasenlöcher!";
            respawnTexts[43] = "Frisch aufgeladen und hinten gegen!";
            respawnTexts[44] = "Noch glüht die Kohle!";
            respawnTexts[45] = "Wie das Brötchen, so die Wurst!";
            respawnTexts[46] = "Ein kleiner Pups ist auch ein Pups!";
            respawnTexts[47] = "Eine Scheibe Speck sind zwei zu wenig!";
            respawnTexts[48] = "Zombies vergeben, und sie vergessen auch.";
            respawnTexts[49] = "Der Wandel, den die Wurst sich wünschst!";
            respawnTexts[50] = "Mit Zombies überwindet die Liebe alles.";
            respawnTexts[51] = "Meine Liebe, bist du mein, dann bist du mein.";
            respawnTexts[52] = "Bereue nichts, was dir Blähungen gibt.";
            respawnTexts[53] = "Der Mensch lebt nicht vom Brot allein. Wurst gehört dazu!";
            respawnTexts[54] = "Besser zu viel gegrillt als zu wenig gekocht!";
            respawnTexts[55] = "Bleibt der Darm stumm, biete ihr noch eine Fritte an.";
            respawnTexts[56] = "Es gibt überall Zombies für den, der sie sehen will.";
            respawnTexts[57] = "Der Mensch soll ehrlich sein, selbst zu Zombies. ";
            respawnTexts[58] = "Immer weiter, für Frau und Fritten!";
            respawnTexts[59] = "Zwei mal gekocht ist nur halb gegrillt!";
        }
        else if (activeLanguage == 3)
        {
            // Luxembourgish
            respawnTexts[60] = "Keng Panik, mir packen dat schonn!";
            respawnTexts[61] = "Mir kacht de Kéis an der Box!";
            respawnTexts[62] = "Dat kribbelt bis an d‘Nueslächer!";
            respawnTexts[63] = "Deem zéien ech nach de Wiermchen!";
            respawnTexts[64] = "Frësch opgelueden an hanne widder!";
            respawnTexts[65] = "Se solle mol all de Krinni bäizéien!";
            respawnTexts[66] = "Net opginn soulaang de Grill nach dämpt!";
            respawnTexts[67] = "Wa manner am Kapp, da méi an der Zoossiss.";
            respawnTexts[68] = "Ëmmer weider, fir Lëpsen a Mëpsen!";
            respawnTexts[69] = "Ei, dovunner kréien ech ni genuch!";
            respawnTexts[70] = "Eng ugebass Fritt hält sech net!";
            respawnTexts[71] = "Wéi d‘Bréitchen, sou och d‘Zoossiss!";
            respawnTexts[72] = "Mir schmëlzt gläich den Helm!";
            respawnTexts[73] = "Déi läscht Fritt ass nach net giess!";
            respawnTexts[74] = "Fir Moss an Heemescht an esou.";
            respawnTexts[75] = "Ee klenge Fuerz ass och ee Fuerz.";
            respawnTexts[76] = "De Blëtz fält ni wäit vum Bam.";
            respawnTexts[77] = "Eng Tranche Speck sinn der zwou ze mann!";
            respawnTexts[78] = "Mir wëlle grille wat mer hunn!";
            respawnTexts[79] = "Zwee mol gekacht ass hallef gegrillt.";
        }
        else if (activeLanguage == 4)
        {
            // Spanish
            respawnTexts[80] = "No te panifiques, solo corra y grite.";
            respawnTexts[81] = "Una patata frita mordida dura lo que un pelado en la nieve!";
            respawnTexts[82] = "Me pica hasta el ombligo.";
            respawnTexts[83] = "Recién cargado y a la cola.";
            respawnTexts[84] = "Todavia hay brazas! Hay baile para rato.";
            respawnTexts[85] = "De tal palo, tal astilla.";
            respawnTexts[86] = "Un pedo cortito también es un pedo!";
            respawnTexts[87] = "Una lonja de tocino son dos de menos.";
            respawnTexts[88] = "Zombies perdonan, y tambien olvidan.";
            respawnTexts[89] = "La mutación que desea cualquier chorizo.";
            respawnTexts[90] = "El intestino esta callado? Dale otra patata frita.";
            respawnTexts[91] = "El amor supera todo con Zombies.";
            respawnTexts[92] = "Crees en Zombies? Los hay en todos lados.";
            respawnTexts[93] = "Mi amor, sos mia, toda mia.";
            respawnTexts[94] = "No te arrepienmtas de nada que te infle.";
            respawnTexts[95] = "No solo de pan vive el hombre, también de fiambre.";
            respawnTexts[96] = "Mas vale asar demás que cocinar de menos.";
            respawnTexts[97] = "El hombre debe ser sincero, tambien con los Zombies.";
            respawnTexts[98] = "Dale nomás, por las mujeres y por las patatas fritas.";
            respawnTexts[99] = "Dos veces cocinado es una vez asado.";
        }
        else
        {
            // Portuguese
            respawnTexts[100] = "Eu peidei?";
            respawnTexts[101] = "Esses zumbis estão fora de si.";
            respawnTexts[102] = "Vamos nessa pegar esses zumbis.";
            respawnTexts[103] = "Demais!";
            respawnTexts[104] = "Vamos lá, estou cheio de gás!";
            respawnTexts[105] = "Caramba, isso faz coceguinha.";
            respawnTexts[106] = "Hora de dar uns socos!";
            respawnTexts[107] = "Epa, que estabanado.";
            respawnTexts[108] = "Esses zumbis são uns bestas.";
            respawnTexts[109] = "Não fique nervosinho!";
            respawnTexts[110] = "Feito totalmente nas coxas!";
            respawnTexts[111] = "Vamos colocar essa pança pra trabalhar.";
            respawnTexts[112] = "Ah diacho, vamos tentar de novo.";
            respawnTexts[113] = "Pare de fazer tanto caso.";
            respawnTexts[114] = "Tô com fome. Onde é a pastelaria?";
            respawnTexts[115] = "Deixa eu recuperar o fôlego...";
            respawnTexts[116] = "Perdoe-me.";
            respawnTexts[117] = "Parece que eu não como há séculos.";
            respawnTexts[118] = "Nesse ritmo, só no Dia de São Nunca.";
            respawnTexts[119] = "Hora de escapulir.";
        }
    }

    // set the chicken text in the active language
    public void SetPouletText()
    {
        pouletText[0] = "Momma always says, don't throw your chicken!";
        pouletText[1] = "Maman dit toujours, ne jette pas ton poulet!";
        pouletText[2] = "Muddi sagt immer, wirf nicht mit dem Hähnchen!";
        pouletText[3] = "D'Mamma seet ëmmer, gehei net mam Poulet!";
        pouletText[4] = "Mama siempre dice, no tires el pollito!";
        pouletText[5] = "Mamãe sempre dizia, não brinque com comida!";
        // The line is picked by activeLanguage directly, so only values 0 to 5 index this array.
        textToDisplay = pouletText[activeLanguage];
        UpdateSpeechText();
        // Marks in GameManager that the chicken line has been shown.
        gameManager.pouletTextDisplayed = true;
    }

    /// <summary>
    /// After 1.5 s of real time, not affected by timeScale, it sets the listener volume to 1 if it
    /// is any other value.
    /// </summary>
    private IEnumerator CheckvolumeCo()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        if (AudioListener.volume != 1)
        {
            AudioListener.volume = 1;
        }
    }
}
