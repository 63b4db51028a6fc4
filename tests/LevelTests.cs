using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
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

        input.Press("Jump");
        Host.Frame();
        Assert.True(player.myRigidBody.velocity.y < 0);
        input.Release("Jump");
        Host.Contact(player.gameObject, ground, "OnCollisionEnter2D");
        input.Press("Jump");
        Host.Frame();
        Assert.Equal(15f, player.myRigidBody.velocity.y);

        input.Press("Fire");
        Host.Frames(2);
        var bullet = Find<BulletController>();
        Assert.True(bullet.transform.position.x < player.transform.position.x);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    [Fact]
    public void J13_AfterDeathTheHeroRespawnsAtTheCheckpointWithObjectsReset()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        var rock = Build(() => Scenes.Add<ResetOnRespawn>("Rock"));
        rock.transform.position = new Vector3(5, 5, 0);
        var checkpoint = Build(() => Scenes.Add<CheckpointController>("Checkpoint"));
        checkpoint.gameObject.AddComponent<SpriteRenderer>();
        checkpoint.gameObject.AddComponent<AudioSource>();
        checkpoint.gameObject.AddComponent<BoxCollider2D>();
        checkpoint.transform.position = new Vector3(20, 0, 0);
        Host.Frame();
        rock.transform.position = new Vector3(9, 9, 0);
        Touch(player, checkpoint);

        manager.HurtPlayer(1);
        Assert.Equal(2, manager.currentHealth);
        Assert.False(player.canMove);
        Assert.True(manager.hurtPlayerSound.isPlaying);
        Host.RunFor(0.5f);
        Assert.True(player.canMove);

        manager.HurtPlayer(2);
        Assert.Equal(2, manager.currentLives);
        Assert.False(player.gameObject.activeSelf);
        Assert.NotNull(Named("DeadSigi(Clone)"));
        Host.RunFor(2.2f);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(20f, player.transform.position.x);
        Assert.Equal(new Vector3(5, 5, 0), rock.transform.position);
        Assert.Equal(manager.heartFull, manager.heart3.sprite);
        Host.RunFor(0.6f);
        Assert.Contains("Thunder", player.myAnimator.triggers);
        Assert.Contains("SigiRespawn", Find<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>().shaken);
        Host.RunFor(1.5f);
        Assert.True(player.canMove);
        Assert.False(player.invincible);
    }

    [Fact]
    public void J17_AnOpenedTreasureBoxStaysGoneAfterTheBonusCave()
    {
        Host.SetBuilder("Level3", () =>
        {
            Scenes.Level(3);
            var box = Scenes.Add<TreasureBoxController>("TreasureBox");
            box.transform.position = new Vector3(3, 0, 0);
            box.gameObject.AddComponent<Rigidbody2D>();
            box.gameObject.AddComponent<SpriteRenderer>();
            box.gameObject.AddComponent<AudioSource>();
            box.gameObject.AddComponent<ShakeCameraController>();
            box.gameObject.AddComponent<ObjectLifeTracker>();
            box.hitsUntilOpen = 1;
            box.grounded = true;
            box.treasureHit = box.gameObject.AddComponent<AudioSource>();
            box.treasureParticles = Scenes.Effect("TreasureParticles");
            box.allTreasures = Enumerable.Range(0, 20).Select(i => Scenes.Effect("Treasure" + i)).ToArray();
        });
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        input.Press("Fire");
        Host.Frames(2);
        var box = Find<TreasureBoxController>();
        Touch(Find<BulletController>(), box);
        Touch(box, Named("Ground").transform, "OnCollisionEnter2D");
        Assert.Equal(10, box.hitsUntilOpen);

        Touch(player, Named("BonusLevelEnter").transform);
        RunUntilScene("Level3Bonus");
        Assert.False(gameManager.objectsCanBeTracked);
        Touch(Find<PlayerController>(), Named("BonusLevelExit").transform);
        RunUntilScene("Level3");

        Assert.Equal(30f, Find<PlayerController>().transform.position.x);
        Assert.True(gameManager.caveFoundInCurrentLevel);
        Host.Frame();
        Assert.Null(Named("TreasureBox"));
        Assert.Null(Named("BonusLevelEnter"));
    }
}
