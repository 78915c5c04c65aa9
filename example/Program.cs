// Plays the host's part, as a Unity scene would: builds the objects, sets their serialized fields,
// and delivers frames, physics messages, animation events, UI calls and the behaviour tree's calls.
// Each line prints what the project's code did.
using System;
using System.Linq;
using FMODUnity;
using HurricaneVR.Framework.Components;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using RootMotion.FinalIK;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Zero;
using Object = UnityEngine.Object;

// 1. Impact sound: two drops.
var crate = Add<AudioDropRigidBody>("Crate");
crate.clip = new EventReference { Path = "event:/Impact" };
foreach (var speed in new[] { 4f, 0.3f })
    crate.gameObject.SendMessage("OnCollisionEnter", new Collision
    {
        relativeVelocity = new Vector3(0, speed, 0),
        contacts = new[] { new ContactPoint { point = new Vector3(1, 0, 2) } }
    });
var impacts = RuntimeManager.Instances.Where(i => i.Path == "event:/Impact").ToList();
Console.WriteLine($"1. Impact sound: drops at 4 and 0.3 m/s: {impacts.Count} event, at {impacts[0].Attributes.position}, volume {impacts[0].Volume:0.00}");

// 2. Tutorial target: a body hit, then a head hit.
var graph = new Graph();
graph.blackboard.variables["Hit"] = new Variable { value = false };
graph.blackboard.variables["Death"] = new Variable { value = false };
var owner = Add<BehaviourTreeOwner>("Tutorial target");
owner.behaviour = graph;
var target = owner.gameObject.AddComponent<CollisionTutorialTargetTree>();
var head = Add<Collider>("Head");
var body = Add<Collider>("Body");
Engine.Set(target, "treeOwner", owner);
Engine.Set(target, "head", new[] { head });
Engine.Set(target, "body", new[] { body });
Engine.Set(target, "nameVariableHit", "Hit");
Engine.Set(target, "nameVariableDeath", "Death");
target.OnHit(new RaycastHit { collider = body });
var hitAfterBody = graph.blackboard.variables["Hit"].value;
target.OnHit(new RaycastHit { collider = head });
Console.WriteLine($"2. Tutorial target: body hit: Hit={hitAfterBody}; head hit: Death={graph.blackboard.variables["Death"].value}");

// 3. DestroyMe.Process with a delay of 1 s.
var barrel = Add<DestroyMe>("Barrel");
var spot = new GameObject("Spot").transform;
spot.position = new Vector3(0, 1, 5);
Engine.Set(barrel, "timeToDestroy", 1f);
Engine.Set(barrel, "prefab", new GameObject("Barrel parts"));
Engine.Set(barrel, "overridePrefabPosition", spot);
barrel.Process();
Engine.Step(0.5f);
var aliveAtHalf = (bool)barrel.gameObject;
Engine.Step(0.5f);
Console.WriteLine($"3. DestroyMe, 1 s delay: alive at 0.5 s: {aliveAtHalf}, at 1 s: {(bool)barrel.gameObject}; copy at {GameObject.Find("Barrel parts(Clone)").transform.position}");

// 4. DestroyedInstance: the damage system destroys the object once its Life is 0.
var box = new GameObject("Box");
box.transform.position = new Vector3(3, 0, 0);
var handler = box.AddComponent<HVRDamageHandler>();
var destroyed = box.AddComponent<DestroyedInstance>();
destroyed.prefab = new GameObject("Box debris");
destroyed.timerToDestroyPrefab = 2f;
handler.Life = 0;
Object.Destroy(box);
Engine.Step(0.5f);
var debris = GameObject.Find("Box debris(Clone)");
var debrisPosition = debris.transform.position;
Engine.Step(2f);
Console.WriteLine($"4. DestroyedInstance, Life 0: debris at {debrisPosition}, alive after its 2 s timer: {(bool)debris}");

// The player: a capsule of height 1.8 with an aim point as its child.
var player = new GameObject("Player") { tag = "Player" };
player.transform.position = new Vector3(0, 0, 10);
var capsule = player.AddComponent<CharacterController>();
capsule.height = 1.8f;
var aimPoint = new GameObject("Aim point").transform;
aimPoint.parent = player.transform;
var playerTarget = player.AddComponent<PlayerTargetPosition>();
Engine.Set(playerTarget, "character", capsule);
Engine.Set(playerTarget, "bulletTargetTransform", aimPoint);

// 5. Automatic door.
var door = Add<DoorFrame>("Door");
var doorAnimator = door.gameObject.AddComponent<Animator>();
Engine.Set(door, "animator", doorAnimator);
var zone = Add<DoorZone>("Door zone");
Engine.Set(zone, "doorFrame", door);
string DoorFrames(string message, Collider collider, int frames)
{
    zone.gameObject.SendMessage(message, collider);
    return string.Join(" ", Enumerable.Range(0, frames).Select(_ =>
    {
        Engine.Step(0.5f);
        return doorAnimator.NormalizedTime.ToString("0.0");
    }));
}
Console.WriteLine($"5. Door, 0.5 s frames: untagged in: {DoorFrames("OnTriggerEnter", Add<Collider>("Cart"), 1)}; Player in: {DoorFrames("OnTriggerEnter", capsule, 3)}; out: {DoorFrames("OnTriggerExit", capsule, 3)}");

// 6. FPS counter: two seconds at 1/30 s a frame.
var counter = Add<FPSCounter>("FPS");
var counterText = counter.gameObject.AddComponent<TMP_Text>();
Engine.Set(counter, "counterText", counterText);
for (var i = 0; i < 60; i++)
    Engine.Step(1 / 30f);
Console.WriteLine($"6. FPS counter, 2 s at 1/30 s a frame: \"{counterText.text}\"");

// 7. Parazit: the behaviour tree's calls each frame, and the animation event at the strike.
var parazit = Add<NpcCombatParazit>("Parazit");
var parazitAnimator = parazit.gameObject.AddComponent<Animator>();
var parazitGun = Gun("Parazit gun", 5);
Engine.Set(parazit, "animator", parazitAnimator);
Engine.Set(parazit, "weapon", parazitGun);
Status TreeFrame()
{
    parazit.UpdateTime();
    parazit.Aggressive();
    var status = parazit.Attack(player, true);
    Engine.Step(0.1f);
    return status;
}
var frames = 1;
for (; frames < 100 && !parazitAnimator.Triggers.Contains(Animator.StringToHash("Attack")); frames++)
    TreeFrame();
var beforeStrike = TreeFrame();
parazit.AnimAttackCallback();
TreeFrame();
Console.WriteLine($"7. Parazit, tree calls at 0.1 s frames: attack after {frames} frames, Attack {beforeStrike}, then {TreeFrame()} after the strike; gun facing {parazitGun.transform.forward} toward the aim point at {aimPoint.position}, ammo {parazitGun.Magazine.CurrentAmmo} of 5, bullet force {GameObject.Find("Parazit gun bullet(Clone)").GetComponent<Rigidbody>().Force}");

// 8. Soldier: Attack each frame for 3 s, then the gun is dropped.
var soldier = Add<NpcCombatSoldier>("Soldier");
var soldierGun = Gun("Rifle", 10);
soldierGun.transform.parent = soldier.transform;
var aim = soldier.gameObject.AddComponent<AimIK>();
Engine.Set(soldier, "animator", soldier.gameObject.AddComponent<Animator>());
Engine.Set(soldier, "gun", soldierGun);
Engine.Set(soldier, "aim", aim);
for (var i = 0; i < 30; i++)
{
    soldier.Attack(player, true);
    Engine.Step(0.1f);
}
soldier.UnAttachWeapon();
Console.WriteLine($"8. Soldier, Attack each 0.1 s frame for 3 s: aims at {aim.solver.target.name}, shots {10 - soldierGun.Magazine.CurrentAmmo}; dropped gun: parent {(soldierGun.transform.parent ? soldierGun.transform.parent.name : "none")}, Rigidbody {(bool)soldierGun.GetComponent<Rigidbody>()}");

// 9. Movement animator.
var walker = Add<NpcMovementAnimator>("Walker");
var agent = walker.gameObject.AddComponent<NavMeshAgent>();
agent.speed = 3;
agent.velocity = new Vector3(1.5f, 0, 0);
var walkerAnimator = walker.gameObject.AddComponent<Animator>();
Engine.Set(walker, "agent", agent);
Engine.Set(walker, "animator", walkerAnimator);
Engine.Step(0.1f);
Console.WriteLine($"9. Movement animator, agent speed 3 moving at 1.5: Speed {walkerAnimator.Parameters[Animator.StringToHash("Speed")]}");

// 10. Ragdoll controller.
var ragdoll = Add<RagdollUtility>("NPC body");
ragdoll.EnableRagdoll();
var ragdollController = ragdoll.gameObject.AddComponent<NpcRagdollController>();
Engine.Set(ragdollController, "ragdoll", ragdoll);
Engine.Step(0.1f);
var afterStart = ragdoll.Ragdolled;
Engine.Step(0.1f, KeyCode.Space);
Console.WriteLine($"10. Ragdoll: after Start: {afterStart}; after a frame with Space: {ragdoll.Ragdolled}");

// 11. Player aim point.
Console.WriteLine($"11. Player aim point, capsule height {capsule.height}: {playerTarget.GetTarget().position.y - player.transform.position.y:0.00} above the player");

// 12. TargetReload: the start button pressed twice.
var reload = Add<TargetReload>("Start button");
reload.transform.position = new Vector3(0, 1, 3);
Engine.Set(reload, "targetsPrefab", new GameObject("Targets"));
Engine.Set(reload, "startSound", new EventReference { Path = "event:/Start" });
reload.StartGame();
Engine.Step(0.1f);
var firstTargets = GameObject.Find("Targets(Clone)");
reload.StartGame();
Engine.Step(0.1f);
var starts = RuntimeManager.Instances.Where(i => i.Path == "event:/Start" && i.Started).ToList();
Console.WriteLine($"12. StartGame twice: {starts.Count} start sounds at {string.Join(", ", starts.Select(s => s.Attributes.position))}; first targets alive: {(bool)firstTargets}, newest alive: {(bool)GameObject.Find("Targets(Clone)")}");

// 13. Weapon: a magazine of 2, fired three times, then unloaded and fired again.
var pistol = Gun("Pistol", 2);
var bullets = Enumerable.Range(0, 3).Select(_ =>
{
    pistol.Fire();
    return GameObject.Find("Pistol bullet(Clone)");
}).Distinct().ToList();
var ammoLeft = pistol.Magazine.CurrentAmmo;
pistol.UnloadMagazine();
pistol.Fire();
Console.WriteLine($"13. Weapon, magazine of 2, Fire x3: {bullets.Count} bullets, forces {string.Join(", ", bullets.Select(b => b.GetComponent<Rigidbody>().Force))}, ammo {ammoLeft}; unloaded, Fire spawns a bullet: {GameObject.Find("Pistol bullet(Clone)") != bullets.Last()}");

static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

// A gun whose fire point is its own transform, with a loaded magazine.
static ExtGunBase Gun(string name, int ammo)
{
    var gun = Add<ExtGunBase>(name);
    Engine.Set(gun, "firePoint", gun.transform);
    Engine.Set(gun, "bulletPrefab", new GameObject(name + " bullet"));
    var magazine = Add<WeaponMagazine>(name + " magazine");
    magazine.CurrentAmmo = ammo;
    gun.LoadMagazine(magazine);
    return gun;
}
