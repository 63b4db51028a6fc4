/*
 * Plays the Level3 boss fights and the Melusina cutscene through to their ends. Each test spawns
 * the boss or cutscene objects with the components their controllers read, steps the host clock by
 * frames or seconds, fakes contacts with Touch, and then checks health, animator triggers and
 * bools, spawned clones, speech text, camera boundaries, music and saves. Boss and Shot build the
 * pieces that several tests share: a hero held in place beside a boss without gravity, and a
 * tagged bullet of 5 damage. The RunFor lengths decide where in each cutscene's timeline the
 * asserts fall, so changing a cutscene's waits means changing them too.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>Level3 with the hero held still, and a boss with its body, sprite, animator,
    /// voice and shaker.</summary>
    static T Boss<T>(string name, float x) where T : MonoBehaviour, new()
    {
        PlayLevel("Level3");
        // Gravity is off and the hero counts as grounded, so he neither falls nor leaves the
        // ground during the fight. Nothing here moves him, so he stays where Level3 starts him.
        Find<PlayerController>().myRigidBody.gravityScale = 0;
        Find<PlayerController>().isGrounded = true;
        // A ZombieSpawner and a WitchSpawner sit at the boss's x; J25 later expects a zombie clone
        // to exist after Jean's crashes.
        Spawn<BoxCollider2D>("ZombieSpawner", x);
        Spawn<BoxCollider2D>("WitchSpawner", x);
        var boss = Spawn<T>(name, x).Fill();
        // Boss gravity is off so the boss does not fall between frames.
        boss.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        boss.gameObject.AddComponent<SpriteRenderer>();
        boss.gameObject.AddComponent<Animator>();
        boss.gameObject.AddComponent<AudioSource>();
        boss.gameObject.AddComponent<ShakeCameraController>();
        return boss;
    }

    static BulletController Shot()
    {
        var shot = Spawn<BulletController>("Shot");
        shot.gameObject.AddComponent<Rigidbody2D>();
        // Tagged Bullet with 5 damage. In these tests Jean loses 5 per hit, the Hulk 1 and Kolles
        // 4, so the damage taken depends on the boss and does not always equal this value.
        shot.tag = "Bullet";
        shot.damageToGive = 5;
        return shot;
    }

    static string Speech => TextOf("SpeechText");

    [Fact]
    public void J25_JeanCrashesIntoWallsIsHurtOnlyWhileInjuredAndDies()
    {
        var jean = Boss<JeanController>("Jean", 20);
        // Health 10 against 5-damage shots: one hit leaves 5 and empties heart3, and the second
        // hit kills.
        jean.myHealth = 10;
        jean.breakTime = 1;
        jean.moveSpeed = 10;
        jean.flashLength = 0.1f;
        jean.numberOfExplosions = 2;
        jean.timeBetweenExplosions = 0.2f;
        jean.myBullet = Host.Prefab("JeanShot");
        jean.myBullet.AddComponent<Rigidbody2D>();
        jean.myBullet.AddComponent<EnemyBullet>().moveSpeed = 5;
        // The end marker and the visible cave start hidden so that the last asserts can see Jean's
        // death switch them on.
        jean.bossLevelEnd.SetActive(false);
        jean.caveVisible.SetActive(false);
        // The wall is five units right of Jean, in the direction GetGoing sends her at speed 10.
        var wall = Spawn<BoxCollider2D>("Wall", 25);
        wall.tag = "Wall";
        var shot = Shot();
        Host.Frame();

        // GetGoing shows after one frame, as velocity.x equal to moveSpeed, 10, heading for the
        // wall.
        jean.GetGoing();
        Host.Frame();
        Assert.Equal(10f, jean.GetComponent<Rigidbody2D>().velocity.x);
        // Three crashes that do not injure her: each wall touch is followed by a shot that leaves
        // health at 10, and then 4.5 s pass before the next crash.
        for (int crash = 1; crash <= 3; crash++)
        {
            Touch(wall, jean);
            Touch(shot, jean);
            Assert.Equal(10, jean.myHealth);
            Host.RunFor(4.5f);
        }
        Assert.Contains("Crash", jean.myAnimator.triggers);
        Assert.NotNull(Named("zombie(Clone)"));
        Assert.NotNull(Named("JeanShot(Clone)"));

        // The fourth crash injures her: 0.6 s later Injured is set, and only now does a shot cost
        // health.
        Touch(wall, jean);
        Host.RunFor(0.6f);
        Assert.True(jean.myAnimator.GetBool("Injured"));
        Touch(shot, jean);
        Assert.Equal(5, jean.myHealth);
        Assert.Equal(jean.heartEmpty, jean.heart3.sprite);
        // The second hit kills at once, and the player loses control for the death sequence.
        Touch(shot, jean);
        Assert.False(jean.isAlive);
        Assert.False(Find<PlayerController>().canMove);
        // After 2 s, longer than two explosions 0.2 s apart, Jean is gone, the end marker and the
        // visible cave are on, and the hidden cave is off.
        Host.RunFor(2);
        Assert.Null(Named("Jean"));
        Assert.True(jean.bossLevelEnd.activeSelf && jean.caveVisible.activeSelf);
        Assert.False(jean.caveHidden.activeSelf);
    }

    [Fact]
    public void BossHeartBandsOnlyEmptyBelowNinetyAndRefillAtIt()
    {
        var jean = Boss<JeanController>("Jean", 20);
        // At 75, heart9 and heart10 are set empty while heart8 still has no sprite, so
        // UpdateHeartMeter left heart8 alone.
        jean.myHealth = 75;
        jean.UpdateHeartMeter();
        Assert.Equal(new Sprite[] { null, jean.heartEmpty, jean.heartEmpty }, new[] { jean.heart8.sprite, jean.heart9.sprite, jean.heart10.sprite });
        // At 95 the same call refills heart10 and also sets heart1 full.
        jean.myHealth = 95;
        jean.UpdateHeartMeter();
        Assert.Equal(jean.heartFull, jean.heart10.sprite);
        Assert.Equal(jean.heartFull, jean.heart1.sprite);
    }

    [Fact]
    public void J26_HulkFightStartsAfterItsCutsceneJumpsDiesAndTheEpilogueEndsTheGame()
    {
        var hulk = Boss<HulkController>("Hulk", 30);
        var player = Find<PlayerController>();
        // The Hulk's body is not simulated, so the jump velocity checked later is the value its
        // controller set, not the result of physics.
        hulk.GetComponent<Rigidbody2D>().simulated = false;
        // Health 2: each shot below takes one point, so two shots kill.
        hulk.myHealth = 2;
        hulk.breakTime = 1;
        hulk.jumpForceY = 10;
        hulk.flashLength = 0.1f;
        hulk.numberOfExplosions = 2;
        hulk.timeBetweenExplosions = 0.2f;
        // Patrol limits of 20 and 40 on either side of its spawn at 30.
        hulk.leftMax.position = new Vector3(20, 0, 0);
        hulk.rightMax.position = new Vector3(40, 0, 0);
        var melusina = Spawn<MelusinaAttached>("Melusina", 45).Fill();
        melusina.gameObject.AddComponent<Animator>();
        melusina.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        var epilogue = Spawn<HulkPostFightCutScene>("Epilogue", 50).Fill();
        // The epilogue starts inactive and is linked as hulkPostFight; the Hulk's death turns it
        // on.
        hulk.hulkPostFight = epilogue.gameObject;
        epilogue.gameObject.SetActive(false);
        var cutscene = Spawn<HulkCutScene>("HulkCutScene", 10).Fill();
        Host.Frame();

        // Entering the cutscene freezes the player and moves his respawn point to the cutscene's.
        Touch(player, cutscene);
        Assert.False(player.canMove);
        Assert.Equal(cutscene.respawnPosition.position, player.respawnPosition);
        // At 2.5 s the first line shows. At 14.5 s the fight starts, the boss UI is on and the
        // camera's right boundary is 62.
        Host.RunFor(2.5f);
        Assert.Equal("firstTextToDisplay English", Speech);
        Host.RunFor(12);
        Assert.True(hulk.isAlive && player.canMove);
        Assert.True(cutscene.bossUI.activeSelf);
        Assert.Equal(62f, Find<ProCamera2DNumericBoundaries>().RightBoundary);
        // Half a second into the fight the Hulk is jumping at upward velocity 15. Its landing is
        // faked with a collision against Ground, which spawns a catchBullet.
        Host.RunFor(0.5f);
        Assert.Equal(15f, hulk.GetComponent<Rigidbody2D>().velocity.y);
        Host.RunFor(0.5f);
        Touch(hulk, Named("Ground").transform, "OnCollisionEnter2D");
        Assert.NotNull(Named("catchBullet(Clone)"));

        player.transform.localScale = hulk.transform.localScale;
        Touch(Shot(), hulk);
        Assert.Equal(1, hulk.myHealth);
        Touch(Shot(), hulk);
        Assert.False(hulk.isAlive);
        // After 2 s the Hulk is gone, the player runs right by himself, Melusina's gravity is back
        // to 1, and the final line and the epilogue show.
        Host.RunFor(2);
        Assert.Null(Named("Hulk"));
        Assert.True(player.runRight);
        Assert.Equal(1f, melusina.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal("finalTextToDisplay English", Speech);
        Assert.True(epilogue.gameObject.activeSelf);

        Host.Frame();
        // Reaching the epilogue stops the run. 17.5 s later the sigi of level index 3 is set and
        // saved as 1 under sigiFoundInLevels3, and the game then moves to GameWon.
        Touch(player, epilogue);
        Assert.False(player.runRight);
        Host.RunFor(17.5f);
        Assert.True(gameManager.sigiFoundInLevels[3]);
        Assert.Equal(1, PlayerPrefs.GetInt("sigiFoundInLevels3"));
        RunUntilScene("GameWon");
    }

    [Fact]
    public void J27_KollesPatrolsShootsBackSwitchesGroundsAndDies()
    {
        var kolles = Boss<KollesController>("Kolles", 30);
        var player = Find<PlayerController>();
        kolles.myHealth = 8;
        kolles.breakTime = 1;
        kolles.minBreakTime = 0.5f;
        kolles.moveSpeed = 4;
        kolles.flashLength = 0.1f;
        kolles.numberOfExplosions = 2;
        kolles.timeBetweenExplosions = 0.2f;
        // Kolles patrols between 25 and 35 from its spawn at 30. The grounds sit at 20 and 40, the
        // right one with index 1; only the left one gets a voice and speed 10.
        kolles.leftMax.position = new Vector3(25, 0, 0);
        kolles.rightMax.position = new Vector3(35, 0, 0);
        kolles.leftGround = Spawn<KollesMovingGrounds>("LeftGround", 20);
        kolles.leftGround.gameObject.AddComponent<AudioSource>();
        kolles.leftGround.speed = 10;
        kolles.rightGround = Spawn<KollesMovingGrounds>("RightGround", 40);
        kolles.rightGround.myIndex = 1;
        kolles.bossLevelEnd.SetActive(false);
        var cutscene = Spawn<KollesCutScene>("KollesCutScene", 10).Fill();
        Host.Frame();

        // Starting the cutscene sets the camera's bottom boundary to -9 at once. 14.5 s later
        // Kolles walks left at -moveSpeed and faces left with scale x at -1.
        Touch(player, cutscene);
        Assert.Equal(-9f, Find<ProCamera2DNumericBoundaries>().BottomBoundary);
        Host.RunFor(14.5f);
        Assert.True(kolles.isAlive && player.canMove);
        Assert.True(cutscene.bossUI.activeSelf);
        Assert.Equal(-4f, kolles.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1f, kolles.transform.localScale.x);

        // One shot takes Kolles from 8 to 4 and sets both grounds moving.
        Touch(Shot(), kolles);
        Assert.Equal(4, kolles.myHealth);
        Assert.True(kolles.leftGround.changePosition && kolles.rightGround.changePosition);
        // Within three frames Kolles has stopped and fired a myBullet, the left ground has risen
        // above 0, and heart10 is empty at health 4.
        Host.Frames(3);
        Assert.NotNull(Named("myBullet(Clone)"));
        Assert.True(kolles.leftGround.transform.position.y > 0);
        // The stub Vector2 uses default struct equality, so the velocity must be exactly zero.
        Assert.Equal(Vector2.zero, kolles.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(kolles.heartEmpty, kolles.heart10.sprite);

        // The second shot kills; 2 s later Kolles is destroyed, the end marker shows and the left
        // ground is back at height 0.
        Touch(Shot(), kolles);
        Assert.False(kolles.isAlive);
        Host.RunFor(2);
        Assert.Null(Named("Kolles"));
        Assert.True(kolles.bossLevelEnd.activeSelf);
        Assert.Equal(0f, kolles.leftGround.transform.position.y);
    }

    [Fact]
    public void J28_FireCoachReversesChargesFiresFromTheChimneyAndDies()
    {
        var coach = Boss<FireCoachController>("FireCoach", 30);
        var player = Find<PlayerController>();
        // The coach spawns at 30 between limits 10 and 40. The chimney spawns at the same x and
        // takes the shots.
        coach.leftMax.position = new Vector3(10, 0, 0);
        coach.rightMax.position = new Vector3(40, 0, 0);
        coach.reverseSpeed = 5;
        coach.speedUpSpeed = 0.5f;
        coach.maxMoveSpeed = 10;
        coach.breakTime = 1;
        coach.myHealth = 10;
        coach.numberOfExplosions = 2;
        coach.timeBetweenExplosions = 0.2f;
        coach.bossLevelEnd.SetActive(false);
        coach.caveVisible.SetActive(false);
        var chimney = Spawn<ChimneyController>("Chimney", 30).Fill();
        chimney.gameObject.AddComponent<SpriteRenderer>();
        chimney.gameObject.AddComponent<Animator>();
        chimney.bulletHarm = 5;
        chimney.flashLength = 0.1f;
        var cutscene = Spawn<FireCoachCutScene>("FireCoachCutScene", 5).Fill();
        Host.Frame();

        Touch(player, cutscene);
        Assert.Equal(cutscene.respawnPosition.position, player.respawnPosition);
        // 14.5 s after the cutscene starts, the coach is alive and reversing and the camera's
        // right boundary is 54. One frame later it reverses at velocity.x 5, its reverseSpeed.
        Host.RunFor(14.5f);
        Assert.True(coach.isAlive && coach.reversing && player.canMove);
        Assert.Equal(54f, Find<ProCamera2DNumericBoundaries>().RightBoundary);
        Host.Frame();
        Assert.Equal(5f, coach.GetComponent<Rigidbody2D>().velocity.x);
        // Within 2 s the chimney has fired a chimneyBullet and its animator has received Shoot.
        Host.RunFor(2);
        Assert.NotNull(Named("chimneyBullet(Clone)"));
        Assert.Contains("Shoot", chimney.myAnim.triggers);
        // Steps up to 300 frames until the coach turns forward at or past rightMax 40; the cap
        // stops the loop from running forever if it never turns. 0.3 s later it charges left
        // faster than 1 unit per second.
        for (int i = 0; i < 300 && !coach.forward; i++) Host.Frame();
        Assert.True(coach.transform.position.x >= 40);
        Host.RunFor(0.3f);
        Assert.True(coach.GetComponent<Rigidbody2D>().velocity.x < -1);

        // Shots land on the chimney, yet each one takes 5 from the coach's health: 10, then 5,
        // then 0.
        Touch(Shot(), chimney);
        Assert.Equal(5, coach.myHealth);
        Touch(Shot(), chimney);
        // Unlike the other bosses, the coach's death shows only after one more frame.
        Host.Frame();
        Assert.False(coach.isAlive);
        Host.RunFor(2);
        Assert.Null(Named("FireCoach"));
        Assert.True(coach.bossLevelEnd.activeSelf && coach.caveVisible.activeSelf);
    }

    [Fact]
    public void J29_MelusinaCutsceneFartsDivesAndGivesControlBack()
    {
        // This test does not use Boss, so the hero keeps his gravity here.
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var music = Find<MusicController>();
        var melusina = Spawn<MelusinaController>("Melusina", 40).Fill();
        melusina.gameObject.AddComponent<Animator>();
        melusina.gameObject.AddComponent<AudioSource>();
        var cutscene = Spawn<CutScene>("CutScene", 35).Fill();
        cutscene.gameObject.AddComponent<AudioSource>();
        Host.Frame();
        // The platform stays hidden until the cutscene hands control back.
        Assert.False(cutscene.platform.activeSelf);

        // Entering makes the player invincible and frozen. At 2.5 s the first line shows. At 10.7
        // s the player farts, the camera shakes with SigiSmallExplosion, the active track switches
        // to the alternative music and Melusina dives.
        Touch(player, cutscene);
        Assert.True(player.invincible && !player.canMove);
        Host.RunFor(2.5f);
        Assert.Equal("firstTextToDisplay English", TextOf("SpeechText"));
        Host.RunFor(8.2f);
        Assert.Contains("Fart", player.myAnimator.triggers);
        Assert.Contains("SigiSmallExplosion", Find<ProCamera2DShake>().shaken);
        Assert.Same(music.alternativeLevelMusic, music.levelMusic[music.activeTrack]);
        Assert.True(melusina.GetComponent<Animator>().GetBool("IsDiving"));
        // At 14.2 s the third line shows, control returns and invincibility ends, the platform
        // appears and the alternative music is playing.
        Host.RunFor(3.5f);
        Assert.Equal("thirdTextToDisplay English", TextOf("SpeechText"));
        Assert.True(player.canMove && !player.invincible);
        Assert.True(cutscene.platform.activeSelf);
        Assert.True(music.alternativeLevelMusic.isPlaying);

        // isSplashing is set before each of two frames in a row, yet only one splashParticle clone
        // must exist afterwards.
        melusina.isSplashing = true;
        Host.Frame();
        melusina.isSplashing = true;
        Host.Frame();
        Assert.Equal(1, Object.FindObjectsOfType<Transform>().Count(t => t.name == "splashParticle(Clone)"));

        // A separate MelusinaAttached at 45 faces left after its first frame. It is added as a
        // camera target so that the water touch can be seen to remove it.
        var attached = Spawn<MelusinaAttached>("MelusinaAttached", 45).Fill();
        attached.gameObject.AddComponent<Animator>();
        attached.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        Host.Frame();
        Assert.True(attached.GetComponent<Animator>().GetBool("Left"));
        Find<ProCamera2D>().AddCameraTarget(attached.transform);
        attached.Dive();
        // Dive sets a fixed velocity, which the stub Vector2's default equality compares exactly.
        Assert.Equal(new Vector2(8.4f, 10.4f), attached.GetComponent<Rigidbody2D>().velocity);
        // Touching the water takes Melusina off the camera targets, switches the music to track 1
        // and spawns a splash.
        var water = Spawn<BoxCollider2D>("Water", 50);
        water.tag = "Water";
        Touch(water, attached);
        Assert.DoesNotContain(attached.transform, Find<ProCamera2D>().CameraTargets);
        Assert.Equal(1, music.activeTrack);
        Assert.True(music.levelMusic[1].isPlaying);
        Assert.NotNull(Named("splash(Clone)"));
    }
}
