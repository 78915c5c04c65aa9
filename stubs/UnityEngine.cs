// Stand-in for the Unity engine (UnityEngine): only the members that src/ calls,
// plus Engine, which plays the engine's frame loop and sets serialized fields as a scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;

    public static GameObject Instantiate(GameObject original) =>
        Instantiate(original, original.transform.position, Quaternion.identity);

    /// <summary>
    /// Only the object's own components are shallow-copied, without children, and the rotation
    /// argument is ignored; Unity copies the whole hierarchy and applies the rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        foreach (var c in original.components.Where(c => c is not Transform))
            copy.Add(c.Copy());
        return copy;
    }

    public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = Add(new Transform());
        Engine.objects.Add(this);
    }

    // The newest live object of that name, or null.
    public static GameObject Find(string name) => Engine.objects.LastOrDefault(g => g && g.name == name);

    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T c) where T : Component
    {
        c.gameObject = this;
        c.name = name;
        components.Add(c);
        if (c is MonoBehaviour m)
        {
            m.started = false;
            Engine.behaviours.Add(m);
            m.Call("Awake");
        }
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, object value)
    {
        // A name that no MonoBehaviour declares is skipped silently here, whereas Unity's
        // SendMessage by default logs an error when nothing receives it.
        foreach (var m in components.OfType<MonoBehaviour>().ToList())
            m.Call(methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
    internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Call(string method, params object[] args) => GetType().GetMethod(method, Engine.Members)?.Invoke(this, args);

    /// <summary>
    /// The routine does not run until the next Engine.Step, while Unity's StartCoroutine runs it up
    /// to its first yield at once.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) =>
        Engine.routines.Add(new Engine.Routine(this, routine));
}

public record WaitForSeconds(float seconds);

public record WaitUntil(Func<bool> predicate);

public class Transform : Component
{
    private Transform parentTransform;
    private Vector3 forwardDirection = new(0, 0, 1);
    public Vector3 localPosition;

    public Vector3 position
    {
        // Parent rotation and scale play no part here, unlike Unity, where the world position goes
        // through them.
        get => parent ? parent.position + localPosition : localPosition;
        set => localPosition = parent ? value - parent.position : value;
    }

    public Transform parent
    {
        get => parentTransform;
        set
        {
            var world = position;
            parentTransform = value;
            position = world;
        }
    }

    public Vector3 forward => forwardDirection;

    public void LookAt(Transform target) => forwardDirection = (target.position - position).normalized;
}

public class Animator : Component
{
    public float NormalizedTime;
    public readonly List<int> Triggers = new();
    public readonly Dictionary<int, float> Parameters = new();

    /// <summary>
    /// String.GetHashCode can differ between .NET processes, unlike Unity's fixed hash, so these
    /// ids match only within one run.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();

    public void Play(int stateNameHash, int layer, float normalizedTime) => NormalizedTime = normalizedTime;

    public void SetTrigger(int id) => Triggers.Add(id);
    public void SetInteger(int id, int value) => Parameters[id] = value;
    public void SetFloat(int id, float value) => Parameters[id] = value;
}

public class Rigidbody : Component
{
    public Vector3 Force;
    /// <summary>
    /// Forces are only summed into Force and nothing moves, whereas Unity applies them to the
    /// body's velocity in its physics step.
    /// </summary>
    public void AddForce(Vector3 force) => Force += force;
}

public class Collider : Component
{
}

public class CharacterController : Collider
{
    public float height;
}

public struct ContactPoint
{
    public Vector3 point;
}

public class Collision
{
    public Vector3 relativeVelocity;
    public ContactPoint[] contacts;
}

public struct RaycastHit
{
    public Collider collider;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    public static Quaternion identity => new();
}

public static class Mathf
{
    public static float Clamp01(float value) => Clamp(value, 0, 1);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    private static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public enum KeyCode
{
    Space
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public class SerializeField : Attribute
{
}

public abstract class PropertyAttribute : Attribute
{
}

public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Routine> routines = new();
    internal static readonly List<(Object obj, float time)> destroys = new();
    internal static KeyCode[] keys = Array.Empty<KeyCode>();
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal record Routine(MonoBehaviour owner, IEnumerator steps)
    {
        public Func<bool> ready = () => true;
    }

    // One frame: Start once, then Update on every live MonoBehaviour, then the coroutines, then the
    // Destroys that are due. The keys count as pressed in this frame only.
    public static void Step(float deltaTime, params KeyCode[] keysDown)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        keys = keysDown;

        foreach (var b in behaviours.Where(b => b).ToList())
        {
            if (!b.started)
            {
                b.started = true;
                b.Call("Start");
            }
            b.Call("Update");
        }

        foreach (var r in routines.ToList())
        {
            if (!r.ready())
                continue;
            if (!r.owner || !r.steps.MoveNext())
            {
                routines.Remove(r);
                continue;
            }
            var until = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
            r.ready = r.steps.Current is WaitUntil w ? w.predicate : () => Time.time >= until;
        }

        foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
        {
            destroys.Remove(d);
            if (d.obj is GameObject g)
            {
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    m.Call("OnDestroy");
                g.components.ForEach(c => c.destroyed = true);
            }
            d.obj.destroyed = true;
        }
    }

    // Sets a serialized field, also one that a base class declares, as a scene file does.
    public static void Set(Object target, string field, object value)
    {
        var type = target.GetType();
        FieldInfo info;
        while ((info = type.GetField(field, Members)) == null)
            type = type.BaseType ?? throw new MissingFieldException(target.GetType().Name, field);
        info.SetValue(target, value);
    }
}
