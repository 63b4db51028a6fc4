using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class EffectsTests : GameTest
{
    /// <summary>
    /// In LevelSelect the camera is expected to sit at (0, 0, -10) with following, centring and
    /// boundaries off. In Level0 it is expected to centre on the hero and clamp at a right boundary
    /// of 141.
    /// </summary>
    [Fact]
    public void J30_CameraFitsEachSceneKindAndShakesByStrength()
    {
        Host.Build(() => Scenes.GameManager());
        Host.LoadScene("LevelSelect");
        Host.Frame();
        var camera = Find<ProCamera2D>();
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        Assert.False(Find<ProCamera2DNumericBoundaries>().enabled);
        Assert.False(camera.FollowHorizontal || camera.FollowVertical || camera.CenterTargetOnStart);

        // Lives are set by hand before the load, because this test builds the GameManager itself
        // instead of going through PlayLevel.
        gameManager.currentLives = 3;
        Host.LoadScene("Level0");
        Host.Frame();
        camera = Find<ProCamera2D>();
        Assert.True(camera.CenterTargetOnStart);
        Assert.Equal(141f, Find<ProCamera2DNumericBoundaries>().RightBoundary);
        var hero = Find<PlayerController>().transform;
        hero.position = new Vector3(20, 3, 0);
        Host.Frame();
        // The tolerances differ: x is compared to three decimals, y only to one.
        Assert.Equal(20f, camera.transform.position.x, 3);
        Assert.Equal(3f, camera.transform.position.y, 1);
        hero.position = new Vector3(200, 0, 0);
        Host.Frame();
        // With the hero far past the boundary at x 200, the camera x is expected to stop at 141
        // minus 80/9, about 132.111.
        Assert.Equal(141f - 5 * 16f / 9f, camera.transform.position.x, 3);

        var controller = Find<CameraController>();
        controller.Screenshake(0.8f);
        controller.Screenshake(0.5f);
        controller.Screenshake(0.1f);
        // Only the last of the three calls shows in the vibration tuple, and 0.1 is expected to
        // give (0, 0.2, 0.10).
        Assert.Equal((0, 0.2f, 0.10f), input.vibration);
        var shaker = Spawn<ShakeCameraController>("Shaker");
        shaker.shakeAmount = 0.8f;
        Host.Frame();
        shaker.ShakeCamera();
        // The shake names map 0.8, 0.5 and 0.1 to big, medium and small. The shaker's ShakeCamera
        // with shakeAmount 0.8 adds a second big one, called after the frame that runs its Start.
        Assert.Equal(new[] { "SigiBigExplosion", "SigiMediumExplosion", "SigiSmallExplosion", "SigiBigExplosion" }, ProCamera2DShake.Instance.shaken);
        gameManager.SaveShakeSettings(false);
        controller.Screenshake(0.8f);
        // Once shakes are switched off in the saved settings, a further Screenshake records
        // nothing and the count stays at four.
        Assert.Equal(4, ProCamera2DShake.Instance.shaken.Count);

        // These components go onto the camera after its scene was built, so the Frame below is
        // their first update.
        var post = camera.gameObject.AddComponent<PostProcessingBehaviour>();
        var effects = camera.gameObject.AddComponent<CameraRemoveEffects>();
        var wobble = Spawn<ShakeObject>("Wobble", 5, 5);
        wobble.shakeAmount = 0.5f;
        wobble.shakeDecay = 1;
        var gradient = Spawn<CaveGradient>("Gradient");
        Host.Frame();
        // RemoveEffects and ActivatePostProcessing are expected to turn the same
        // PostProcessingBehaviour off and then back on.
        effects.RemoveEffects();
        Assert.False(post.enabled);
        effects.ActivatePostProcessing();
        Assert.True(post.enabled);
        // The wobble was placed at (5, 5) and has already moved away from there after one frame.
        Assert.NotEqual(new Vector3(5, 5, 0), wobble.transform.position);
        // With shakeAmount 0.5 and shakeDecay 1, half a second is expected to bring the wobble to
        // rest, so a further frame leaves its position unchanged.
        Host.RunFor(0.5f);
        var settled = wobble.transform.position;
        Host.Frame();
        Assert.Equal(settled, wobble.transform.position);
        // The gradient follows the camera in x and y but keeps z at 0, unlike the camera's -10.
        Assert.Equal(new Vector3(camera.transform.position.x, camera.transform.position.y, 0), gradient.transform.position);
    }

    /// <summary>
    /// Each bonus scene is expected to carry its own right boundary: 26, 30 or 23.
    /// </summary>
    [Theory]
    [InlineData("Level3Bonus", 26f)]
    [InlineData("Level6Bonus", 30f)]
    [InlineData("LevelXBonus", 23f)]
    public void CameraBoundaryInABonusLevelComesFromItsExit(string bonus, float rightBoundary)
    {
        // Health and lives are set before the load because the GameManager is built here without
        // PlayLevel.
        Host.Build(() => Scenes.GameManager());
        gameManager.currentHealth = 3;
        gameManager.currentLives = 3;
        Host.LoadScene(bonus);
        Host.Frame();
        Assert.Equal(rightBoundary, Find<ProCamera2DNumericBoundaries>().RightBoundary);
    }

    /// <summary>
    /// The level music track index must equal LevelManager.dayTime. The test then walks pause,
    /// volume, stop, stinger, switch and mute in that order on the same track.
    /// </summary>
    [Fact]
    public void J31_MusicPlaysTheDayTimeTrackAndObeysItsControls()
    {
        PlayLevel("Level3");
        var music = Find<MusicController>();
        int track = Find<LevelManager>().dayTime;
        Assert.Equal(track, music.activeTrack);
        var playing = music.levelMusic[track];
        Assert.True(playing.isPlaying);
        music.PauseLevelMusic();
        Assert.False(playing.isPlaying);
        music.UnPauseLevelMusic();
        Assert.True(playing.isPlaying);
        music.SetVolumeLow();
        // SetVolumeLow is expected to set the playing track's volume to 0.4.
        Assert.Equal(0.4f, playing.volume);
        music.StopLevelMusic();
        Assert.False(playing.isPlaying);
        music.PlayStingerMusic();
        Assert.True(music.stingerMusic.isPlaying);
        // After SwitchMusics, PlayLevelMusic starts alternativeLevelMusic instead of the day-time
        // track, at the volume 1 that SetVolumeHigh set.
        music.SwitchMusics();
        music.SetVolumeHigh();
        music.PlayLevelMusic();
        Assert.True(music.alternativeLevelMusic.isPlaying);
        Assert.Equal(1f, music.alternativeLevelMusic.volume);
        // A MuteMusic object is expected to silence the alternative music within its first frame.
        Spawn<MuteMusic>("Mute");
        Host.Frame();
        Assert.Equal(0f, music.alternativeLevelMusic.volume);
    }

    /// <summary>
    /// One frame runs the Start methods of the spawned explosion, rocket, spawner, dead body and
    /// sky. Time is then stepped to watch each one animate and clean up.
    /// </summary>
    [Fact]
    public void J32_EffectsAnimateBurstFlashAndFollowTheDayTime()
    {
        PlayLevel("Level3");
        // Fill supplies sprites, sounds and child objects. The renderer and audio source are added
        // by hand because they belong on the object itself, where Fill puts nothing.
        var explosion = Spawn<Explosion>("Explosion").Fill();
        explosion.gameObject.AddComponent<SpriteRenderer>();
        explosion.gameObject.AddComponent<AudioSource>();
        var rocket = Spawn<FireWorks>("Rocket").Fill();
        rocket.gameObject.AddComponent<Rigidbody2D>().gravityScale = 10;
        var spawner = Spawn<FireWorksSpawner>("FireWorksSpawner").Fill();
        // Gravity is off so that the velocity check below reads only the burst.
        var dead = Spawn<SigiDead>("DeadSigi");
        dead.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        dead.gameObject.AddComponent<SpriteRenderer>();
        dead.burstForceX = 4;
        var daytime = Spawn<SpriteDaytime>("Sky");
        daytime.gameObject.AddComponent<SpriteRenderer>();
        // There are three sky sprites, Sky0 to Sky2, and the one shown must match the level's
        // dayTime index.
        daytime.mySprite = Enumerable.Range(0, 3).Select(i => new Sprite("Sky" + i)).ToArray();
        Host.Frame();

        // A burstForceX of 4 is expected to come out as an x velocity of -4.
        Assert.Equal(-4f, dead.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("Sky" + Find<LevelManager>().dayTime, daytime.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(explosion.GetComponent<AudioSource>().isPlaying);
        // Only a range, 18 to 28, is asserted for the rocket's upward launch speed.
        Assert.InRange(rocket.GetComponent<Rigidbody2D>().velocity.y, 18, 28);
        Host.RunFor(0.2f);
        // After 0.2 seconds the explosion is expected to show sprite1.
        Assert.Equal(explosion.sprite1, explosion.GetComponent<SpriteRenderer>().sprite);
        // The dead body's colour is sampled over 12 single frames, and exactly three distinct
        // colours must appear.
        var colours = Enumerable.Range(0, 12).Select(_ => { Host.Frame(); return dead.GetComponent<SpriteRenderer>().color; }).Distinct().Count();
        Assert.Equal(3, colours);
        Host.RunFor(0.6f);
        // At 0.8 seconds in total the explosion is gone and the spawner has made a fireWorks
        // clone.
        Assert.Null(Named("Explosion"));
        Assert.NotNull(Named("fireWorks(Clone)"));
        // Two more seconds remove the original rocket and leave a fireWorksExplode clone.
        Host.RunFor(2);
        Assert.Null(Named("Rocket"));
        Assert.NotNull(Named("fireWorksExplode(Clone)"));
        Assert.Null(Named("BulletBlast(Clone)"));
        // No blast exists yet, so the hero's first bullet prefab's particle blast is instantiated
        // directly. It is expected to be destroyed within 1.1 seconds.
        Object.Instantiate(Find<PlayerController>().bullets[0].GetComponent<BulletController>().particlesBlast, Vector3.zero, Quaternion.identity);
        Assert.NotNull(Named("BulletBlast(Clone)"));
        Host.RunFor(1.1f);
        Assert.Null(Named("BulletBlast(Clone)"));
    }
}
