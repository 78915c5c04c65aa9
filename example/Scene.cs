/*
 * Builds each object the examples and tests drive and returns the handles they read back. Each
 * builder makes new GameObjects through Add or the GameObject constructor, attaches components,
 * and fills their private serialized fields by name through Set, which passes each pair to
 * Engine.Set. AddComponent calls a MonoBehaviour's Awake at once, before any Set, while Start
 * waits for the first Engine.Step. Every call makes fresh objects, so building twice gives two
 * independent copies in Engine's shared lists.
 */
using System.Collections.Generic;
using FMODUnity;
using HurricaneVR.Framework.Components;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Zero;

// Builds the objects as a Unity scene file would: their components, tags and serialized fields.
// Program.cs and the tests drive what it builds.
public static class Scene
{
    /// <summary>
    /// The component takes the GameObject's name, and a MonoBehaviour is also registered for frames
    /// before Add returns.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Each pair names a field on the component or on one of its base classes; an unknown name
    /// throws MissingFieldException from Engine.Set.
    /// </summary>
    private static void Set(Object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            Engine.Set(target, field, value);
    }

    public static (CollisionTutorialTargetTree target, Dictionary<string, Variable> variables, Collider head,
        Collider body) TutorialTarget()
    {
        var owner = Add<BehaviourTreeOwner>("Tutorial target");
        // Hit and Death are created, both false, before the target is attached; the names passed
        // to Set below must match these keys.
        owner.behaviour = new Graph();
        var variables = owner.behaviour.blackboard.variables;
        variables["Hit"] = new Variable { value = false };
        variables["Death"] = new Variable { value = false };
        var target = owner.gameObject.AddComponent<CollisionTutorialTargetTree>();
        var head = Add<Collider>("Head");
        var body = Add<Collider>("Body");
        Set(target, ("treeOwner", owner), ("head", new[] { head }), ("body", new[] { body }),
            ("nameVariableHit", "Hit"), ("nameVariableDeath", "Death"));
        return (target, variables, head, body);
    }

    public static DestroyMe Barrel(string parts, float delay, Transform spot)
    {
        var barrel = Add<DestroyMe>("Barrel");
        // The prefab is a live object named after parts, so its copies are found as parts(Clone);
        // spot may be null, as in one of the tests.
        Set(barrel, ("timeToDestroy", delay), ("prefab", new GameObject(parts)), ("overridePrefabPosition", spot));
        return barrel;
    }

    public static GameObject Box(string debris, float life)
    {
        var box = new GameObject("Box");
        box.AddComponent<HVRDamageHandler>().Life = life;
        var destroyed = box.AddComponent<DestroyedInstance>();
        destroyed.prefab = new GameObject(debris);
        destroyed.timerToDestroyPrefab = 2;
        return box;
    }

    // The player: a capsule tagged Player, with its aim point as a child.
    public static (PlayerTargetPosition player, CharacterController capsule, Transform aimPoint) Player(float height)
    {
        // The tag is set in the initializer, before the component is added.
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<PlayerTargetPosition>();
        var capsule = player.gameObject.AddComponent<CharacterController>();
        capsule.height = height;
        var aimPoint = new GameObject("Aim point").transform;
        // Setting parent keeps the world position, the origin here, so the aim point's local
        // position stays zero and it follows the player when the player is moved.
        aimPoint.parent = player.transform;
        Set(player, ("character", capsule), ("bulletTargetTransform", aimPoint));
        return (player, capsule, aimPoint);
    }

    public static (DoorZone zone, Animator animator) Door()
    {
        var door = Add<DoorFrame>("Door");
        var animator = door.gameObject.AddComponent<Animator>();
        Set(door, ("animator", animator));
        var zone = Add<DoorZone>("Door zone");
        Set(zone, ("doorFrame", door));
        return (zone, animator);
    }

    public static TMP_Text FpsCounter()
    {
        var counter = Add<FPSCounter>("FPS");
        var text = counter.gameObject.AddComponent<TMP_Text>();
        Set(counter, ("counterText", text));
        return text;
    }

    public static (NpcCombatParazit parazit, Animator animator, ExtGunBase gun) Parazit()
    {
        var parazit = Add<NpcCombatParazit>("Parazit");
        var animator = parazit.gameObject.AddComponent<Animator>();
        var gun = Gun("Parazit gun", 5);
        Set(parazit, ("animator", animator), ("weapon", gun));
        return (parazit, animator, gun);
    }

    public static (NpcCombatSoldier soldier, AimIK aim, ExtGunBase gun) Soldier()
    {
        var soldier = Add<NpcCombatSoldier>("Soldier");
        var gun = Gun("Rifle", 10);
        // The rifle starts as a child of the soldier, so its parent can be checked after
        // UnAttachWeapon.
        gun.transform.parent = soldier.transform;
        var aim = soldier.gameObject.AddComponent<AimIK>();
        Set(soldier, ("animator", soldier.gameObject.AddComponent<Animator>()), ("gun", gun), ("aim", aim));
        return (soldier, aim, gun);
    }

    public static (NavMeshAgent agent, Animator animator) Walker()
    {
        var walker = Add<NpcMovementAnimator>("Walker");
        var agent = walker.gameObject.AddComponent<NavMeshAgent>();
        var animator = walker.gameObject.AddComponent<Animator>();
        Set(walker, ("agent", agent), ("animator", animator));
        return (agent, animator);
    }

    public static RagdollUtility Ragdoll()
    {
        var ragdoll = Add<RagdollUtility>("NPC body");
        // The controller is added to the same object and then given the RagdollUtility; its Start
        // waits for the first frame.
        Set(ragdoll.gameObject.AddComponent<NpcRagdollController>(), ("ragdoll", ragdoll));
        return ragdoll;
    }

    public static TargetReload StartButton()
    {
        var reload = Add<TargetReload>("Start button");
        reload.transform.position = new Vector3(0, 1, 3);
        Set(reload, ("targetsPrefab", new GameObject("Targets")),
            ("startSound", new EventReference { Path = "event:/Start" }));
        return reload;
    }

    // A gun whose fire point is its own transform, with a loaded magazine.
    public static ExtGunBase Gun(string name, int ammo)
    {
        var gun = Add<ExtGunBase>(name);
        // Bullet copies carry the gun's name plus " bullet(Clone)", the name the callers pass to
        // Find.
        Set(gun, ("firePoint", gun.transform), ("bulletPrefab", new GameObject(name + " bullet")));
        gun.LoadMagazine(Add<WeaponMagazine>(name + " magazine"));
        // Ammo is written through Magazine after LoadMagazine, so it lands on the magazine the gun
        // now holds.
        gun.Magazine.CurrentAmmo = ammo;
        return gun;
    }
}
