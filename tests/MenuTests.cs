using System.IO;
using System.Linq;
using UnityEngine;
using Assets.Pixelation.Scripts;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the game through Host: LoadScene or Build makes a scene, and Frame, Frames or
/// RunFor advance time. Named, TextOf, Find, Build, RunUntilScene, PlayLevel, scene, gameManager
/// and input are used unqualified, so they are inherited from GameTest.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void J1_FirstLaunchSavesDefaultsAndTheChosenLanguage()
    {
        // No prefs are seeded, so this is a first launch; two frames let it write its defaults
        // before they are read back.
        Host.LoadScene("LanguageSelect");
        Host.Frames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("touchScreenSettings"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameOver"));
        Assert.True(PlayerPrefs.HasKey("unlockedLevels20") && PlayerPrefs.HasKey("bestScore") && PlayerPrefs.HasKey("totalGameTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShakeScreen"));
        Assert.Equal("EnglishButton", EventSystem.current.currentSelectedGameObject.name);

        // SetFrench stores language 1 at once, but the scene is still LanguageSelect a frame
        // later; the move to MainMenu only happens once the scene change runs its course.
        Find<LanguageController>().SetFrench();
        Assert.Equal(1, PlayerPrefs.GetInt("gameLanguage"));
        Host.Frame();
        Assert.Equal("LanguageSelect", scene);
        RunUntilScene("MainMenu");
        Assert.Equal(1, gameManager.currentGameLanguage);
    }

    [Fact]
    public void J2_LaterLaunchLoadsTheSavesAndGoesToTheMenu()
    {
        // These prefs are written before the load, so the game manager reads them at startup;
        // touchScreenSettings 0 comes back as touchSceenControls false.
        PlayerPrefs.SetInt("touchScreenSettings", 0);
        PlayerPrefs.SetInt("gameLanguage", 2);
        PlayerPrefs.SetInt("unlockedLevels4", 1);
        PlayerPrefs.SetInt("lastPlayedLevel", 4);
        PlayerPrefs.SetInt("bestScore", 55);
        PlayerPrefs.SetFloat("totalGameTime", 321f);

        Host.LoadScene("LanguageSelect");
        // The instance is captured before the frame so the later Assert.Same can show that it
        // survives the scene change.
        var first = gameManager;
        Host.Frame();

        Assert.Equal("MainMenu", scene);
        Assert.Equal(2, first.currentGameLanguage);
        Assert.False(first.touchSceenControls);
        Assert.True(first.unlockedLevels[4]);
        Assert.Equal(4, first.lastPlayedLevel);
        Assert.Equal(55, first.bestScore);
        Assert.Equal(321f, first.totalGameTime);

        // Building a second GameManager scene must not replace the first: the same object stays
        // current, and only one exists.
        Host.Build(() => Scenes.GameManager());
        Host.Frame();
        Assert.Same(first, gameManager);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }

    /// <summary>A later launch: the saved language, then the main menu's first frame.</summary>
    static MainMenu OpenMenu(int language, float totalGameTime = 0)
    {
        // Seeding prefs makes the launch go straight to the main menu within one frame. A
        // totalGameTime of 0 hides Continue, as the NewGame test below shows.
        PlayerPrefs.SetInt("touchScreenSettings", 1);
        PlayerPrefs.SetInt("gameLanguage", language);
        PlayerPrefs.SetFloat("totalGameTime", totalGameTime);
        Host.LoadScene("LanguageSelect");
        Host.Frame();
        return Find<MainMenu>();
    }

    /// <summary>
    /// Reads the Text on the named object or on the first of its children that has one.
    /// </summary>
    static string ButtonText(string name) => Named(name).GetComponentInChildren<Text>().text;

    [Fact]
    public void J3_MainMenuSpeaksTheSavedLanguageAndContinueRefillsAfterGameOver()
    {
        // gameOver 1 with 100 seconds of play time shows Continue, and Continue gets focus.
        // Continuing then refills the lives and clears the flag.
        PlayerPrefs.SetInt("gameOver", 1);
        var menu = OpenMenu(1, 100);

        Assert.Equal("Un pet pour Mélusina", TextOf("Baseline"));
        Assert.Equal("Nouveau jeu", ButtonText("NewGameButton"));
        Assert.Equal("Continuer", ButtonText("ContinueGameButton"));
        Assert.Equal("Langue", ButtonText("LanguageButton"));
        Assert.Equal("ContinueGameButton", EventSystem.current.currentSelectedGameObject.name);

        // The scene is still MainMenu 0.3 seconds after this first press. The second press, 0.6
        // seconds after the menu opened, reaches LevelSelect, which is why the other menu tests
        // wait 0.6 seconds before pressing.
        menu.Continue();
        Host.RunFor(0.3f);
        Assert.Equal("MainMenu", scene);
        Host.RunFor(0.3f);
        menu.Continue();
        RunUntilScene("LevelSelect");
        Assert.Equal(888888888, gameManager.currentLives);
        Assert.False(gameManager.gameOver);
    }

    [Fact]
    public void MenuNewGameResetsTheRunAndContinueIsHiddenWithoutPlayTime()
    {
        var menu = OpenMenu(0);
        Assert.False(Named("NewGameButton") == null);
        Assert.Null(Named("ContinueGameButton"));
        // The run is dirtied first so that NewGame's reset of the grail, the unlocked levels and
        // the play time can be seen.
        gameManager.grailFound = true;
        gameManager.unlockedLevels[5] = true;
        gameManager.totalGameTime = 50;
        Host.RunFor(0.6f);
        menu.NewGame();
        RunUntilScene("Level0");
        Assert.False(gameManager.grailFound || gameManager.unlockedLevels[5]);
        Assert.Equal(0, gameManager.totalGameTime);
    }

    [Fact]
    public void MenuChangeLanguageAndQuit()
    {
        var menu = OpenMenu(0);
        // QuitGame only sets quitRequested, so the menu stays usable and ChangeLanguage can still
        // be tested afterwards.
        menu.QuitGame();
        Assert.True(Application.quitRequested);
        Host.RunFor(0.6f);
        menu.ChangeLanguage();
        RunUntilScene("LanguageSelect");
    }

    [Fact]
    public void J4_SettingsPanelShowsLocalizedPagesAndSavesSettings()
    {
        // Language 2 gives the German texts that are checked below.
        var menu = OpenMenu(2);
        Host.RunFor(0.6f);
        menu.Options();
        Assert.StartsWith("Sigi unterstützt", TextOf("SettingsText"));
        Assert.True(Named("SettingsPanel").GetComponent<Animator>().GetBool("Settings"));
        Assert.Equal("ControlsButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal("Aktuelle Einstellung: Einblenden", TextOf("CurrentSettings"));

        Host.RunFor(0.6f);
        // The hints page replaces the settings text and removes the button that hides touch
        // controls.
        menu.Hints();
        Assert.StartsWith("HAUPTAUFGABEN", TextOf("SettingsText"));
        Assert.Null(Named("HideTouchControlsButton"));

        // Each toggle writes touchScreenSettings straight away and rewrites the "current setting"
        // line.
        menu.HideTouchControls();
        Assert.Equal(0, PlayerPrefs.GetInt("touchScreenSettings"));
        Assert.Equal("Aktuelle Einstellung: Ausblenden", Find<MainMenu>().currentSettingsText.text);
        menu.ShowTouchControls();
        Assert.Equal(1, PlayerPrefs.GetInt("touchScreenSettings"));

        // Closing the panel clears the animator's Settings bool and moves focus back to
        // NewGameButton.
        menu.BackToMenu();
        Assert.False(Named("SettingsPanel").GetComponent<Animator>().GetBool("Settings"));
        Assert.Equal("NewGameButton", EventSystem.current.currentSelectedGameObject.name);

        // Windowed mode saves 0 and sets a 960 by 540 window.
        menu.SetFullScreen(false);
        Assert.Equal(0, PlayerPrefs.GetInt("SetFullScreen"));
        Assert.Equal((960, 540, false), (Screen.width, Screen.height, Screen.fullScreen));
        // The toggle is set first because SetScreenShake takes its value from shakeToggle.
        menu.shakeToggle.isOn = false;
        menu.SetScreenShake();
        Assert.Equal(0, PlayerPrefs.GetInt("ShakeScreen"));
        Assert.False(gameManager.ShakeScreen);
    }

    [Fact]
    public void J5_FadesDarkenPixelateAndSilenceThenSwitchAndFadeBackIn()
    {
        // One second after the level starts, the fade-in is done: the overlay is transparent and
        // disabled, pixelation is off, and the volume is back at 1.
        PlayLevel("Level3");
        var overlay = gameManager.GetComponent<Image>();
        var pixelation = Find<Pixelation>();
        Host.RunFor(1);
        Assert.True(overlay.color.a <= 0);
        Assert.False(overlay.enabled || pixelation.enabled);
        Assert.Equal(1f, AudioListener.volume);

        // Build index 2 is LevelSelect. At 0.25 seconds the fade is partway: the overlay alpha and
        // the volume are in between, and pixelation is active.
        gameManager.LoadSceneByIndex(2);
        Host.RunFor(0.25f);
        Assert.InRange(overlay.color.a, 0.1f, 0.9f);
        Assert.True(AudioListener.volume < 1);
        Assert.InRange(pixelation.BlockCount, 64, 467);
        RunUntilScene("LevelSelect");
        // The scene switches only once the overlay is fully opaque. It then fades back in, and
        // within a second the overlay is disabled again.
        Assert.True(overlay.color.a >= 1);
        Host.RunFor(1);
        Assert.False(overlay.enabled);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void J6_LevelMapMovesOnlyOntoUnlockedLevelsAndStartsTheChosenOne()
    {
        Host.Build(() => Scenes.GameManager());
        // Level 2 was played last and levels 1 to 3 are open, so door 3 is open and door 4 is
        // closed.
        gameManager.lastPlayedLevel = 2;
        gameManager.unlockedLevels[1] = gameManager.unlockedLevels[2] = gameManager.unlockedLevels[3] = true;
        gameManager.sigiFoundInLevels[2] = true;
        gameManager.currentCoins = 12;
        gameManager.currentLives = 4;
        Host.LoadScene("LevelSelect");
        Host.Frame();
        var marker = Named("SigiLevelSelect");
        // Markers sit 2 units apart per level: level 2 is at x 4 and level 3 at x 6.
        Assert.Equal(4f, marker.transform.position.x);
        Assert.Equal("12", TextOf("CoinText"));
        Assert.Equal("x4", TextOf("LivesText"));
        Assert.Equal("DoorOpen", Named("Door3").GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("DoorClosed", Named("Door4").GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("* Level 2 (English) *", TextOf("LevelsText"));
        Assert.False(Named("TouchButtons") != null);

        // After 1.5 seconds the marker has moved on from 4 to 6, and the touch buttons have
        // appeared.
        Host.RunFor(1.5f);
        Assert.Equal(6f, marker.transform.position.x, 1);
        Assert.NotNull(Named("TouchButtons"));
        // Right does not move from level 3 because level 4 is locked. Left goes back to level 2 at
        // x 4.
        input.Press("Right");
        Host.RunFor(0.5f);
        input.Release("Right");
        Assert.Equal(6f, marker.transform.position.x, 1);
        input.Press("Left");
        Host.RunFor(0.5f);
        input.Release("Left");
        Assert.Equal(4f, marker.transform.position.x, 1);
        // Fire starts the level under the marker, Level2, which is build index 5.
        input.Press("Fire");
        RunUntilScene("Level2");
        Assert.Equal(5, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MapRules_LastLevelIsCappedTheTunnelShowsPastFourteenAndLeftStopsAtZero()
    {
        Host.Build(() => Scenes.GameManager());
        // A lastPlayedLevel of 30 is capped, so the marker lands at 38, which is level 19 at 2
        // units per level. The tunnel shows because the level is past fourteen.
        gameManager.lastPlayedLevel = 30;
        Host.LoadScene("LevelSelect");
        Host.Frame();
        Assert.Equal(38f, Named("SigiLevelSelect").transform.position.x);
        Assert.True(Named("Tunnel") != null);

        // From level 0 the tunnel is hidden, and pressing Left keeps the marker at 0.
        gameManager.lastPlayedLevel = 0;
        Host.LoadScene("LevelSelect");
        Host.RunFor(1.2f);
        Assert.Null(Named("Tunnel"));
        input.Press("Left");
        Host.RunFor(0.3f);
        Assert.Equal(0f, Named("SigiLevelSelect").transform.position.x, 2);

        // A map one entry shorter than unlockedLevels, after Level19 is done.
        Host.SetBuilder("LevelSelect", () =>
        {
            Scenes.LevelSelect();
            var map = Object.FindObjectOfType<LevelSelectController>();
            // Take(20) keeps entries 0 to 19, so the unlocked level 20 has no map entry. The
            // marker must still settle at 38 with no error logged.
            map.theLevels = map.theLevels.Take(20).ToArray();
        });
        gameManager.unlockedLevels[20] = true;
        gameManager.lastPlayedLevel = 19;
        Host.LoadScene("LevelSelect");
        Host.RunFor(1.2f);
        Assert.Equal(38f, Named("SigiLevelSelect").transform.position.x);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void J7_DeleteAllKeysWipesPrefsAndTheEasySaveFolder()
    {
        // A random temp folder for each run keeps the folder this test deletes apart from other
        // runs.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ProgramTests" + Path.GetRandomFileName());
        Directory.CreateDirectory(ES2.defaultFolder);
        File.WriteAllText(Path.Combine(ES2.defaultFolder, "save.txt"), "1");
        PlayerPrefs.SetInt("bestScore", 9);

        // Build returns the added component, so the wipe is called on it directly.
        Build(() => Scenes.Add<DeleteAllKeys>("Reset")).DeleteAllPlayerPrefs();

        Assert.False(PlayerPrefs.HasKey("bestScore"));
        Assert.False(Directory.Exists(ES2.defaultFolder));
    }

    [Fact]
    public void J8_GameOverSavesTheFlagAndReturnsToTheMenuAfterASecond()
    {
        Host.Build(() =>
        {
            Scenes.GameManager();
            // The tracker is added so the test can check that it is gone once the way back to the
            // menu starts.
            Scenes.Add<ObjectsTrackingController>("Tracker");
        });
        // Language 4 gives the Spanish texts checked below.
        gameManager.SaveLanguageSetting(4);
        Host.LoadScene("GameOver");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("gameOver"));
        Assert.StartsWith("Te estás quedando corto de vidas?", TextOf("ScoreText"));
        Assert.Equal("Menú principal", TextOf("ButtonText"));

        var screen = Find<GameOver>();
        // At 0.5 seconds the screen is still GameOver and the tracker has been destroyed. A press
        // after a full second reaches MainMenu.
        screen.BackToMainMenu();
        Host.RunFor(0.5f);
        Assert.Equal("GameOver", scene);
        Assert.Null(Find<ObjectsTrackingController>());
        Host.RunFor(0.5f);
        screen.BackToMainMenu();
        RunUntilScene("MainMenu");
    }

    [Fact]
    public void J9_VictoryShowsTimeAndPercentageAndSavesTheBest()
    {
        Host.Build(() => Scenes.GameManager());
        // 3725.9 seconds is 3600 + 120 + 5 plus a fraction, shown as 01:02:05; bestTimeEver stores
        // the whole seconds, 3725.
        gameManager.totalGameTime = 3725.9f;
        // Nine caves and nine Sigis, together with the grail and the cross, give the 45% asserted
        // below.
        for (int i = 0; i < 9; i++) gameManager.cavesFound[i] = gameManager.sigiFoundInLevels[i] = true;
        gameManager.FoundHolyGrail();
        gameManager.FoundHolyCross();
        Host.LoadScene("GameWon");
        Host.Frame();

        Assert.Equal("Game time   01:02:05", TextOf("TimeTitle"));
        Assert.Equal("Well done, your final score is", TextOf("ScoreText"));
        Assert.Equal("45%", TextOf("PercentageText"));
        Assert.Equal(45, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(3725, PlayerPrefs.GetInt("bestTimeEver"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameOver"));
        Host.RunFor(1);
        Find<GameWon>().BackToMainMenu();
        RunUntilScene("MainMenu");
    }

    [Theory]
    [InlineData(0, 0, false, 1)]
    [InlineData(20, 21, true, 100)]
    public void PercentageIsKeptBetweenOneAndHundred(int caves, int sigis, bool relics, int expected)
    {
        Host.Build(() => Scenes.GameManager());
        for (int i = 0; i < caves; i++) gameManager.cavesFound[i] = true;
        for (int i = 0; i < sigis; i++) gameManager.sigiFoundInLevels[i] = true;
        gameManager.grailFound = gameManager.crossFound = gameManager.crownFound = gameManager.goldenLadyFound = relics;
        var percentage = Build(() => Scenes.Add<CalculateGamePercentage>("Stats"));
        // A Text is attached because CalculatePercentage writes its result there.
        percentage.percentageText = percentage.gameObject.AddComponent<Text>();
        percentage.CalculatePercentage();
        Assert.Equal(expected, gameManager.finalScore);
    }

    [Fact]
    public void J10_SharingOpensTheUrlWithTheEscapedTextAndScore()
    {
        Host.Build(() => Scenes.GameManager());
        gameManager.finalScore = 77;
        var share = Build(() => Scenes.Add<SocialShare>("Share"));

        // The score of 77 goes into the caption. The tweet text is form-encoded: spaces become +,
        // the comma becomes %2C and the colon becomes %3A.
        share.ShareScoreOnFacebook();
        Assert.Contains("caption=Check out my amazing Sigi hi-score! See if you can do better than: 77%", Application.lastOpenedURL);
        share.ShareScoreOnTwitter();
        Assert.StartsWith("http://twitter.com/intent/tweet?text=I+gave+my+very+best+fart+for+Melusina%2C+and+scored%3A+77", Application.lastOpenedURL);
        Assert.EndsWith("&lang=en", Application.lastOpenedURL);
    }

    [Fact]
    public void FirstLaunchOnATelevisionTurnsTouchControlsOff()
    {
        // The television flag is set before the first launch, so the defaults turn touch controls
        // off.
        AndroidJavaObject.television = true;
        Host.LoadScene("LanguageSelect");
        Assert.Equal(0, PlayerPrefs.GetInt("touchScreenSettings"));
        Assert.False(gameManager.touchSceenControls);
    }
}
