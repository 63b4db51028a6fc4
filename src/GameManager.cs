/*
 * Keeps one manager alive across scenes that holds the run state: lives, coins, per-level unlock,
 * letter and cave flags, relic flags, scores and play time. It reads and writes that state through
 * PlayerPrefs and drives every scene change. Awake keeps a single instance, then loads the saved
 * data or, on first launch, writes defaults; the touchScreenSettings key tells the two apart.
 * Scene loads go through LoadSceneAsynchCo, which first runs the fade-out. Scenes such as GameOver
 * and GameWon call FadeIn from Start. SaveTime adds the current scene's elapsed time into
 * totalGameTime at bonus transitions and on quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Pixelation.Scripts;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Index into the six-entry text arrays that GameOver and GameWon read.
    /// </summary>
    public int currentGameLanguage;
    public bool touchSceenControls;
    public bool firstLevelCompleted;
    public bool pouletTextDisplayed;
    public bool objectsCanBeTracked;
    public bool fromBonusLevel;
    public bool fromBonusLevelX;
    public Vector3 bonusLevelExitPosition;
    public bool gameOver;
    public string nextSceneName;
    public int nextSceneIndex;
    public bool caveFoundInCurrentLevel;
    public int lastPlayedLevel;
    /// <summary>
    /// Full-screen overlay taken from this object in Awake; its alpha drives both fades.
    /// </summary>
    private Image blackImage;
    private Pixelation pixelation;
    /// <summary>
    /// Handle of the running fade-in, kept so a fade-out can stop it.
    /// </summary>
    private Coroutine fadeInRoutine;
    public int currentHealth;
    public int currentLives;
    public int currentCoins;
    public int totalCoins;
    public int currentWeapon;
    public float totalGameTime;
    public float levelPauseTime;
    /// <summary>
    /// 0, 1 or 2, chosen by SetDayTime.
    /// </summary>
    public int dayTime;
    /// <summary>
    /// Four letter flags for the current level, allocated in Awake and cleared by ResetLevelData;
    /// valid indices are 0 to 3.
    /// </summary>
    public bool[] sigi;
    public bool allSigisFound;
    public bool appleEaten;
    public bool grailFound;
    public bool crossFound;
    public bool crownFound;
    public bool goldenLadyFound;
    public int totalZombiesKilled;
    public int finalScore;
    public int bestScore;
    public float bestScoreTime;
    public int bestTimeEver;
    public bool steamVersion;
    public GameObject steamManager;
    /// <summary>
    /// Applied as Time.timeScale by the GameOver and GameWon scenes.
    /// </summary>
    public float gameSpeed = 1.1f;
    /// <summary>
    /// One entry per level index 0 to 20. NewGame indexes all three arrays with
    /// sigiFoundInLevels.Length, so they must keep the same length.
    /// </summary>
    public bool[] unlockedLevels = new bool[21];
    public bool[] sigiFoundInLevels = new bool[21];
    public bool[] cavesFound = new bool[21];
    public bool firstTimeSteam = true;

    #region Singleton
    public static GameManager instance = null;
    private bool shakeScreen;

    /// <summary>
    /// Setting this does not store anything; SaveShakeSettings both stores the value and sets it.
    /// </summary>
    public bool ShakeScreen { get => shakeScreen; set => shakeScreen = value; }

    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this)
        {
            // The return stops a duplicate from touching PlayerPrefs or loading a scene before it
            // is destroyed.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Allocated here, so ResetLevelData and SetCollectedSigiLetters depend on Awake having
        // run.
        sigi = new bool[4];
        blackImage = GetComponent<Image>();

        if (steamVersion)
        {
            steamVersion = false;
        }

        // In the shown code only SaveTouchScreenSettings writes this key, and the else branch
        // reaches it, so the key's presence marks an earlier launch.
        if (PlayerPrefs.HasKey("touchScreenSettings"))
        {
            if (PlayerPrefs.GetInt("touchScreenSettings") == 1) touchSceenControls = true; else touchSceenControls = false;
            LoadProgress();
            LoadHighScore();
            LoadTime();
        }
        else
        {
            // First launch: the device type picks the control scheme, and the current field values
            // become the starting save. gameOver is set to true so the first ContinueGame refills
            // lives and coins.
            SetTouchScreenSettings();
            gameOver = true;
            SaveProgress();
            SaveHighScore();
            SaveTime();
        }

        // Without a stored language no scene change happens here, so play stays in the scene that
        // created this object.
        if (PlayerPrefs.HasKey("gameLanguage"))
        {
            LoadLanguageSettings();
            SceneManager.LoadSceneAsync("MainMenu"); 
        }
    }
    #endregion

    private void Start()
    {
        LoadShakeSettings();
    }

    void SetScreenSettings()
    {
        // A stored 1 gives fullscreen at the monitor resolution; any other value gives a window at
        // half of each side, e.g. 1920x1080 becomes 960x540. With no key, 1 is stored but this
        // call changes no resolution.
        if (PlayerPrefs.HasKey("SetFullScreen"))
        {
            if (PlayerPrefs.GetInt("SetFullScreen") == 1) //1 for fullscreen and 0 for windowed
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            }
            else
            {
                Screen.SetResolution(Screen.currentResolution.width/2, Screen.currentResolution.height/2, false);
            }
        }
        else
        {
            PlayerPrefs.SetInt("SetFullScreen", 1);
        }
    }

    public void SaveShakeSettings(bool condition)
    {
        int tempShakeInt;
        if (condition == false)
        {
            tempShakeInt = 0;
        }
        else
        {
            tempShakeInt = 1;
        }
        PlayerPrefs.SetInt("ShakeScreen", tempShakeInt);
        ShakeScreen = condition;
    }

    void LoadShakeSettings()
    {
        // Any stored nonzero value counts as on; a missing key defaults to on and is written back.
        if (PlayerPrefs.HasKey("ShakeScreen"))
        {
            int tempShakeInt = PlayerPrefs.GetInt("ShakeScreen");
            if (tempShakeInt == 0)
            {
                ShakeScreen = false;
            }
            else
            {
                ShakeScreen = true;
            }
        }
        else
        {
            SaveShakeSettings(true);
        }
    }

    void CheckIfSteamVersion() 
    {
        if (steamVersion)
        {
            steamManager.SetActive(true);
        }
        else
        {
            steamManager.SetActive(false);
        }
    }


    #region Reset Game
    /// <summary>
    /// Clears per-level state, play time, weapon, relics and every level flag, then goes to Level0
    /// through the fade. Because gameOver is set, the next ContinueGame refills lives and coins.
    /// </summary>
    public void NewGame()
    {
        ResetLevelData();
        totalGameTime = 0;
        currentLives = 888888888;
        currentCoins = 888888888;
        currentWeapon = 0;
        pouletTextDisplayed = false;
        gameOver = true;
        for (int i = 0; i < sigiFoundInLevels.Length; i++)
        {
            sigiFoundInLevels[i] = false;
            unlockedLevels[i] = false;
            cavesFound[i] = false;
        }
        grailFound = false;
        crossFound = false;
        crownFound = false;
        appleEaten = false;
        goldenLadyFound = false;
        nextSceneName = "Level0";
        LoadSceneByName(nextSceneName);
    }

    public void ContinueGame()
    {
        // Only a finished or new run has lives and coins refilled; an ongoing run keeps its
        // counts.
        if (gameOver)
        {
            currentLives = 888888888;
            currentCoins = 888888888;
            gameOver = false;
        }
        nextSceneName = "LevelSelect";
        LoadSceneByName(nextSceneName);
    }

    #endregion

    #region Fade Transitions
    public void LoadSceneByIndex(int sceneIndex)
    {
        StartCoroutine(LoadSceneAsynchCo(sceneIndex,string.Empty));
    }

    public void LoadSceneByName(string sceneName)
    {
        StartCoroutine(LoadSceneAsynchCo(0,sceneName));
    }

    /// <summary>
    /// A nonzero index loads by index and zero loads by name, which is why LoadSceneByName passes
    /// 0. The load starts only after the fade-out has fully darkened the screen.
    /// </summary>
    private IEnumerator LoadSceneAsynchCo(int sceneIndex, string sceneName)
    {
        yield return FadeOutCo();
        if(sceneIndex != 0) SceneManager.LoadSceneAsync(sceneIndex); else SceneManager.LoadSceneAsync(sceneName);
    }

    private IEnumerator FadeOutCo()
    {
        // Stops a fade-in that is still running, so the two loops don't push the overlay alpha in
        // opposite directions.
        if (fadeInRoutine != null) StopCoroutine(fadeInRoutine);
        yield return null;
        // Looked up again on every fade instead of cached, because scene changes can remove the
        // one found last time.
        pixelation = FindObjectOfType<Pixelation>();
        yield return null;
        if (pixelation != null)
        {
            pixelation.enabled = true;
            pixelation.BlockCount = 468; //To adjust pixelation change between fade in and fade out
        }
 
        blackImage.enabled = true;
        blackImage.color = new Color(0, 0, 0, 0);
        // Every 0.05 s of real time, volume drops by 0.2 and is silent after five steps, while
        // alpha rises by 0.1 over about ten steps. BlockCount drops by 54 while it is above 64:
        // 468, 414, 360, 306, 252, 198, 144, 90, 36. Realtime waits keep the fade running even
        // when timeScale is 0.
        while (blackImage.color.a < 1)
        {
            yield return new WaitForSecondsRealtime(.05f);
            AudioListener.volume -= 0.2f;
            AudioListener.volume = Mathf.Clamp01(AudioListener.volume);
            if (pixelation != null && pixelation.BlockCount > 64) pixelation.BlockCount -= 54;
            blackImage.color = new Color(0, 0, 0, blackImage.color.a + 0.1f);
        }
    }

    public void FadeIn()
    {
        fadeInRoutine = StartCoroutine(FadeInCo());
    }

    private IEnumerator FadeInCo()
    {
        yield return null;
        pixelation = FindObjectOfType<Pixelation>();
        yield return null;
        if (pixelation != null)
        {
            pixelation.enabled = true;
            pixelation.BlockCount = 0; //To adjust pixelation change between fade in and fade out
        }
            
        blackImage.enabled = true;
        blackImage.color = new Color(0, 0, 0, 1);
        // Each 0.05 s real-time step lowers alpha by 0.2 over about five steps, raises volume by
        // 0.3 and raises BlockCount by 48 from 0 (48, 96, 144, 192, 240).
        while(blackImage.color.a > 0)
        {
            yield return new WaitForSecondsRealtime(.05f);
            AudioListener.volume += 0.3f;
            AudioListener.volume = Mathf.Clamp01(AudioListener.volume);
            if (pixelation != null) pixelation.BlockCount += 48;
            blackImage.color = new Color(0, 0, 0, blackImage.color.a - 0.2f);
        }
        // Volume ends at full wherever the loop left it. The overlay and pixelation stay off until
        // the next fade enables them.
        AudioListener.volume = 1;
        blackImage.enabled = false;
        if(pixelation != null) pixelation.enabled = false;
    }

    #endregion

    #region Load Stuff
    public void LoadLanguageSettings()
    {
        currentGameLanguage = PlayerPrefs.GetInt("gameLanguage");
    }

    public void SaveLanguageSetting(int languageIndex)
    {
        PlayerPrefs.SetInt("gameLanguage", languageIndex);
        currentGameLanguage = languageIndex;
    }

    /// <summary>
    /// Asks Android's UiModeManager for the current mode type through JNI and compares it with
    /// Configuration.UI_MODE_TYPE_TELEVISION. A TV gets touch controls off, anything else gets them
    /// on. The Android Java classes must be reachable at runtime.
    /// </summary>
    public void SetTouchScreenSettings()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject uiServiceObject = context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");

        AndroidJavaObject uiModeManager = activity.Call<AndroidJavaObject>("getSystemService", uiServiceObject);
        int currentModeType = uiModeManager.Call<int>("getCurrentModeType");
        AndroidJavaClass configuration = new AndroidJavaClass("android.content.res.Configuration");
        int televisionModeType = configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

        //If the type of device is an AndroidTV device then...
        if (televisionModeType == currentModeType)
        {
            Debug.Log("AndroidTV device");
            SaveTouchScreenSettings(false);
        }
        else
        {
            Debug.Log("This is NOT an AndroidTV device");
            SaveTouchScreenSettings(true);
        }
    }

    public void SaveTouchScreenSettings(bool touchScreenOn)
    {
        if (touchScreenOn) PlayerPrefs.SetInt("touchScreenSettings", 1);
        else PlayerPrefs.SetInt("touchScreenSettings", 0);
        touchSceenControls = touchScreenOn;
    }

    /// <summary>
    /// PlayerPrefs returns 0 for missing keys, so any flag never saved loads as false. Coins, total
    /// coins and lives get fixed values here instead of being read from the save.
    /// </summary>
    public void LoadProgress()
    {
        currentCoins = 888888888;
        totalCoins = 888888888;
        currentLives = 888888888;

        currentWeapon = PlayerPrefs.GetInt("currentWeapon");

        for (int i = 0; i < unlockedLevels.Length; i++)
        {
            // Per-level keys append the index, e.g. unlockedLevels7 holds the flag for level 7 as
            // 1 or 0.
            if (PlayerPrefs.GetInt("unlockedLevels" + i) == 1)
            {
                unlockedLevels[i] = true;
            }
            else
            {
                unlockedLevels[i] = false;
            }

            if (PlayerPrefs.GetInt("sigiFoundInLevels" + i) == 1)
            {
                sigiFoundInLevels[i] = true;
            }
            else
            {
                sigiFoundInLevels[i] = false;
            }

            if (PlayerPrefs.GetInt("cavesFound" + i) == 1)
            {
                cavesFound[i] = true;
            }
            else
            {
                cavesFound[i] = false;
            }
        }

        lastPlayedLevel = PlayerPrefs.GetInt("lastPlayedLevel");

        if (PlayerPrefs.GetInt("gameOver") == 1)
        {
            gameOver = true;
        }
        else
        {
            gameOver = false;
        }

        if (PlayerPrefs.GetInt("grailFound") == 1)
        {
            grailFound = true;
        }
        else
        {
            grailFound = false;
        }

        if (PlayerPrefs.GetInt("crossFound") == 1)
        {
            crossFound = true;
        }
        else
        {
            crossFound = false;
        }

        if (PlayerPrefs.GetInt("crownFound") == 1)
        {
            crownFound = true;
        }
        else
        {
            crownFound = false;
        }

        if (PlayerPrefs.GetInt("appleEaten") == 1)
        {
            appleEaten = true;
        }
        else
        {
            appleEaten = false;
        }

        if (PlayerPrefs.GetInt("goldenLadyFound") == 1)
        {
            goldenLadyFound = true;
        }
        else
        {
            goldenLadyFound = false;
        }

        totalZombiesKilled = PlayerPrefs.GetInt("totalZombiesKilled");
    }
    #endregion

    #region Save Stuff
    /// <summary>
    /// Writes each bool as 1 or 0 under the keys LoadProgress reads, so both methods must change
    /// together when a field is added.
    /// </summary>
    public void SaveProgress()
    {
        PlayerPrefs.SetInt("currentCoins", currentCoins);
        PlayerPrefs.SetInt("totalCoins", totalCoins);
        PlayerPrefs.SetInt("currentLives", currentLives);
        PlayerPrefs.SetInt("currentWeapon", currentWeapon);

        for (int i = 0; i < unlockedLevels.Length; i++)
        {
            if (unlockedLevels[i])
            {
                PlayerPrefs.SetInt("unlockedLevels" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("unlockedLevels" + i, 0);
            }
            if (sigiFoundInLevels[i])
            {
                PlayerPrefs.SetInt("sigiFoundInLevels" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("sigiFoundInLevels" + i, 0);
            }

            if (cavesFound[i])
            {
                PlayerPrefs.SetInt("cavesFound" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("cavesFound" + i, 0);
            }
        }

        PlayerPrefs.SetInt("lastPlayedLevel", lastPlayedLevel);

        if (gameOver)
        {
            PlayerPrefs.SetInt("gameOver", 1);
        }
        else
        {
            PlayerPrefs.SetInt("gameOver", 0);
        }

        if (grailFound)
        {
            PlayerPrefs.SetInt("grailFound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("grailFound", 0);
        }

        if (crossFound)
        {
            PlayerPrefs.SetInt("crossFound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("crossFound", 0);
        }

        if (crownFound)
        {
            PlayerPrefs.SetInt("crownFound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("crownFound", 0);
        }

        if (appleEaten)
        {
            PlayerPrefs.SetInt("appleEaten", 1);
        }
        else
        {
            PlayerPrefs.SetInt("appleEaten", 0);
        }

        if (goldenLadyFound)
        {
            PlayerPrefs.SetInt("goldenLadyFound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("goldenLadyFound", 0);
        }

        PlayerPrefs.SetInt("totalZombiesKilled", totalZombiesKilled);
    }

    public void LoadTime()
    {
        totalGameTime = PlayerPrefs.GetFloat("totalGameTime");
    }

    public void SaveTime()
    {
        // Adds the time since the current scene loaded, so it must run once per scene, just before
        // leaving; a second call in the same scene counts that time twice. Example: 100 s stored
        // plus 30 s in the level gives 130.
        totalGameTime += Time.timeSinceLevelLoad;
        PlayerPrefs.SetFloat("totalGameTime", totalGameTime);
    }

    public void LoadHighScore()
    {
        bestScore = PlayerPrefs.GetInt("bestScore");
        bestScoreTime = PlayerPrefs.GetFloat("bestScoreTime");
        bestTimeEver = PlayerPrefs.GetInt("bestTimeEver");
    }

    public void SaveHighScore()
    {
        Debug.Log("Highscore to check if best = " + finalScore);

        // totalGameTime is in seconds, so 1800 is thirty minutes.
        if (finalScore == 100 && totalGameTime <= 1800) FullScoreUnder30();

        // Only a strictly higher score replaces the best; on a tie the older time is kept.
        if (finalScore > bestScore)
        {
            bestScore = finalScore; 
            bestScoreTime = totalGameTime;
            Debug.Log("Saved highscore = " + bestScore);
            UpdateHighScoreLeaderboard();
        }

        // bestTimeEver follows the time of the best-score run, not this run. A value of 0 counts
        // as unset and takes the floor, e.g. 1234.7 becomes 1234. Otherwise it moves only to an
        // equal or lower time.
        if (bestTimeEver == 0)
        {
            bestTimeEver = Mathf.FloorToInt(bestScoreTime);
        }
        else if(bestScoreTime <= bestTimeEver)
        {
            bestTimeEver = Mathf.FloorToInt(bestScoreTime);
        }

        PlayerPrefs.SetInt("bestScore", bestScore);
        PlayerPrefs.SetFloat("bestScoreTime", bestScoreTime);
        PlayerPrefs.SetInt("bestTimeEver", bestTimeEver);
    }
    #endregion

    #region Sigi letters logic
    public void SetCollectedSigiLetters(int letterIndex)
    {
        // letterIndex must be 0 to 3. Once set, allSigisFound stays true until ResetLevelData
        // clears it.
        sigi[letterIndex] = true;
        if (sigi[0] && sigi[1] && sigi[2] && sigi[3]) allSigisFound = true; //Original and final Sigis
    }
    #endregion

    /// <summary>
    /// Returns the per-level state to its start: letters cleared, bonus and cave flags off,
    /// tracking allowed, health 3 and a new dayTime.
    /// </summary>
    public void ResetLevelData()
    {
        for (int i = 0; i < sigi.Length; i++)
        {
            sigi[i] = false;
        }
        allSigisFound = false;
        fromBonusLevel = false;
        caveFoundInCurrentLevel = false;
        objectsCanBeTracked = true;
        currentHealth = 3;
        levelPauseTime = 0; //Fix for "choppiness" in game caused by levelPauseTime not being equal to zero when retrying a level without restarting loading the app

        SetDayTime();
    }

    public void SetDayTime()
    {
        // Random.Range with ints excludes the upper bound, giving 0, 1 or 2. A draw equal to the
        // current value retries by recursion, so consecutive calls never keep the same dayTime.
        // Example: with dayTime 1, a draw of 1 retries and a draw of 2 is kept.
        int tempDayTime = Random.Range(0, 3);
        if (tempDayTime == dayTime)
        {
            SetDayTime();
            return;
        }
        else
        {
            dayTime = tempDayTime;
        }
    }

    public void EnterBonusLevel()
    {
        objectsCanBeTracked = false;

        // The bonus scene is named after the active one, e.g. Level5 becomes Level5Bonus;
        // ExitBonusLevel later works from this value.
        nextSceneName = SceneManager.GetActiveScene().name + "Bonus";
        
        SaveTime();
        LoadSceneByName(nextSceneName);        
    }

    /// <summary>
    /// Unlike EnterBonusLevel, this leaves nextSceneName as it was, so an ExitBonusLevel afterward
    /// strips Bonus from whatever name it held.
    /// </summary>
    public void EnterBonusLevelX()
    {
        objectsCanBeTracked = false;
        SaveTime();
        LoadSceneByName("LevelXBonus");
    }

    public void ExitBonusLevelX()
    {
        SaveTime();
        fromBonusLevel = false;
        fromBonusLevelX = true;
        // Returns to Level19Bonus rather than a main level, and marks fromBonusLevelX instead of
        // fromBonusLevel.
        LoadSceneByName("Level19Bonus");
    }

    public void ExitBonusLevel()
    {
        SaveTime();
        // Set before the load; this object survives the scene change, so the flags are still set
        // when the level starts.
        caveFoundInCurrentLevel = true;
        fromBonusLevel = true;
        fromBonusLevelX = false;
        // EnterBonusLevel left the bonus scene's name here; without "Bonus" it names the level.
        nextSceneName = nextSceneName.Replace("Bonus", "");
        LoadSceneByName(nextSceneName);
    }
    public void FartAtMelusina()
    {
    }
    public void FoundHolyGrail()
    {
        // Relic flags exist only in memory until SaveProgress writes them.
        grailFound = true;
    }
    public void FoundHolyCross()
    {
        crossFound = true;
    }
    public void FoundHolyCrown()
    {
        crownFound = true;
    }
    public void EatAnApple()
    {
        appleEaten = true;
    }

    public void FoundGoldenLady()
    {
        goldenLadyFound = true;
    }

    public void FoundAllCaves()
    {
    }

    public void FoundAllSigis()
    {
    }

    public void SaveMelusina()
    {
    }
    public void BeatBoss(int bossNumber)
    {
    }
    public void FullScoreUnder30()
    {
    }
    public void AddCoinStats() 
    {
    }
    public void AddZombieStats() 
    {
    }
    public void StoreStats()
    {
    }
    public void ResetStats()
    {
    }
    public void SaveToLeaderBoard(string leaderboardID, int scoreToSave)
    {
    }
    public void UpdateHighScoreLeaderboard()
    {
    }
    public void UpdateTimeLeaderboard()
    {
    }
    public void LoadScoreLeaderBoard()
    {
    }
    public void LoadTimeLeaderBoard()
    {
    }
    private void OnApplicationQuit()
    {
        // Progress is saved first, then the current scene's elapsed time is added and stored.
        SaveProgress();
        SaveTime();
    }
}
