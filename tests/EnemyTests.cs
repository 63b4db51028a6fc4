/*
 * Exercises enemy, enemy-shot and hazard scripts inside Level3: each is spawned with the GameTest
 * helpers, contacts are faked with Touch, and time is stepped. The three local helpers build on
 * Spawn. Body adds a Rigidbody2D, Tagged makes a bare collider carrying a tag the scripts check,
 * and Copies counts clones by name, which is how effects left behind by a death or burst are
 * detected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Adds a Rigidbody2D with gravity off by default, so velocities read after a frame come only
    /// from the script. Returns the same script so it can be chained after Spawn or Fill.
    /// </summary>
    static T Body<T>(T script, float gravityScale = 0) where T : Component
    {
        script.gameObject.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        return script;
    }

    /// <summary>
    /// Makes a collider object named after its tag; for example, Tagged("Rock", 9) gives
    /// "RockThing" at (9, 0) tagged Rock. It is for scripts that react to the tag alone.
    /// </summary>
    static BoxCollider2D Tagged(string tag, float x = 0, float y = 0)
    {
        var thing = Spawn<BoxCollider2D>(tag + "Thing", x, y);
        thing.tag = tag;
        return thing;
    }

    /// <summary>
    /// Counts only objects named name plus "(Clone)", the name Object.Instantiate gives copies, so
    /// an original with the bare name is not counted.
    /// </summary>
    static int Copies(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    /// <summary>
    /// Covers zombie patrol, skeleton hit, knock-back and death, spider wake and wall turn, and the
    /// cat's leap, all in one Level3 run.
    /// </summary>
    [Fact]
    public void J21_GroundEnemiesPatrolTakeHitsDieAndLeapAway()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        // The zombie patrols between x 0 and x 4 at speed 4, starting at x 2 and heading right.
        var zombie = Body(Spawn<EnemyBasic>("Zombie", 2).Fill());
        zombie.leftPoint.position = new Vector3(0, 0, 0);
        zombie.rightPoint.position = new Vector3(4, 0, 0);
        zombie.moveSpeed = 4;
        zombie.movingRight = true;
        Host.Frame();
        Assert.Equal(4f, zombie.GetComponent<Rigidbody2D>().velocity.x);
        // Steps at most 120 frames until the zombie stops moving right. By then it should be past
        // x 4 and flipped to a scale x of -1.
        for (int i = 0; i < 120 && zombie.GetComponent<Rigidbody2D>().velocity.x > 0; i++) Host.Frame();
        Assert.True(zombie.transform.position.x > 4);
        Assert.Equal(-1f, zombie.transform.localScale.x);

        var skeleton = Body(Spawn<EnemyHealthController>("Skeleton", 10).Fill());
        skeleton.gameObject.AddComponent<SpriteRenderer>();
        skeleton.myHealth = 3;
        skeleton.knockBackForce = 50;
        skeleton.flashLength = 0.1f;
        // Fire is held for two frames so that one of the hero's bullets exists to be touched
        // against the skeleton.
        input.Press("Fire");
        Host.Frames(2);
        Touch(Find<BulletController>(), skeleton);
        // One bullet hit takes health from 3 to 2, tints the sprite red and, with knockBackForce
        // 50, gives the body an upward velocity.
        Assert.Equal(2, skeleton.myHealth);
        Assert.Equal(new Color(1, 0, 0, 1), skeleton.GetComponent<SpriteRenderer>().color);
        Assert.True(skeleton.GetComponent<Rigidbody2D>().velocity.y > 0);
        // After 0.2 seconds, past the flashLength of 0.1, the colour is white again.
        Host.RunFor(0.2f);
        Assert.Equal(new Color(1, 1, 1, 1), skeleton.GetComponent<SpriteRenderer>().color);
        // A Rock-tagged collider kills the skeleton despite its 2 remaining health, leaving
        // exactly one deathParticles clone.
        Touch(Tagged("Rock", 9), skeleton);
        Host.Frame();
        Assert.Null(Named("Skeleton"));
        Assert.Equal(1, Copies("deathParticles"));

        // The spider script and the body it moves are separate objects, and the leg starts
        // inactive.
        var spider = Spawn<SpiderController>("Spider", 20).Fill();
        spider.spiderToMove = new GameObject("SpiderBody");
        spider.spiderToMove.transform.position = new Vector3(20, 0, 0);
        spider.spiderToMoveRigidBody = spider.spiderToMove.AddComponent<Rigidbody2D>();
        spider.spiderToMoveRigidBody.gravityScale = 0;
        spider.bodyParts = new[] { new GameObject("Leg") };
        spider.bodyParts[0].SetActive(false);
        spider.moveSpeed = 3;
        // The feeler is a child of the moving body and is built into the scene so its Start runs.
        // It only sees walls on the Ground layer.
        var feeler = Build(() => Host.Child(spider.spiderToMove, "Feeler").AddComponent<ChangeDirection>());
        feeler.myParent = spider;
        feeler.whatIsWall = 1 << LayerMask.NameToLayer("Ground");
        Host.Frame();
        // Contact with the hero is expected to set the body moving left and switch off the
        // spider's own collider.
        Touch(player, spider);
        Host.Frame();
        Assert.True(spider.spiderToMoveRigidBody.velocity.x < 0);
        Assert.False(spider.GetComponent<BoxCollider2D>().enabled);
        float speed = spider.moveSpeed;
        // A Ground-layer wall at x 19.5, just left of the body at x 20, is expected to flip the
        // sign of moveSpeed.
        var wall = Spawn<BoxCollider2D>("Wall", 19.5f);
        wall.gameObject.layer = LayerMask.NameToLayer("Ground");
        Host.Frame();
        Assert.Equal(-speed, spider.moveSpeed);
        // Destroying the body is expected to leave the leg object in the scene two frames later.
        Object.Destroy(spider.spiderToMove);
        Host.Frames(2);
        Assert.NotNull(Named("Leg"));

        // The cat sits 3 units right of the hero, inside its awakeDistance of 5. Its first frame
        // should start a rightward jump, set the Jump flag and play the meow.
        var cat = Spawn<CatController>("Cat", player.transform.position.x + 3).Fill();
        cat.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        cat.gameObject.AddComponent<Animator>();
        cat.gameObject.AddComponent<AudioSource>();
        cat.jumpForceX = 4;
        cat.jumpForceY = 8;
        cat.awakeDistance = 5;
        cat.timeBetweenAwakes = 2;
        Host.Frame();
        Assert.True(cat.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(cat.GetComponent<Animator>().GetBool("Jump"));
        Assert.True(cat.miawSound.isPlaying);
    }

    /// <summary>
    /// Crows spawn after a set number of contacts, trail the hero, drop an egg and die to a bullet;
    /// the fish then leaps.
    /// </summary>
    [Fact]
    public void J22_CrowsSpawnTrailAndDropAnEggAndFishLeap()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        // Hero gravity is off so its x and y do not drift from falling during the timed runs
        // below.
        player.myRigidBody.gravityScale = 0;
        // The crow is built as a template: Find sees no CrowController after the first contact, so
        // the spawner's copy is the only one found. Its sounds, effects and egg are set by hand
        // because Fill is not used here.
        var crow = Host.Prefab("Crow");
        crow.AddComponent<BoxCollider2D>();
        crow.AddComponent<Animator>();
        var controller = crow.AddComponent<CrowController>();
        controller.moveSpeed = 5;
        controller.crowSound1 = Host.Child(crow, "Sound1").AddComponent<AudioSource>();
        controller.crowSound2 = Host.Child(crow, "Sound2").AddComponent<AudioSource>();
        controller.myExplosion = Scenes.Effect("CrowExplosion");
        controller.myFeathers = Scenes.Effect("Feathers");
        controller.myBulletEgg = Host.Prefab("Egg");
        controller.myBulletEgg.AddComponent<Rigidbody2D>().gravityScale = 0;
        controller.myBulletEgg.AddComponent<BoxCollider2D>();
        controller.myBulletEgg.AddComponent<CrowEggBullet>().particlesBlast = Scenes.Effect("EggBlast");
        var spawner = Spawn<CrowSpawner>("CrowSpawner", 5);
        spawner.crowToSpawn = crow;
        // With collisionsBeforeFirstSpawn at 2, the first contact spawns nothing and the second
        // spawns the crow at y 10.
        spawner.collisionsBeforeFirstSpawn = 2;
        Host.Frame();

        Touch(player, spawner);
        Assert.Null(Find<CrowController>());
        Touch(player, spawner);
        var spawned = Find<CrowController>();
        Assert.Equal(10f, spawned.transform.position.y);
        // After three seconds the crow should be within 2.4 units of the hero in x and have
        // dropped an egg moving sideways at roughly 2 units a second.
        Host.RunFor(3);
        Assert.InRange(spawned.transform.position.x, player.transform.position.x - 2.4f, player.transform.position.x + 2.4f);
        var egg = Find<CrowEggBullet>();
        Assert.InRange(Mathf.Abs(egg.GetComponent<Rigidbody2D>().velocity.x), 1.8f, 2.2f);
        // The egg's ground contact and a Bullet-tagged collider at the crow's place are both sent
        // before a single frame. The checks below see their combined result.
        Touch(egg, Named("Ground").transform);
        Touch(Tagged("Bullet", spawned.transform.position.x, spawned.transform.position.y), spawned);
        Host.Frame();
        // Unity's overloaded equality reports a destroyed object as null, which is what this check
        // relies on.
        Assert.True(egg == null);
        Assert.Null(Find<CrowController>());
        Assert.Equal(1, Copies("CrowExplosion"));

        // The fish at (2, -3) is within distanceToAwake 8 of the hero. Its first frame should give
        // an upward speed near forceY 10, move it to the Enemies layer and play its sound.
        var fish = Body(Spawn<FishController>("Fish", 2, -3).Fill());
        fish.gameObject.AddComponent<AudioSource>();
        fish.distanceToAwake = 8;
        fish.forceY = 10;
        fish.timeBetweenJumps = 1;
        Host.Frame();
        Assert.InRange(fish.GetComponent<Rigidbody2D>().velocity.y, 9, 11);
        Assert.Equal(LayerMask.NameToLayer("Enemies"), fish.gameObject.layer);
        Assert.True(fish.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Each enemy shot is checked for its launch velocity and for how it ends on contact.
    /// </summary>
    [Fact]
    public void J23_EnemyShotsFlyTheirWaysAndBurstOnContact()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        player.myRigidBody.gravityScale = 0;
        var kessel = Spawn<KesselController>("Kessel", 3).Fill();
        kessel.gameObject.AddComponent<Animator>();
        kessel.gameObject.AddComponent<ShakeCameraController>();
        kessel.bullet = Host.Prefab("KesselShot");
        kessel.bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        kessel.bullet.AddComponent<BoxCollider2D>();
        var kesselBullet = kessel.bullet.AddComponent<KesselBullet>();
        kesselBullet.ForceY = 10;
        kesselBullet.splashParticles = Scenes.Effect("KesselSplash");
        // After 0.4 seconds Kessel has set its Shoot trigger and a shot exists, rising at about
        // ForceY 10.
        Host.RunFor(0.4f);
        var shot = Find<KesselBullet>();
        Assert.Contains("Shoot", kessel.GetComponent<Animator>().triggers);
        Assert.InRange(shot.GetComponent<Rigidbody2D>().velocity.y, 9, 11);
        // The ground contact destroys the shot and leaves one KesselSplash clone.
        Touch(shot, Named("Ground").transform);
        Host.Frame();
        Assert.Null(Find<KesselBullet>());
        Assert.Equal(1, Copies("KesselSplash"));

        var bullet = Body(Spawn<EnemyBullet>("EnemyBullet", 6).Fill());
        bullet.moveSpeed = 5;
        var stray = Body(Spawn<EnemyBullet>("StrayShot", 6).Fill());
        stray.gameObject.AddComponent<SpriteRenderer>();
        stray.moveSpeed = 20;
        var single = Body(Spawn<ChipSingleBullet>("Chip", 6).Fill());
        single.moveSpeed = 3;
        var tripple = Body(Spawn<ChipTrippleBullet>("Chips", 6).Fill());
        tripple.moveSpeedX = -2;
        tripple.moveSpeedY = 6;
        var chimney = Spawn<ChimneyController>("Chimney", 30);
        // The chimney is disabled before its first frame, so none of its updates run during this
        // test.
        chimney.enabled = false;
        chimney.bulletForce = 5;
        var coachShot = Body(Spawn<FireCoachBullet>("CoachShot", 6).Fill());
        var follower = Spawn<FollowPlayerBullet>("Follower", 20);
        player.transform.localScale = new Vector3(-1, 1, 1);
        var burst = Body(Spawn<EnemyBurst>("Burst", 6));
        burst.gameObject.AddComponent<SpriteRenderer>();
        burst.burstForceX = 5;
        burst.burstForceY = 5;
        Host.Frame();

        // Each shot starts at x 6, right of the hero, and heads left. The plain bullet goes near
        // -5, the single chip near -3 spinning at 720, and the triple exactly at moveSpeedX -2.
        Assert.InRange(bullet.GetComponent<Rigidbody2D>().velocity.x, -6, -4);
        Assert.InRange(single.GetComponent<Rigidbody2D>().velocity.x, -3.2f, -2.8f);
        Assert.Equal(720f, single.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.Equal(-2f, tripple.GetComponent<Rigidbody2D>().velocity.x);
        var coachVelocity = coachShot.GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(coachVelocity.x, -5.5f, -4.5f);
        // The coach shot's y velocity must be exactly -2 times its x, so an x near -5 gives a y
        // near 10.
        Assert.Equal(-2 * coachVelocity.x, coachVelocity.y, 3);
        Assert.True(burst.GetComponent<Rigidbody2D>().velocity.x < 0);
        Host.Frame();
        // On the second frame the follower sits exactly on the hero's position.
        Assert.Equal(player.transform.position, follower.transform.position);

        Touch(bullet, player);
        Touch(single, player);
        Touch(tripple, Tagged("Wall"));
        Touch(coachShot, Named("Ground").transform);
        // The burst gets OnCollisionEnter2D instead of the default trigger message. Unlike the
        // other shots it survives the contact and is gone only after three more seconds.
        Touch(burst, Named("Ground").transform, "OnCollisionEnter2D");
        Host.Frame();
        Assert.Null(Named("EnemyBullet"));
        Assert.Null(Find<ChipSingleBullet>());
        Assert.Null(Find<ChipTrippleBullet>());
        Assert.Null(Find<FireCoachBullet>());
        Assert.NotNull(Find<EnemyBurst>());
        Host.RunFor(3);
        Assert.Null(Find<EnemyBurst>());
        // The stray shot, set to speed 20 and never touched, has also been removed by then.
        Assert.Null(Named("StrayShot"));
    }

    /// <summary>
    /// Covers the falling rock, falling stone, falling platform, spikes, bouncing tire, moving
    /// ground, breakable lamp, fat splash and cave break sound.
    /// </summary>
    [Fact]
    public void J24_HazardsFallPushHurtMoveBounceAndBreak()
    {
        PlayLevel("Level3");
        var player = Find<PlayerController>();
        var manager = Find<LevelManager>();
        var ground = Named("Ground").transform;

        // The rock's body starts kinematic and should be dynamic after one frame. After its ground
        // contacts it rolls at x velocity -3 with its sound playing.
        var rock = Spawn<FallingRock>("FallingRock", 4, 6);
        rock.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        rock.gameObject.AddComponent<ShakeCameraController>();
        rock.gameObject.AddComponent<AudioSource>();
        rock.speed = 3;
        rock.acitveDistance = 8;
        Host.Frame();
        Assert.False(rock.GetComponent<Rigidbody2D>().isKinematic);
        Host.RunFor(1.1f);
        Touch(rock, ground, "OnCollisionEnter2D");
        Touch(rock, ground, "OnCollisionStay2D");
        Assert.True(rock.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(-3f, rock.GetComponent<Rigidbody2D>().velocity.x);

        // Within a second the stone has started its sound. An Enemy-tagged collider then destroys
        // it and leaves its fallingStones object inactive.
        var stone = Body(Spawn<FallingStoneController>("FallingStone", 2, 8).Fill());
        stone.gameObject.AddComponent<ShakeCameraController>();
        stone.gravityScale = 2;
        stone.whenToFall = 5;
        Host.RunFor(1);
        Assert.True(stone.startSound.isPlaying);
        Touch(stone, Tagged("Enemy", 2, 0));
        Host.Frame();
        Assert.Null(Named("FallingStone"));
        Assert.False(stone.fallingStones.activeSelf);

        // The hero is moved to x 10 and stopped before the collision message. 0.6 seconds later,
        // past fallDelay 0.5, the platform's body is dynamic and its collider is no longer used by
        // an effector.
        var platform = Spawn<FallingPlatform>("FallingPlatform", 10, -2);
        platform.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        platform.fallDelay = 0.5f;
        platform.collisionDistance = 0.5f;
        Host.Frame();
        player.transform.position = new Vector3(10, 0, 0);
        player.myRigidBody.velocity = Vector2.zero;
        Touch(platform, player, "OnCollisionEnter2D");
        Host.RunFor(0.6f);
        Assert.False(platform.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(platform.GetComponent<BoxCollider2D>().usedByEffector);

        var spikes = Spawn<HurtPlayer>("Spikes");
        spikes.damageToGive = 1;
        Host.Frame();
        // Spikes act on OnTriggerStay2D, and a single call with damageToGive 1 leaves health at 2.
        Touch(spikes, player, "OnTriggerStay2D");
        Assert.Equal(2, manager.currentHealth);

        var tire = Spawn<TireBounce>("Tire", 30);
        tire.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        tire.gameObject.AddComponent<Animator>();
        tire.gameObject.AddComponent<AudioSource>();
        tire.tireBounceForce = 12;
        var left = Spawn<KollesMovingGrounds>("LeftGround", 40);
        left.gameObject.AddComponent<AudioSource>();
        left.speed = 10;
        var lamp = Spawn<StreetLamp>("Lamp", 50).Fill();
        lamp.gameObject.AddComponent<SpriteRenderer>();
        lamp.gameObject.AddComponent<AudioSource>();
        lamp.gameObject.AddComponent<ShakeCameraController>();
        var fat = Spawn<FatSplash>("Fat").Fill();
        var cave = Spawn<CaveBreakSound>("CaveBreak").Fill();
        Host.Frame();

        // BounceTire is expected to set the tire's velocity to exactly (0, tireBounceForce), here
        // (0, 12).
        tire.BounceTireAnim();
        tire.BounceTire();
        Assert.Equal(new Vector2(0, 12), tire.GetComponent<Rigidbody2D>().velocity);
        // At speed 10, SwitchPositions brings the ground to y 5 within a second and GoDown returns
        // it to y 0. The tire's Land trigger has been set by the first check.
        left.SwitchPositions();
        Host.RunFor(1);
        Assert.Equal(5f, left.transform.position.y);
        Assert.Contains("Land", tire.GetComponent<Animator>().triggers);
        left.GoDown();
        Host.RunFor(1);
        Assert.Equal(0f, left.transform.position.y);

        // A Bullet-tagged hit swaps the lamp to its brokenLamp sprite and moves it to the Inactive
        // layer.
        Touch(Tagged("Bullet", 50), lamp);
        Assert.Equal(lamp.brokenLamp, lamp.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(LayerMask.NameToLayer("Inactive"), lamp.gameObject.layer);
        // One frame after the splash and cave contacts, glow is gone, a fatSplash clone sits at
        // the hero's x and the cave break sound plays.
        Touch(player, fat);
        Touch(player, cave);
        Host.Frame();
        Assert.Null(Named("glow"));
        Assert.Equal(player.transform.position.x, Named("fatSplash(Clone)").transform.position.x);
        Assert.True(cave.caveBreakSound.isPlaying);
    }
}
