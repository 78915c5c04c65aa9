/*
 * Checks the scene components with xUnit facts that build objects through Scene's builders and
 * drive them by SendMessage, direct calls and Engine.Step. All facts share Engine's static lists
 * and Time.time, and GameObjects are not removed from those lists. Results are therefore read
 * through the handles the builders return, through Find, which yields the newest live object of a
 * name, or through RuntimeManager.Instances filtered by event path. Timing is checked with frames
 * that fall just short of a delay and then just past it.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;
using static Scene;

// One class, so the tests run one at a time on the engine stand-in's shared frame loop.
public class JobTests
{
    [Fact]
    public void ImpactSoundVolumeFollowsSpeedSquared()
    {
        var drop = Add<AudioDropRigidBody>("Crate");
        drop.clip = new EventReference { Path = "impact" };
        // Volumes 1 and 0.25 are expected for 6 and 2.5 m/s and no event for 0.4; the empty second
        // contact must not move the sound off the first contact's point.
        foreach (var speed in new[] { 6f, 2.5f, 0.4f })
            drop.gameObject.SendMessage("OnCollisionEnter", new Collision
            {
                relativeVelocity = new Vector3(0, speed, 0),
                contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3) }, new ContactPoint() }
            });

        var played = RuntimeManager.Instances.Where(i => i.Path == "impact").ToList();
        Assert.Equal(new[] { 1f, 0.25f }, played.Select(i => i.Volume));
        Assert.All(played, i => Assert.True(i.Started && i.Released && i.Attributes.position.Equals(new Vector3(1, 2, 3))));
    }

    [Fact]
    public void TargetHitsSetTheFlagsOnlyWhileAlive()
    {
        var (target, variables, head, body) = TutorialTarget();

        target.OnHit(new RaycastHit { collider = body });
        Assert.Equal(true, variables["Hit"].value);
        variables["Hit"].value = false;
        target.OnHit(new RaycastHit { collider = head });
        Assert.Equal(true, variables["Death"].value);
        // After Death, a body hit is expected to leave Hit at the false written by hand above.
        target.OnHit(new RaycastHit { collider = body });
        Assert.Equal(false, variables["Hit"].value);
        // With Death removed, the expected KeyNotFoundException shows that each hit looks Death up
        // by its key.
        variables.Remove("Death");
        Assert.Throws<KeyNotFoundException>(() => target.OnHit(new RaycastHit { collider = body }));
    }

    [Fact]
    public void DestroyMeSpawnsThePrefabOnceTheDelayHasPassed()
    {
        var spot = new GameObject().transform;
        spot.position = new Vector3(0, 1, 5);
        var moved = Barrel("Moved parts", 1, spot);
        // With no delay and no spot, these parts are expected at the barrel's own position, (2, 0,
        // 0).
        var plain = Barrel("Plain parts", 0, null);
        plain.transform.position = new Vector3(2, 0, 0);

        moved.Process();
        plain.Process();
        // 0.5 s is short of the 1 s delay; the next 0.6 s frame reaches 1.1 s, past it.
        Engine.Step(0.5f);
        Assert.True(moved.gameObject);
        Engine.Step(0.6f);
        Assert.False(moved.gameObject);
        Assert.Equal(spot.position, GameObject.Find("Moved parts(Clone)").transform.position);
        Assert.Equal(plain.transform.position, GameObject.Find("Plain parts(Clone)").transform.position);
    }

    [Fact]
    public void DebrisAppearsOnlyWithNoLifeLeftAndExpires()
    {
        Object.Destroy(Box("Debris", 0));
        Object.Destroy(Box("Living debris", 5));

        // Both Destroys are already due, so this one frame handles both; only the box with Life 0
        // is expected to leave debris.
        Engine.Step(0.1f);
        var debris = GameObject.Find("Debris(Clone)");
        Assert.True(debris);
        Assert.Null(GameObject.Find("Living debris(Clone)"));
        Engine.Step(2.1f);
        Assert.False(debris);
    }

    [Fact]
    public void DoorMovesOnlyForThePlayer()
    {
        var (zone, animator) = Door();
        var (_, player, _) = Player(1.8f);
        float Frame(float seconds)
        {
            Engine.Step(seconds);
            return animator.NormalizedTime;
        }

        zone.gameObject.SendMessage("OnTriggerEnter", Add<Collider>("Cart"));
        Assert.Equal(0, Frame(0.5f));
        zone.gameObject.SendMessage("OnTriggerEnter", player);
        // The expected values move NormalizedTime by the frame's seconds, clamped to 0..1: 0.5,
        // then 0.5 + 0.6 = 1.1 held at 1, then 1; on exit 1 - 0.5 = 0.5, then 0.5 - 0.6 held at 0.
        Assert.Equal(new[] { 0.5f, 1, 1 }, new[] { Frame(0.5f), Frame(0.6f), Frame(0.5f) });
        zone.gameObject.SendMessage("OnTriggerExit", player);
        Assert.Equal(new[] { 0.5f, 0 }, new[] { Frame(0.5f), Frame(0.6f) });
    }

    [Fact]
    public void FpsCounterShowsTheFramesOfEachSecond()
    {
        var text = FpsCounter();

        for (var i = 0; i < 4; i++)
            Engine.Step(0.3f);
        Assert.Null(text.text);
        Engine.Step(0.3f);
        Assert.Equal("FPS: 5", text.text);
        for (var i = 0; i < 4; i++)
            Engine.Step(0.3f);
        Assert.Equal("FPS: 4", text.text);
    }

    [Fact]
    public void ParazitAimsAndFiresAtTheStrikeThenWaitsForItsCooldown()
    {
        var (player, _, _) = Player(1.8f);
        player.transform.position = new Vector3(0, 0, 10);
        var attack = Animator.StringToHash("Attack");
        var (parazit, animator, gun) = Parazit();

        // ResetCooldown lets the first Attack begin at once; a frame later Attack is expected to
        // report Running with a single Attack trigger.
        parazit.ResetCooldown();
        parazit.Attack(player.gameObject, true);
        Engine.Step(0.1f);
        Assert.Equal(Status.Running, parazit.Attack(player.gameObject, true));
        Assert.Equal(new[] { attack }, animator.Triggers);
        // The strike is expected to turn the gun toward the player's aim point and spend one of
        // its 5 rounds.
        parazit.AnimAttackCallback();
        Assert.Equal((player.GetTarget().position - gun.transform.position).normalized, gun.transform.forward);
        Assert.Equal(4, gun.Magazine.CurrentAmmo);
        Engine.Step(0.1f);
        Assert.Equal(Status.Success, parazit.Attack(player.gameObject, true));
        // The cooldown outlasts the strike: five UpdateTime calls with 0.5 s frames, 2.5 s in all,
        // are expected to end it.
        Assert.Equal(Status.Running, parazit.GetAttackStatus());
        for (var i = 0; i < 5; i++)
        {
            parazit.UpdateTime();
            Engine.Step(0.5f);
        }
        Assert.Equal(Status.Success, parazit.GetAttackStatus());

        var (aggressive, aggressiveAnimator, _) = Parazit();
        aggressive.ResetCooldown();
        // While aggressive, no trigger is expected until Aggressive has run and five 0.6 s frames,
        // 3 s, have passed; then Aggressive, then Attack.
        aggressive.SetAggressive(true);
        aggressive.Attack(player.gameObject, true);
        Engine.Step(0.1f);
        Assert.Empty(aggressiveAnimator.Triggers);
        aggressive.Aggressive();
        for (var i = 0; i < 5; i++)
            Engine.Step(0.6f);
        aggressive.Attack(player.gameObject, true);
        Engine.Step(0.1f);
        Assert.Equal(new[] { Animator.StringToHash("Aggressive"), attack }, aggressiveAnimator.Triggers);
    }

    [Fact]
    public void SoldierAimsAndShootsOnceTheCooldownHasPassed()
    {
        var (player, _, aimPoint) = Player(1.8f);
        var (soldier, aim, gun) = Soldier();

        for (var i = 0; i < 3; i++)
        {
            // Three 0.5 s frames, 1.5 s, are expected to aim without a shot; the fourth, at 2 s,
            // spends one of the 10 rounds.
            Engine.Step(0.5f);
            soldier.Attack(player.gameObject, true);
        }
        Assert.Same(aimPoint, aim.solver.target);
        Assert.Equal(10, gun.Magazine.CurrentAmmo);
        Engine.Step(0.5f);
        soldier.Attack(player.gameObject, true);
        Assert.Equal(9, gun.Magazine.CurrentAmmo);
        var crate = new GameObject();
        soldier.Attack(crate, true);
        Assert.Same(crate.transform, aim.solver.target);

        soldier.UnAttachWeapon();
        Assert.Null(gun.transform.parent);
        Assert.NotNull(gun.GetComponent<Rigidbody>());
    }

    [Fact]
    public void MovementSpeedIsTheShareOfTheAgentsSpeed()
    {
        var (agent, animator) = Walker();
        float Speed(float speed, float velocity)
        {
            agent.speed = speed;
            agent.velocity = new Vector3(velocity, 0, 0);
            Engine.Step(0.1f);
            return animator.Parameters[Animator.StringToHash("Speed")];
        }

        // Expected Speed is velocity over agent speed, kept within 0..1: 1.5 / 3 = 0.5, 6 / 3 = 2
        // held at 1, and 0 when speed is 0.
        Assert.Equal(new[] { 0.5f, 1, 0 }, new[] { Speed(3, 1.5f), Speed(3, 6), Speed(0, 1) });
    }

    [Fact]
    public void RagdollStartsOffAndSpaceTurnsItOn()
    {
        var ragdoll = Ragdoll();
        ragdoll.EnableRagdoll();

        // EnableRagdoll ran before the first frame, yet that frame is expected to turn the ragdoll
        // off again.
        Engine.Step(0.1f);
        Assert.False(ragdoll.Ragdolled);
        Engine.Step(0.1f, KeyCode.Space);
        Assert.True(ragdoll.Ragdolled);
    }

    [Fact]
    public void AimPointIsAtFourFifthsOfTheCapsule()
    {
        var (player, _, _) = Player(2);
        player.transform.position = new Vector3(1, 1, 1);

        // Four fifths of the height 2 is 1.6, so from y = 1 the aim point is at 2.6.
        Assert.Equal(new Vector3(1, 2.6f, 1), player.GetTarget().position);
    }

    [Fact]
    public void StartGamePlaysTheSoundAndReplacesTheTargets()
    {
        var reload = StartButton();

        reload.StartGame();
        Engine.Step(0.1f);
        var first = GameObject.Find("Targets(Clone)");
        reload.StartGame();
        Engine.Step(0.1f);

        var played = RuntimeManager.Instances.Where(i => i.Path == "event:/Start" && i.Started);
        // Both start sounds are expected at the button's position, and the second StartGame is
        // expected to end the first targets.
        Assert.Equal(2, played.Count(i => i.Attributes.position.Equals(reload.transform.position)));
        Assert.False(first);
        Assert.True(GameObject.Find("Targets(Clone)"));
    }

    [Fact]
    public void WeaponFiresOnlyWithAmmo()
    {
        var gun = Gun("Pistol", 1);
        gun.transform.position = new Vector3(0, 1, 0);

        gun.Fire();
        var bullet = GameObject.Find("Pistol bullet(Clone)");
        Assert.Equal(gun.transform.position, bullet.transform.position);
        // The fire point is the gun's own transform, facing (0, 0, 1), so the expected force is
        // 500 along it.
        Assert.Equal(new Vector3(0, 0, 500), bullet.GetComponent<Rigidbody>().Force);
        Assert.Equal(0, gun.Magazine.CurrentAmmo);
        gun.Fire();
        gun.Magazine.CurrentAmmo = 1;
        gun.UnloadMagazine();
        gun.Fire();
        // An empty Fire and a Fire after unloading a refilled magazine are both expected to spawn
        // nothing, so Find still returns the first bullet.
        Assert.Same(bullet, GameObject.Find("Pistol bullet(Clone)"));
    }
}
