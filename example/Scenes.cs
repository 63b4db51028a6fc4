// What the game's scene files hold, in their plainest working form: the objects, names and field
// values that the scripts look up, with blank sprites and silent sounds. Unity builds these from
// its scene files; here the stand-in's Host builds them.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Pixelation.Scripts;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. UseBuildList pairs every scene name with the builder that
/// fills it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels 0 to 20. Level n sits at build index n + 3, so Level20 is at 23, GameOver at 24,
    /// GameWon at 25, Level0Bonus at 26, Level20Bonus at 46 and LevelXBonus at 47.
    /// </summary>
    public const int LevelCount = 21;
    /// <summary>
    /// The order matters: Localized and the language buttons both follow it, so index 0 is English
    /// everywhere.
    /// </summary>
    public static readonly string[] Languages = { "English", "French", "German", "Luxembourgish", "Spanish", "Portuguese" };

    /// <summary>Build index 0 LanguageSelect, 1 MainMenu, 2 LevelSelect, a level at its number + 3,
    /// then the end screens and the bonus levels.</summary>
    public static void UseBuildList()
    {
        var scenes = new List<(string, Action)> { ("LanguageSelect", LanguageSelect), ("MainMenu", MainMenu), ("LevelSelect", LevelSelect) };
        for (int i = 0; i < LevelCount; i++)
        {
            // A fresh copy per pass, because a lambda that captured i itself would read its final
            // value, 21, in every level builder.
            int level = i;
            scenes.Add(("Level" + level, () => Level(level)));
        }
        scenes.Add(("GameOver", GameOver));
        scenes.Add(("GameWon", GameWon));
        for (int i = 0; i < LevelCount; i++)
        {
            int level = i;
            scenes.Add(("Level" + level + "Bonus", () => Level(level, true)));
        }
        // The secret bonus is built with level 19's bonus layout, so it has a BonusLevelExit and
        // no LevelEnd.
        scenes.Add(("LevelXBonus", () => Level(19, true)));
        Host.SetBuildList(scenes.ToArray());
    }

    /// <summary>
    /// Creates a root object with the given name and returns the new component, not the object.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static Text Label(string name, GameObject parent = null)
    {
        // With a parent, the label becomes a child object under that name. Otherwise it is a root
        // object.
        var go = parent == null ? new GameObject(name) : Host.Child(parent, name);
        return go.AddComponent<Text>();
    }

    static Button MenuButton(string name)
    {
        var button = Add<Button>(name);
        // Each button's caption is a child named Text. Program.Show prints it under the button's
        // name.
        Label("Text", button.gameObject);
        return button;
    }

    /// <summary>
    /// One entry per language, in Languages order. For example, "Level 3" gives "Level 3
    /// (English)", "Level 3 (French)" and so on, six entries in all.
    /// </summary>
    static string[] Localized(string text) => Languages.Select(l => text + " (" + l + ")").ToArray();

    public static GameManager GameManager()
    {
        // Only LanguageSelect calls this builder; no other scene builder here creates a
        // GameManager. The run in Program therefore reads GameManager.instance through the one
        // made in the first scene.
        var go = new GameObject("GameManager");
        go.AddComponent<Image>().enabled = false;
        return go.AddComponent<GameManager>();
    }

    public static void LanguageSelect()
    {
        GameManager();
        Add<EventSystem>("EventSystem");
        var controller = Add<LanguageController>("LanguageController");
        controller.gameObject.AddComponent<AudioSource>();
        // One plain button object per language, for example EnglishButton at index 0.
        controller.buttons = Languages.Select(l => new GameObject(l + "Button")).ToArray();
    }

    public static void MainMenu()
    {
        Add<EventSystem>("EventSystem");
        var menu = Add<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        menu.alternativeSound = menu.gameObject.AddComponent<AudioSource>();
        menu.animatedButtonInstructions = Label("ButtonInstructions");
        menu.baselineTextHolder = Label("Baseline");
        menu.startButton = MenuButton("NewGameButton");
        menu.continueButton = MenuButton("ContinueGameButton");
        // The continue button starts hidden; the menu script decides whether to show it.
        menu.continueButton.gameObject.SetActive(false);
        menu.optionsButton = MenuButton("OptionsButton");
        menu.controlsButton = MenuButton("ControlsButton");
        menu.quitButton = MenuButton("QuitButton");
        menu.hintsButton = MenuButton("HintsButton");
        menu.languageButton = MenuButton("LanguageButton");
        menu.hideTouchControlsButton = MenuButton("HideTouchControlsButton");
        menu.showTouchControlsButton = MenuButton("ShowTouchControlsButton");
        menu.currentSettingsText = Label("CurrentSettings");
        menu.creditsText = Label("Credits");
        menu.clouds = new GameObject("Clouds");
        menu.theControllerInstructions = new GameObject("ControllerInstructions");
        menu.xboxControllerInstructions = new GameObject("XboxControllerInstructions");
        // The settings panel carries an Animator, so the menu can play its animations.
        menu.settingsPanel = Add<Animator>("SettingsPanel").gameObject;
        menu.settingsText = Label("SettingsText");
        menu.fullScreenToggle = Add<Toggle>("FullScreenToggle");
        menu.toggleButtonText = Label("FullScreenText");
        menu.shakeToggle = Add<Toggle>("ShakeToggle");
    }

    public static Camera Camera()
    {
        var camera = Add<Camera>("Main Camera");
        // The camera sits at z -10, in front of the 2D scene at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<ProCamera2D>();
        // This turns on the right boundary, but RightBoundary keeps its default value here.
        camera.gameObject.AddComponent<ProCamera2DNumericBoundaries>().UseRightBoundary = true;
        camera.gameObject.AddComponent<ProCamera2DShake>();
        camera.gameObject.AddComponent<Pixelation>();
        camera.gameObject.AddComponent<CameraController>();
        return camera;
    }

    public static void LevelSelect()
    {
        Camera();
        var map = Add<LevelSelectController>("SigiLevelSelect");
        map.gameObject.AddComponent<AudioSource>();
        // With a smoothing of 10, the level marker glides toward the selected level position
        // rather than jumping there.
        map.smoothing = 10;
        map.theLevels = Enumerable.Range(0, LevelCount).Select(i => new GameObject("LevelPosition" + i).transform).ToArray();
        // The level positions are 2 units apart: Level0 at x 0, Level5 at 10, Level20 at 40.
        for (int i = 0; i < LevelCount; i++) map.theLevels[i].position = new Vector3(i * 2, 0, 0);
        map.tunnel = new GameObject("Tunnel");
        map.pausePanel = new GameObject("PausePanel");
        // The pause panel starts hidden.
        map.pausePanel.SetActive(false);
        map.levelsText = Label("LevelsText");
        map.coinText = Label("CoinText");
        map.livesText = Label("LivesText");
        var closed = new Sprite("DoorClosed");
        var open = new Sprite("DoorOpen");
        var bossOpen = new Sprite("BossDoorOpen");
        for (int i = 0; i < LevelCount; i++)
        {
            var door = Add<LevelDoor>("Door" + i);
            // Each door stands on its level's map position.
            door.transform.position = map.theLevels[i].position;
            door.myLevelNumber = i;
            // Doors 5, 10, 15 and 20 are boss doors. Door 0 is excluded even though 0 % 5 is 0.
            door.isBossDoor = i % 5 == 0 && i > 0;
            door.doorBottomClosed = closed;
            door.doorBottomOpen = open;
            door.bossDoorBottomOpen = bossOpen;
            // The door's sprite lives on a child object. Program reads it with
            // GetComponentInChildren to print each door's state.
            door.doorBottom = Host.Child(door.gameObject, "DoorBottom").AddComponent<SpriteRenderer>();
            door.levelTitles = Localized("Level " + i);
        }
        Add<MapClouds>("Cloud").speed = 1;
        var touch = Add<TouchControlsActive>("TouchControls");
        touch.myTouchControls = new GameObject("TouchButtons");
        // The touch buttons start hidden; TouchControlsActive decides whether to show them.
        touch.myTouchControls.SetActive(false);
    }

    /// <summary>A prefab that only shows itself for a while, as the game's particle prefabs do.</summary>
    public static GameObject Effect(string name, float lifetime = 1)
    {
        // The prefab removes its spawned copies after lifetime seconds, 1 by default.
        var prefab = Host.Prefab(name);
        prefab.AddComponent<DestroyOverTime>().lifeTime = lifetime;
        return prefab;
    }

    public static GameObject Bullet(string name)
    {
        var prefab = Host.Prefab(name);
        prefab.tag = "Bullet";
        // With a gravity scale of 0, a bullet flies straight at bulletSpeed instead of falling.
        prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<SpriteRenderer>();
        var bullet = prefab.AddComponent<BulletController>();
        bullet.bulletSpeed = 20;
        bullet.damageToGive = 1;
        bullet.sprayRange = 2;
        // The blast and splash effects are prefabs built with Effect, so they vanish after 1
        // second.
        bullet.particlesBlast = Effect("BulletBlast");
        bullet.waterSplash = Effect("WaterSplash");
        return prefab;
    }

    public static PlayerController Player()
    {
        // PlayerController.Start fetches the Rigidbody2D, Animator and SpriteRenderer from this
        // same object, so all three are added here.
        var player = Add<PlayerController>("Sigi");
        var go = player.gameObject;
        go.tag = "Player";
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        player.moveSpeed = 8;
        player.jumpSpeed = 15;
        player.knockBackForce = 5;
        player.knockBackLength = 0.3f;
        player.fartSound = Host.Child(go, "FartSound").AddComponent<AudioSource>();
        // Four bullet prefabs, Bullet0 to Bullet3. PlayerController fires bullets[activeWeapon],
        // which covers weapon numbers 0 to 3, the range the LevelManager below allows.
        player.bullets = Enumerable.Range(0, 4).Select(i => Bullet("Bullet" + i)).ToArray();
        player.firePoint = Host.Child(go, "FirePoint").transform;
        // The fire point is a child at local x 0.8. When the hero flips to a scale x of -1, it is
        // mirrored to the other side.
        player.firePoint.localPosition = new Vector3(0.8f, 0.3f, 0);
        player.thunder = Host.Child(go, "Thunder");
        player.thunder.SetActive(false);
        var stompBox = Host.Child(go, "StompBox");
        // The stomp box is a tagged child with its own collider, camera shake and bounce.
        stompBox.tag = "StompBox";
        stompBox.AddComponent<BoxCollider2D>();
        stompBox.AddComponent<ShakeCameraController>().shakeAmount = 0.3f;
        var stomp = stompBox.AddComponent<StompEnemy>();
        stomp.bounceForce = 12;
        stomp.stompParticle = Effect("StompParticle");
        return player;
    }

    static AudioSource Sound(string name, GameObject owner)
    {
        return Host.Child(owner, name).AddComponent<AudioSource>();
    }

    public static Coin Coin(string name, float x)
    {
        var coin = Add<Coin>(name);
        // Coins stand on the line y 0 at the given x.
        coin.transform.position = new Vector3(x, 0, 0);
        coin.collectSpeed = 30;
        coin.gameObject.AddComponent<Animator>();
        coin.gameObject.AddComponent<BoxCollider2D>();
        return coin;
    }

    /// <summary>A level: the level end, the hero, its HUD and LevelManager, camera, music, the
    /// Sigi bubbles, a bonus cave entrance, coins and the ground. A bonus level has its exit too.</summary>
    public static void Level(int number, bool bonus = false)
    {
        // Level20 ends through its boss's cutscene and a bonus level through its exit. The level
        // end is built first, so that its Start has moved it before the camera's Start reads it.
        if (number < LevelCount - 1 && !bonus)
        {
            // The level end stands at x 60, well inside the ground's span.
            var end = Add<LevelEnd>("LevelEnd");
            end.transform.position = new Vector3(60, 0, 0);
            end.waitToMove = 0.5f;
            end.waitToFart = 1;
            end.signAnim = end.gameObject.AddComponent<Animator>();
            end.chimneyAnim = Host.Child(end.gameObject, "Chimney").AddComponent<Animator>();
            end.chipVanParticle = Effect("ChipVanParticle");
            end.signSound = Sound("SignSound", end.gameObject);
            end.blingSound = Sound("BlingSound", end.gameObject);
            end.fireWorksSource = Host.Child(end.gameObject, "FireWorksSource").transform;
            end.gameObject.AddComponent<ShakeCameraController>().shakeAmount = 0.8f;
            end.gameObject.AddComponent<BoxCollider2D>();
        }
        // The camera and the hero are built after the level end, as the comment above requires.
        Camera();
        var player = Player();
        var ground = Add<BoxCollider2D>("Ground");
        ground.tag = "Ground";
        ground.gameObject.layer = LayerMask.NameToLayer("Ground");
        // A box 400 wide and 1 high centred at (100, -1): it spans x -100 to 300, and its top is
        // at y -0.5.
        ground.size = new Vector2(400, 1);
        ground.transform.position = new Vector3(100, -1, 0);

        var manager = Add<LevelManager>("LevelManager");
        var go = manager.gameObject;
        manager.waitToRespawn = 2;
        manager.maxHealth = 3;
        manager.minLevelWeapon = 0;
        manager.maxLevelWeapon = 3;
        manager.heartFull = new Sprite("HeartFull");
        manager.heartEmpty = new Sprite("HeartEmpty");
        manager.heart1 = Add<Image>("Heart1");
        manager.heart2 = Add<Image>("Heart2");
        manager.heart3 = Add<Image>("Heart3");
        manager.coinText = Label("CoinText");
        manager.scaleCoinsText = manager.coinText.gameObject.AddComponent<ScaleEffect>();
        manager.livesText = Label("LivesText");
        manager.scaleLivesText = manager.livesText.gameObject.AddComponent<ScaleEffect>();
        manager.speechText = Label("SpeechText");
        manager.coinSound = Sound("CoinSound", go);
        manager.hurtPlayerSound = Sound("HurtSound", go);
        manager.healthUpSound = Sound("HealthUpSound", go);
        manager.collected4Sigis = Sound("Collected4SigisSound", go);
        manager.bonusEnter = Sound("BonusEnterSound", go);
        manager.livesSound = Sound("LivesSound", go);
        manager.killPlaneDeathSound = Sound("KillPlaneDeathSound", go);
        manager.gameOverJingle = Sound("GameOverJingle", go);
        manager.thunderPanel = new GameObject("ThunderPanel");
        manager.thunderPanel.SetActive(false);
        manager.bonusLevelEnter = Add<BoxCollider2D>("BonusLevelEnter").gameObject;
        var deadSigi = Effect("DeadSigi");
        // This prefab is assigned by field name through Host.SetField, not by direct assignment
        // like the fields above.
        Host.SetField(manager, "deadSigiPrefab", deadSigi);
        // The coin counter sits at y 12, the same height as the Sigi bubbles below.
        new GameObject("CoinUI").transform.position = new Vector3(0, 12, 0);
        // The bonus exit point is set at x 30.
        new GameObject("BonusLevelExitPointDef").transform.position = new Vector3(30, 0, 0);

        // Four bubbles with indices 0 to 3, each with its own letter sprite, sitting at x -6 to
        // -3.
        for (int i = 0; i < 4; i++)
        {
            var bubble = Add<SigiBonusUI>("Sigi" + i);
            bubble.gameObject.AddComponent<Image>();
            bubble.gameObject.AddComponent<AudioSource>();
            bubble.myIndex = i;
            bubble.bonusSprite = new Sprite("SigiLetter" + i);
            bubble.collectSpeed = 20;
            bubble.livesToGive = 1;
            bubble.transform.position = new Vector3(-6 + i, 12, 0);
        }

        var music = Add<MusicController>("Music");
        // Three day-time tracks, DayTimeMusic0 to DayTimeMusic2.
        music.levelMusic = Enumerable.Range(0, 3).Select(i => Sound("DayTimeMusic" + i, music.gameObject)).ToArray();
        music.stingerMusic = Sound("Stinger", music.gameObject);
        music.alternativeLevelMusic = Sound("AlternativeMusic", music.gameObject);
        music.useDayTime = true;

        // The tracking controller is a prefab, and the spawner is handed it to create.
        var tracking = Host.Prefab("ObjectsTrackingController");
        tracking.AddComponent<ObjectsTrackingController>();
        Add<TrackingControllerSpawner>("TrackingControllerSpawner").trackingController = tracking;

        var touch = Add<TouchControlsActive>("TouchControls");
        touch.myTouchControls = new GameObject("TouchButtons");
        touch.myTouchControls.SetActive(false);

        Coin("Coin0", 5);
        Coin("Coin1", 6);

        // A bonus level gets the exit that PlayerController recognizes by the name BonusLevelExit,
        // at x 20. Any other level gets a cave entrance at x 10.
        if (bonus)
        {
            Add<BoxCollider2D>("BonusLevelExit").transform.position = new Vector3(20, 0, 0);
        }
        else
        {
            Add<BoxCollider2D>("CaveBonusEntranceLeft").transform.position = new Vector3(10, 0, 0);
        }
    }

    public static void GameOver()
    {
        var screen = Add<GameOver>("GameOver");
        screen.gameObject.AddComponent<AudioSource>();
        screen.scoreTextUI = Label("ScoreText");
        screen.buttonText = Label("ButtonText");
    }

    public static void GameWon()
    {
        // A single GameWon object carries both CalculateGamePercentage and the GameWon screen,
        // each with its own labels.
        var percentage = new GameObject("GameWon").AddComponent<CalculateGamePercentage>();
        percentage.percentageText = Label("PercentageText");
        percentage.gameObject.AddComponent<AudioSource>();
        var won = percentage.gameObject.AddComponent<GameWon>();
        won.scoreTextUI = Label("ScoreText");
        won.buttonText = Label("ButtonText");
        won.timeTitle = Label("TimeTitle");
    }
}
