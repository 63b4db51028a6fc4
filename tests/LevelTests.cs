/*
 * Drives the hero, HUD, checkpoints, pickups, treasure boxes, bonus caves, cannon and level end
 * through whole-scene runs. Each test uses PlayLevel or a hand-built GameManager, then the Host to
 * fake input, contacts and elapsed time. The treasure box and bonus cave test replaces the Level3
 * and Level3Bonus builders with SetBuilder before loading, so both scenes it travels between carry
 * its extra objects. Many expected values build on what PlayLevel sets: 3 lives and no coins.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Right and Left set x velocity to 8 and -8 and flip the scale; releasing both stops the hero.
    /// </summary>
    [Fact]
    public void J12_TheHeroMovesJumpsOnlyFromTheGroundAndFiresTheFacingWay()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var ground = Named("Ground");

        input.Press("Right");
        Host.Frame();
        Assert.Equal(8f, player.myRigidBody.velocity.x);
        Assert.Equal(1f, player.transform.localScale.x);
        input.Release("Right");
        input.Press("Left");
        Host.Frame();
        Assert.Equal(-8f, player.myRigidBody.velocity.x);
        Assert.Equal(-1f, player.transform.localScale.x);
        input.Release("Left");
        Host.Frame();
        Assert.Equal(0f, player.myRigidBody.velocity.x);

        // A jump pressed before any ground contact is expected to have no effect, leaving the hero
        // falling with a negative y velocity.
        input.Press("Jump");
        Host.Frame();
        Assert.True(player.myRigidBody.velocity.y < 0);
        input.Release("Jump");
        // Walking from one piece of ground onto the next, then off the first.
        var nextGround = Build(() => new GameObject("NextGround") { tag = "Ground" });
        nextGround.AddComponent<BoxCollider2D>();
        // After these three messages the hero still counts as grounded, so the next jump gives the
        // full y velocity of 15.
        Host.Contact(player.gameObject, ground, "OnCollisionEnter2D");
        Host.Contact(player.gameObject, nextGround, "OnCollisionEnter2D");
        Host.Contact(player.gameObject, ground, "OnCollisionExit2D");
        input.Press("Jump");
        Host.Frame();
        Assert.Equal(15f, player.myRigidBody.velocity.y);

        // The hero still faces left from the last Left press, so the bullet is expected to spawn
        // left of it and fly left.
        input.Press("Fire");
        Host.Frames(2);
        var bullet = Find<BulletController>();
        Assert.True(bullet.transform.position.x < player.transform.position.x);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    /// <summary>
    /// Sets a checkpoint, then deals two small hits and a fatal one, and times the respawn sequence
    /// against RunFor.
    /// </summary>
    [Fact]
    public void J13_AfterDeathTheHeroRespawnsAtTheCheckpointWithObjectsReset()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        var rock = Spawn<ResetOnRespawn>("Rock", 5, 5);
        var checkpoint = Spawn<CheckpointController>("Checkpoint", 20);
        checkpoint.gameObject.AddComponent<SpriteRenderer>();
        checkpoint.gameObject.AddComponent<AudioSource>();
        Host.Frame();
        // The rock is moved after its Start, and after the respawn it is expected to be back at
        // (5, 5).
        rock.transform.position = new Vector3(9, 9, 0);
        Touch(player, checkpoint);

        // Two calls of 1 leave health at 2, the hurt sound plays, and the hero cannot move until
        // 0.5 seconds have passed.
        manager.HurtPlayer(1);
        manager.HurtPlayer(1);
        Assert.Equal(2, manager.currentHealth);
        Assert.False(player.canMove);
        Assert.True(manager.hurtPlayerSound.isPlaying);
        Host.RunFor(0.5f);
        Assert.True(player.canMove);

        // A hit of 2 on 2 health costs a life, hides the hero and leaves a DeadSigi clone. About
        // 2.2 seconds later the hero is back at the checkpoint's x 20 with full hearts and the
        // rock reset.
        manager.HurtPlayer(2);
        Assert.Equal(2, manager.currentLives);
        Assert.False(player.gameObject.activeSelf);
        Assert.NotNull(Named("DeadSigi(Clone)"));
        Host.RunFor(2.2f);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(20f, player.transform.position.x);
        Assert.Equal(new Vector3(5, 5, 0), rock.transform.position);
        Assert.Equal(manager.heartFull, manager.heart3.sprite);
        // The respawn then sets the Thunder trigger and a SigiRespawn shake. After 1.5 more
        // seconds the hero can move and is no longer invincible.
        Host.RunFor(0.6f);
        Assert.Contains("Thunder", player.myAnimator.triggers);
        Assert.Contains("SigiRespawn", Find<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>().shaken);
        Host.RunFor(1.5f);
        Assert.True(player.canMove);
        Assert.False(player.invincible);
    }

    /// <summary>A treasure box on the ground, three units right of the hero's start, with its
    /// items and the parts it looks up.</summary>
    static TreasureBoxController TreasureBox(TreasureBoxController box, int hits)
    {
        // Fill runs first so every empty inspector field exists before the extra components and
        // values below are set.
        box.Fill();
        box.transform.position = new Vector3(3, 0, 0);
        // A collider is added only when the box has none, so a box from Spawn keeps the one Spawn
        // gave it.
        if (box.GetComponent<BoxCollider2D>() == null) box.gameObject.AddComponent<BoxCollider2D>();
        box.gameObject.AddComponent<Rigidbody2D>();
        box.gameObject.AddComponent<SpriteRenderer>();
        box.gameObject.AddComponent<AudioSource>();
        box.gameObject.AddComponent<ShakeCameraController>();
        box.gameObject.AddComponent<ObjectLifeTracker>();
        box.hitsUntilOpen = hits;
        box.grounded = true;
        // Twenty treasure effects, named Treasure0 to Treasure19.
        box.allTreasures = Enumerable.Range(0, 20).Select(i => Scenes.Effect("Treasure" + i)).ToArray();
        return box;
    }

    /// <summary>
    /// Opens a box in Level3, goes through the bonus cave and back, and expects the box, the
    /// entrance, the cave sound and its particles to stay gone.
    /// </summary>
    [Fact]
    public void J17_AnOpenedTreasureBoxStaysGoneAfterTheBonusCave()
    {
        // Both builders are set before PlayLevel and run on every load of their scene, including
        // the return to Level3 checked below.
        Host.SetBuilder("Level3", () =>
        {
            Scenes.Level(3);
            TreasureBox(Scenes.Add<TreasureBoxController>("TreasureBox"), 1);
            var entrance = Scenes.Add<CaveEntranceAfterBonus>("CaveEntranceLeft");
            entrance.openEntrance = Host.Prefab("OpenEntrance");
            entrance.textOnceDone = Host.Prefab("TextOnceDone");
            var caveSound = Scenes.Add<DontPlayCaveSound>("CaveSound");
            caveSound.gameObject.AddComponent<AudioSource>();
            caveSound.theParticles = new[] { Host.Child(caveSound.gameObject, "CaveParticles").AddComponent<ParticleSystem>() };
        });
        Host.SetBuilder("Level3Bonus", () =>
        {
            Scenes.Level(3, true);
            Scenes.Add<CavesCam>("CavesCam").transform.position = new Vector3(50, 5, 0);
        });
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        input.Press("Fire");
        Host.Frames(2);
        var box = Find<TreasureBoxController>();
        Touch(Find<BulletController>(), box);
        // After one bullet hit and a landing, hitsUntilOpen is expected to read 10.
        Touch(box, Named("Ground").transform, "OnCollisionEnter2D");
        Assert.Equal(10, box.hitsUntilOpen);

        // Touching BonusLevelEnter leads to Level3Bonus, where object tracking is off and the
        // camera's OffsetX is 0.5.
        Touch(player, Named("BonusLevelEnter").transform);
        RunUntilScene("Level3Bonus");
        Assert.False(gameManager.objectsCanBeTracked);
        Assert.Equal(0.5f, Find<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().OffsetX);
        Touch(Find<PlayerController>(), Named("BonusLevelExit").transform);
        RunUntilScene("Level3");

        // The exit returns the hero to Level3 at x 30, with the cave marked found.
        Assert.Equal(30f, Find<PlayerController>().transform.position.x);
        Assert.True(gameManager.caveFoundInCurrentLevel);
        // The removals are checked one frame after the return.
        Host.Frame();
        Assert.Null(Named("TreasureBox"));
        Assert.Null(Named("BonusLevelEnter"));
        Assert.Null(Named("CaveEntranceLeft"));
        Assert.NotNull(Named("OpenEntrance(Clone)"));
        Assert.NotNull(Named("TextOnceDone(Clone)"));
        Assert.False(Named("CaveSound").GetComponent<AudioSource>().enabled);
        Assert.Null(Named("CaveParticles"));
    }

    /// <summary>
    /// From Level19Bonus the enter object leads to LevelXBonus, and coming back sets
    /// fromBonusLevelX but not fromBonusLevel.
    /// </summary>
    [Fact]
    public void BonusRules_TheSecretCaveIsEnteredFromABonusLevelAndLeftBackToIt()
    {
        Host.Build(() => Scenes.GameManager());
        gameManager.ResetLevelData();
        gameManager.currentLives = 3;
        Host.LoadScene("Level19Bonus");
        Host.Frame();
        Touch(Find<PlayerController>(), Named("BonusLevelEnter").transform);
        RunUntilScene("LevelXBonus");
        Assert.False(gameManager.objectsCanBeTracked);
        Touch(Find<PlayerController>(), Named("BonusLevelExit").transform);
        RunUntilScene("Level19Bonus");
        Assert.True(gameManager.fromBonusLevelX);
        Assert.False(gameManager.fromBonusLevel);
    }

    [Fact]
    public void J18_TreasureBoxOpensOnTheLandingAfterItsLastHitAndTheStashNeedsAFastStomp()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var ground = Named("Ground").transform;
        var box = TreasureBox(Spawn<TreasureBoxController>("TreasureBox"), 2);
        box.jumpForce = 3;
        Host.Frame();
        var bullet = Spawn<BoxCollider2D>("Shot");
        bullet.tag = "Bullet";

        // Two hits before any landing count only once, leaving hitsUntilOpen at 1 of 2. After a
        // landing, the last hit brings it to 0 and launches the box at 9, three times its
        // jumpForce of 3.
        Touch(bullet, box);
        Assert.Equal(3f, box.GetComponent<Rigidbody2D>().velocity.y);
        Touch(bullet, box);
        Assert.Equal(1, box.hitsUntilOpen);
        Touch(box, ground, "OnCollisionEnter2D");
        Touch(bullet, box);
        Assert.Equal(9f, box.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(0, box.hitsUntilOpen);
        // The landing after the last hit shows the open sprite and moves the box to Inactive. It
        // spills at least two Treasure effects, none named after the hero's active weapon index.
        Touch(box, ground, "OnCollisionEnter2D");
        Assert.Equal(box.treasureBoxOpen, box.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(LayerMask.NameToLayer("Inactive"), box.gameObject.layer);
        Assert.Null(Named("Treasure" + player.activeWeapon + "(Clone)"));
        Assert.True(Object.FindObjectsOfType<DestroyOverTime>().Count(d => d.name.StartsWith("Treasure")) >= 2);

        // The stash pays only for a fast stomp: a downward speed of 2 gives no coins, while 8
        // gives between 5 and 14 coins and bounces the hero up at 10.
        var stash = Spawn<SecretCoinSpawner>("Stash", 8).Fill();
        stash.gameObject.AddComponent<AudioSource>();
        stash.gameObject.AddComponent<ShakeCameraController>();
        stash.gameObject.AddComponent<ObjectLifeTracker>();
        stash.coin = Scenes.Effect("StashCoin");
        Host.Frame();
        var stompBox = Named("StompBox").transform;
        player.myRigidBody.velocity = new Vector2(0, -2);
        Touch(stompBox, stash);
        Assert.Null(Named("StashCoin(Clone)"));
        player.myRigidBody.velocity = new Vector2(0, -8);
        Touch(stompBox, stash);
        Assert.InRange(Object.FindObjectsOfType<DestroyOverTime>().Count(d => d.name == "StashCoin(Clone)"), 5, 14);
        Assert.Equal(10f, player.myRigidBody.velocity.y);

        // The stash and the box both carry an ObjectLifeTracker, and KillObjects is expected to
        // remove both within a frame.
        Find<ObjectsTrackingController>().KillObjects();
        Host.Frame();
        Assert.Null(Named("Stash"));
        Assert.Null(Named("TreasureBox"));
    }

    /// <summary>
    /// Language 3 is saved and loaded before Level3 loads; the strings below show it selects
    /// Luxembourgish.
    /// </summary>
    [Fact]
    public void J19_RelicsAreSavedAndCountedAndTextsFollowTheLanguage()
    {
        Host.Build(() => Scenes.GameManager());
        gameManager.SaveLanguageSetting(3);
        gameManager.LoadLanguageSettings();
        gameManager.ResetLevelData();
        gameManager.currentLives = 3;
        Host.LoadScene("Level3");
        Host.Frame();
        var manager = Find<LevelManager>();

        // After the four relics, the apple and SaveProgress, each key reads 1, and
        // CalculatePercentage then gives a finalScore of 3.
        gameManager.FoundHolyGrail();
        gameManager.FoundHolyCross();
        gameManager.FoundHolyCrown();
        gameManager.FoundGoldenLady();
        gameManager.EatAnApple();
        gameManager.SaveProgress();
        foreach (var key in new[] { "grailFound", "crossFound", "crownFound", "goldenLadyFound", "appleEaten" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        var stats = Spawn<CalculateGamePercentage>("Stats");
        stats.percentageText = stats.gameObject.AddComponent<Text>();
        stats.CalculatePercentage();
        Assert.Equal(3, gameManager.finalScore);

        // SetPouletText writes its fixed line into SpeechText and records that it was shown.
        manager.SetPouletText();
        Assert.Equal("D'Mamma seet ëmmer, gehei net mam Poulet!", TextOf("SpeechText"));
        Assert.True(gameManager.pouletTextDisplayed);

        // Fill gives each string[] field one entry per language, field name plus language, so the
        // selected entry reads "textToDisplay Luxembourgish". The label gets the bare language
        // names through SetField instead.
        var sign = Spawn<SignText>("Sign").Fill();
        sign.theTextfield = sign.gameObject.AddComponent<Text>();
        var speech = Spawn<SpeechTextContent>("Speech").Fill();
        var label = Spawn<Text>("Label");
        Host.SetField(label.gameObject.AddComponent<TextByLanguage>(), "textToDisplay", Scenes.Languages);
        var legend = Spawn<ControllerLegend>("Legend").Fill();
        legend.gameObject.AddComponent<Text>();
        Host.Frame();
        // Touching the speech object is what puts its text into SpeechText.
        Touch(Find<PlayerController>(), speech);

        Assert.Equal("textToDisplay Luxembourgish", sign.theTextfield.text);
        Assert.Equal("textToDisplay Luxembourgish", TextOf("SpeechText"));
        Assert.Equal("Luxembourgish", label.text);
        Assert.Equal("instructionsText Luxembourgish", legend.GetComponent<Text>().text);
    }

    [Fact]
    public void J20_TheCannonHidesLaunchesRedirectsAndLandsTheHero()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var canon = Spawn<CanonController>("Canon", 5).Fill();
        canon.gameObject.AddComponent<Animator>();
        canon.gameObject.AddComponent<AudioSource>();
        canon.gameObject.AddComponent<ShakeCameraController>();
        canon.followPlayerBullet = Scenes.Effect("FollowBullet");
        var target1 = Spawn<CanonTarget>("Target1", 15, 10);
        var target2 = Spawn<CanonTarget2>("Target2", 25, 0);
        canon.myTarget1 = target1.transform;
        target1.myTarget2 = target2.transform;
        Host.Frame();

        // Touching the cannon hides the hero at the cannon's x 5 and takes away control.
        Touch(player, canon);
        Assert.Equal(0f, player.playerSprite.color.a);
        Assert.Equal(5f, player.transform.position.x);
        Assert.False(player.canMove);
        // After a second the hero is shown again and marked as firing, and 0.2 seconds later it
        // sits on Target1 at (15, 10).
        Host.RunFor(1);
        Assert.True(player.canonFiring);
        Assert.Equal(1f, player.playerSprite.color.a);
        Host.RunFor(0.2f);
        Assert.Equal(new Vector3(15, 10, 0), player.transform.position);
        // Touching Target1 moves the hero on to Target2 at (25, 0) within 0.2 seconds.
        Touch(player, target1);
        Host.RunFor(0.2f);
        Assert.Equal(new Vector3(25, 0, 0), player.transform.position);
        // Target2's contact ends the cannon flight and gives control back.
        Touch(player, target2);
        Assert.False(player.canonFiring);
        Assert.True(player.canMove);
    }

    /// <summary>
    /// Level0 is expected to use dayTime 2 and start with full hearts, 0 coins and x3 lives.
    /// </summary>
    [Fact]
    public void J11_HudShowsHealthCoinsAndLivesAndClearsTheSpeech()
    {
        PlayLevel("Level0");
        var manager = Find<LevelManager>();
        Assert.Equal(2, manager.dayTime);
        Assert.Equal(manager.heartFull, manager.heart3.sprite);
        Assert.Equal("0", TextOf("CoinText"));
        Assert.Equal("x3", TextOf("LivesText"));

        // A coin raises the counter's scale above 1, and it is back to 1 within 0.3 seconds.
        manager.AddCoins();
        Assert.Equal("1", TextOf("CoinText"));
        Assert.True(Named("CoinText").transform.localScale.x > 1);
        Host.RunFor(0.3f);
        Assert.Equal(1f, Named("CoinText").transform.localScale.x);

        // After losing 2, AddHealth(5) stops at 3.
        manager.HurtPlayer(2);
        Assert.Equal(manager.heartEmpty, manager.heart2.sprite);
        manager.AddHealth(5);
        Assert.Equal(3, manager.currentHealth);

        // Speech text stays for at least 3.5 seconds and is cleared by 4.
        manager.textToDisplay = "Hello";
        manager.UpdateSpeechText();
        Assert.Equal("Hello", TextOf("SpeechText"));
        Host.RunFor(3.5f);
        Assert.Equal("Hello", TextOf("SpeechText"));
        Host.RunFor(0.5f);
        Assert.Equal("", TextOf("SpeechText"));
    }

    [Fact]
    public void HudRules_HundredCoinsGiveALifeAndLivesStopAt999()
    {
        PlayLevel("Level3");
        var manager = Find<LevelManager>();
        // Health is lowered first to show that the hundredth coin also refills it. Adding one coin
        // to 99 wraps the count to 0, raises lives to x4 and sets health to 3.
        manager.HurtPlayer(2);
        Host.RunFor(0.5f);
        manager.coinCount = 99;
        manager.AddCoins();
        Assert.Equal(0, manager.coinCount);
        Assert.Equal("x4", TextOf("LivesText"));
        Assert.Equal(3, manager.currentHealth);
        Assert.Equal(4, gameManager.currentLives);

        manager.currentHealth = 4;
        manager.UpdateHeartMeter();
        Assert.Equal(manager.heartEmpty, manager.heart1.sprite);
        // Lives stop at 999, and AddHealth(-5) stops health at 0.
        manager.currentLives = 999;
        manager.AddLives(1);
        Assert.Equal(999, manager.currentLives);
        manager.AddHealth(-5);
        Assert.Equal(0, manager.currentHealth);
    }

    [Fact]
    public void HeroRules_PlatformsCarryTheHeroAndStompsBounceIt()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var mover = Build(() =>
        {
            var m = Scenes.Add<MovingObject>("Mover");
            m.objectToMove = new GameObject("Platform");
            m.startPoint = new GameObject("Start").transform;
            m.endPoint = new GameObject("End").transform;
            m.endPoint.position = new Vector3(10, 0, 0);
            m.moveSpeed = 2;
            return m;
        });
        Host.Frame();
        // The collision enter marks the hero as onPlatform. Over one second at moveSpeed 2 the
        // hero is carried about 2.2 units, compared to one decimal.
        Host.Contact(player.gameObject, mover.objectToMove, "OnCollisionEnter2D");
        Assert.True(player.onPlatform);
        float start = player.transform.position.x;
        Host.RunFor(1);
        Assert.Equal(start + 2.2f, player.transform.position.x, 1);
        // Leaving the platform unparents the hero and clears onPlatform.
        Host.Contact(player.gameObject, mover.objectToMove, "OnCollisionExit2D");
        Assert.Null(player.transform.parent);
        Assert.False(player.onPlatform);

        var enemy = Spawn<BoxCollider2D>("Zombie");
        enemy.tag = "Enemy";
        // A stomp on an Enemy-tagged collider bounces the hero at 12 and removes the enemy on the
        // next frame.
        Touch(Named("StompBox").transform, enemy);
        Assert.Equal(12f, player.myRigidBody.velocity.y);
        Host.Frame();
        Assert.Null(Named("Zombie"));
    }

    [Fact]
    public void HeroRules_TouchControlsShowOnlyWhileTheHeroCanMoveAndShakesVibrate()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        Host.Frame();
        // TouchButtons exist only while canMove is true, checked one frame after each change.
        Assert.NotNull(Named("TouchButtons"));
        player.canMove = false;
        Host.Frame();
        Assert.Null(Named("TouchButtons"));

        // Strengths 0.8 and 0.5 give the vibration tuples (0, 0.9, 0.15) and (1, 0.6, 0.12).
        Find<CameraController>().Screenshake(0.8f);
        Assert.Equal((0, 0.9f, 0.15f), input.vibration);
        Find<CameraController>().Screenshake(0.5f);
        Assert.Equal((1, 0.6f, 0.12f), input.vibration);
    }

    [Fact]
    public void HeroRules_OnlyTheBazookaPassesThroughEnemies()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var enemy = Spawn<BoxCollider2D>("Zombie");
        enemy.tag = "Enemy";
        // Weapon 0's bullet should be gone after hitting the enemy, while weapon 3's survives. A
        // surviving bullet is destroyed by hand so the next pass's Find returns the new shot.
        foreach (int weapon in new[] { 0, 3 })
        {
            player.activeWeapon = weapon;
            input.Press("Fire");
            Host.Frames(2);
            input.Release("Fire");
            var bullet = Find<BulletController>();
            Touch(bullet, enemy);
            Host.Frame();
            Assert.Equal(weapon == 3, bullet != null);
            if (bullet != null) Object.Destroy(bullet.gameObject);
            Host.Frame();
        }
    }

    [Fact]
    public void DeathRules_KillPlaneLeavesNoBodyAndNoLivesMeansGameOver()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        var killPlane = Spawn<BoxCollider2D>("KillPlane");
        killPlane.tag = "KillPlane";
        manager.currentLives = 1;

        // With one life left, the kill plane plays its own sound, leaves no DeadSigi clone and
        // takes lives to 0. A later hit of 3 sets gameOver and plays the jingle before GameOver
        // loads.
        Touch(player, killPlane);
        Assert.True(manager.killPlaneDeathSound.isPlaying);
        Assert.Null(Named("DeadSigi(Clone)"));
        Assert.Equal(0, manager.currentLives);
        Host.RunFor(4);
        manager.HurtPlayer(3);
        Assert.True(manager.gameOver);
        Assert.True(manager.gameOverJingle.isPlaying);
        RunUntilScene("GameOver");
    }

    [Fact]
    public void J14_PickupsCountCoinsSpawnTenCoinsHealAndMoveTheCheckpoint()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        // Coin0 is already in Level3: the coin sound plays at once, and within a second the coin
        // is gone and counted.
        Touch(player, Named("Coin0").transform);
        Assert.True(manager.coinSound.isPlaying);
        Host.RunFor(1);
        Assert.Null(Named("Coin0"));
        Assert.Equal(1, manager.coinCount);

        var bigCoin = Spawn<CoinBig>("CoinBig");
        bigCoin.gameObject.AddComponent<SpriteRenderer>();
        // The big coin is expected to leave exactly ten SmallCoin clones and be removed itself.
        bigCoin.coin = Scenes.Effect("SmallCoin", 5);
        Host.Frame();
        Touch(player, bigCoin);
        Host.RunFor(1);
        Assert.Equal(10, Object.FindObjectsOfType<DestroyOverTime>().Count(d => d.name == "SmallCoin(Clone)"));
        Assert.Null(Named("CoinBig"));

        // After one hit, a pickup with healthToGive 1 brings health back to 3 and plays the health
        // sound.
        manager.HurtPlayer(1);
        var health = Spawn<ExtraHealth>("ExtraHealth");
        health.healthToGive = 1;
        Host.Frame();
        Touch(player, health);
        Assert.Equal(3, manager.currentHealth);
        Assert.True(manager.healthUpSound.isPlaying);

        var checkpoint = Spawn<CheckpointController>("Checkpoint", 40).Fill();
        checkpoint.gameObject.AddComponent<SpriteRenderer>();
        checkpoint.gameObject.AddComponent<AudioSource>();
        Host.Frame();
        // Two touches activate the checkpoint once. Its sound plays only once, its sprite becomes
        // the active one, and respawnPosition becomes (40, 0, 0).
        Touch(player, checkpoint);
        Touch(player, checkpoint);
        var renderer = checkpoint.GetComponent<SpriteRenderer>();
        Assert.Equal(checkpoint.checkpointActive, renderer.sprite);
        Assert.Equal(1, checkpoint.GetComponent<AudioSource>().timesPlayed);
        Assert.Equal(new Vector3(40, 0, 0), player.respawnPosition);
        // The red flash shows one frame later and is white again 30 frames after that.
        Host.Frame();
        Assert.Equal(new Color(1, 0, 0, 1), renderer.color);
        Host.Frames(30);
        Assert.Equal(new Color(1, 1, 1, 1), renderer.color);
    }

    [Fact]
    public void J15_FourSigiLettersFlyToTheirBubblesAndGiveALife()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        // Four letters at x 2 to 5, with indexes 0 to 3 and collectSpeed 40.
        var letters = Enumerable.Range(0, 4).Select(i =>
        {
            var letter = Spawn<SigiCollectible>("Letter" + i, 2 + i);
            letter.gameObject.AddComponent<AudioSource>();
            letter.myIndex = i;
            letter.collectSpeed = 40;
            return letter;
        }).ToList();
        Host.Frame();
        // The first letter sets sigi[0], flies to its bubble within a second and changes the
        // bubble image. The all-collected sound does not play yet.
        Touch(player, letters[0]);
        Assert.True(gameManager.sigi[0]);
        Host.RunFor(1);
        Assert.Null(Named("Letter0"));
        Assert.Equal("SigiLetter0", Named("Sigi0").GetComponent<Image>().sprite.name);
        Assert.False(manager.collected4Sigis.isPlaying);

        // The other three complete the set, and a second later the sound plays. Three seconds
        // after that the last bubble is gone and a life has been added, x3 to x4.
        foreach (var letter in letters.Skip(1)) Touch(player, letter);
        Assert.True(gameManager.allSigisFound);
        Host.RunFor(1);
        Assert.True(manager.collected4Sigis.isPlaying);
        Host.RunFor(3);
        Assert.Null(Named("Sigi3"));
        Assert.Equal("x4", TextOf("LivesText"));
    }

    [Fact]
    public void J16_LevelEndStoresTheRunUnlocksTheNextLevelAndGoesToTheMap()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        Host.Frame();
        Assert.NotNull(Find<ObjectsTrackingController>());
        // Run data is set up for the level end to carry over: a best time, all letters, this
        // level's cave, and caves and letters for levels 4 to 11.
        gameManager.bestTimeEver = 500;
        gameManager.allSigisFound = true;
        gameManager.caveFoundInCurrentLevel = true;
        for (int i = 4; i < 12; i++) gameManager.cavesFound[i] = gameManager.sigiFoundInLevels[i] = true;
        manager.coinCount = 42;

        // Reaching LevelEnd removes the tracking controller, locks the hero, moves 42 coins to the
        // GameManager and gives a finalScore of 39 from the stored data.
        Touch(player, Find<LevelEnd>());
        Host.Frame();
        Assert.Null(Find<ObjectsTrackingController>());
        Assert.False(player.canMove);
        Assert.Equal(42, gameManager.currentCoins);
        Assert.Equal(39, gameManager.finalScore);
        // The ending runs on timers. The dance and stinger play by 0.7 seconds in total, the fart
        // by 1.9, and the run right at 8 by 2.5.
        Host.RunFor(0.7f);
        Assert.True(player.myAnimator.GetBool("Dance"));
        Assert.True(Find<MusicController>().stingerMusic.isPlaying);
        Host.RunFor(1.2f);
        Assert.Contains("Fart", player.myAnimator.triggers);
        Assert.True(player.fartSound.isPlaying);
        Host.RunFor(0.6f);
        Assert.True(player.runRight);
        Assert.Equal(8f, player.myRigidBody.velocity.x);

        // On reaching LevelSelect, level 4 is unlocked, Level3's cave and letters are recorded at
        // index 3, and both the unlock and the last played level 3 are saved.
        RunUntilScene("LevelSelect");
        Assert.True(gameManager.unlockedLevels[4] && gameManager.cavesFound[3] && gameManager.sigiFoundInLevels[3]);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevels4"));
        Assert.Equal(3, PlayerPrefs.GetInt("lastPlayedLevel"));
    }
}
