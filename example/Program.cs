// The host's part: Scene builds the objects; this delivers frames, messages, events and calls.
using System;
using System.Linq;
using FMODUnity;
using NodeCanvas.Framework;
using UnityEngine;
using static Scene;

// Add makes a fresh GameObject named Crate; a MonoBehaviour added this way gets its Awake before
// Add returns.
var crate = Add<AudioDropRigidBody>("Crate");
crate.clip = new EventReference { Path = "event:/Impact" };
// One fast and one slow drop; SendMessage calls OnCollisionEnter by reflection on each
// MonoBehaviour of the crate, so no frame runs in between.
foreach (var speed in new[] { 4f, 0.3f })
    crate.gameObject.SendMessage("OnCollisionEnter", new Collision
        { relativeVelocity = new Vector3(0, speed, 0), contacts = new[] { new ContactPoint { point = new Vector3(1, 0, 2) } } });
// RuntimeManager.Instances keeps every event instance created in the run, so the path filter
// leaves only impacts; impacts[0] throws if neither drop played one.
var impacts = RuntimeManager.Instances.Where(i => i.Path == "event:/Impact").ToList();
Console.WriteLine($"1. Impact sound, drops at 4 and 0.3 m/s: {impacts.Count} event at {impacts[0].Attributes.position}, volume {impacts[0].Volume:0.00}");

// The dictionary returned is the blackboard's own, so reading it after OnHit shows what the target
// wrote.
var (target, variables, head, body) = TutorialTarget();
target.OnHit(new RaycastHit { collider = body });
var hit = variables["Hit"].value;
target.OnHit(new RaycastHit { collider = head });
Console.WriteLine($"2. Tutorial target: body hit: Hit {hit}; head hit: Death {variables["Death"].value}");

var spot = new GameObject("Spot").transform;
spot.position = new Vector3(0, 1, 5);
var barrel = Barrel("Barrel parts", 1, spot);
barrel.Process();
// The 0.5 s frame stays short of the 1 s delay; the next 0.6 s frame brings the total to 1.1 s,
// past it.
Engine.Step(0.5f);
// The bool conversion turns false once Engine has processed a Destroy for the object.
var aliveAtHalf = (bool)barrel.gameObject;
Engine.Step(0.6f);
Console.WriteLine($"3. DestroyMe, 1 s delay: alive at 0.5 s {aliveAtHalf}, at 1.1 s {(bool)barrel.gameObject}; copy at {GameObject.Find("Barrel parts(Clone)").transform.position}");

var box = Box("Box debris", 0);
box.transform.position = new Vector3(3, 0, 0);
UnityEngine.Object.Destroy(box); // the damage system's part, once Life is 0
// Destroy queued the box as due at the current Time.time, so this step calls OnDestroy on each of
// its MonoBehaviours and then marks all its components destroyed.
Engine.Step(0.5f);
var debris = GameObject.Find("Box debris(Clone)");
// The position is taken before the 2.1 s frame, which passes the 2 s timerToDestroyPrefab set in
// Scene.Box.
var debrisPosition = debris.transform.position;
Engine.Step(2.1f);
Console.WriteLine($"4. DestroyedInstance, Life 0: debris at {debrisPosition}, alive after its 2 s timer {(bool)debris}");

var (player, capsule, aimPoint) = Player(1.8f);
player.transform.position = new Vector3(0, 0, 10);

var (zone, doorAnimator) = Door();
// Sends one trigger message to the zone, then plays the given number of 0.5 s frames and lists
// NormalizedTime after each; every call acts on the same zone and animator.
string DoorFrames(string message, Collider collider, int frames)
{
    zone.gameObject.SendMessage(message, collider);
    return string.Join(" ", Enumerable.Range(0, frames).Select(_ => { Engine.Step(0.5f); return doorAnimator.NormalizedTime; }));
}
// The Cart collider keeps the default Untagged tag, while capsule sits on the object tagged
// Player.
Console.WriteLine($"5. Door, 0.5 s frames: untagged in: {DoorFrames("OnTriggerEnter", Add<Collider>("Cart"), 1)}; Player in: {DoorFrames("OnTriggerEnter", capsule, 3)}; out: {DoorFrames("OnTriggerExit", capsule, 3)}");

var counterText = FpsCounter();
for (var i = 0; i < 60; i++)
    Engine.Step(1 / 30f);
Console.WriteLine($"6. FPS counter, 2 s at 1/30 s a frame: {counterText.text}");

var (parazit, parazitAnimator, parazitGun) = Parazit();
// One tick of the tree: UpdateTime, Aggressive and Attack in that order, then a 0.1 s frame; it
// returns Attack's status from before the step.
Status TreeFrame()
{
    parazit.UpdateTime();
    parazit.Aggressive();
    var status = parazit.Attack(player.gameObject, true);
    Engine.Step(0.1f);
    return status;
}
var frames = 1;
// frames starts at 1 and grows once per tick, so it ends one above the number of ticks run before
// the Attack trigger shows, or at 100 if it never does.
for (; frames < 100 && !parazitAnimator.Triggers.Contains(Animator.StringToHash("Attack")); frames++)
    TreeFrame();
var beforeStrike = TreeFrame();
parazit.AnimAttackCallback(); // the animation event at the strike
TreeFrame();
Console.WriteLine($"7. Parazit, tree calls each 0.1 s frame: attack at frame {frames}, Attack {beforeStrike}, after the strike {TreeFrame()}; gun facing {parazitGun.transform.forward} toward {aimPoint.position}, ammo {parazitGun.Magazine.CurrentAmmo} of 5");

var (soldier, aim, rifle) = Soldier();
for (var i = 0; i < 30; i++)
{
    soldier.Attack(player.gameObject, true);
    Engine.Step(0.1f);
}
soldier.UnAttachWeapon();
// 10 - CurrentAmmo counts shots because Scene.Gun loaded the rifle with 10.
Console.WriteLine($"8. Soldier, Attack each 0.1 s frame for 3 s: aims at {aim.solver.target.name}, shots {10 - rifle.Magazine.CurrentAmmo}; dropped gun has a parent {(bool)rifle.transform.parent}, a Rigidbody {(bool)rifle.GetComponent<Rigidbody>()}");

var (agent, walkerAnimator) = Walker();
agent.speed = 3;
agent.velocity = new Vector3(1.5f, 0, 0);
Engine.Step(0.1f);
Console.WriteLine($"9. Movement animator, agent speed 3 moving at 1.5: Speed {walkerAnimator.Parameters[Animator.StringToHash("Speed")]}");

var ragdoll = Ragdoll();
ragdoll.EnableRagdoll();
Engine.Step(0.1f);
var afterStart = ragdoll.Ragdolled;
// Space counts as pressed in this step only.
Engine.Step(0.1f, KeyCode.Space);
Console.WriteLine($"10. Ragdoll: after Start {afterStart}; after a frame with Space {ragdoll.Ragdolled}");

Console.WriteLine($"11. Aim point, capsule height {capsule.height}: {player.GetTarget().position.y - player.transform.position.y:0.00} above the player");

var reload = StartButton();
reload.StartGame();
Engine.Step(0.1f);
var firstTargets = GameObject.Find("Targets(Clone)");
reload.StartGame();
Engine.Step(0.1f);
// The query is lazy and runs inside the WriteLine, after both starts.
var starts = RuntimeManager.Instances.Where(i => i.Path == "event:/Start" && i.Started).Select(i => i.Attributes.position);
Console.WriteLine($"12. StartGame twice: start sounds at {string.Join(", ", starts)}; first targets alive {(bool)firstTargets}, newest {(bool)GameObject.Find("Targets(Clone)")}");

var pistol = Gun("Pistol", 2);
// Find returns the newest bullet after each Fire; Distinct drops the repeat when a Fire spawns
// none, so the count is of bullets actually made.
var bullets = Enumerable.Range(0, 3).Select(_ => { pistol.Fire(); return GameObject.Find("Pistol bullet(Clone)"); }).Distinct().ToList();
var ammoLeft = pistol.Magazine.CurrentAmmo;
pistol.UnloadMagazine();
pistol.Fire();
Console.WriteLine($"13. Weapon, magazine of 2, Fire x3: {bullets.Count} bullets, forces {string.Join(", ", bullets.Select(b => b.GetComponent<Rigidbody>().Force))}, ammo {ammoLeft}; unloaded, Fire spawns a bullet {GameObject.Find("Pistol bullet(Clone)") != bullets.Last()}");
