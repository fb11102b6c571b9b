// A plain stand-in for the Unity engine, which is not rebuilt here: it is not Unity's code and holds
// only the members that the scripts in src/ and the example call, written from those callers.
// Engine, at the bottom, is the stand-in's own loop for the host (example/) to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    // Holds euler angles only.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public override string ToString() => eulerAngles.ToString();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class PlayerPrefs
    {
        // Kept in memory; the host fills it from its arguments and lists it.
        public static readonly SortedDictionary<string, int> Saved = new SortedDictionary<string, int>();
        public static int GetInt(string key) => Saved.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => Saved[key] = value;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.Level;
        public static void LoadLevel(string name) => Engine.Pending = name;
        public static void LoadLevel(int index) => Engine.Pending = Engine.Scenes[index].name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        // Only RectTransform is looked at: it makes a UI object.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Notify(this, value);
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        T Attach<T>(T component) where T : Component { component.gameObject = this; components.Add(component); return component; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => activeInHierarchy ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// Returns the first active object with the tag, or null. Unlike Unity, this stub does not
        /// throw for a tag that was never defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    // World position = parent's position + local position; no rotation or scale is passed down.
    public class Transform : Component
    {
        Transform up;
        Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        public Vector3 position
        {
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Transform parent { get => up; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            var world = position;
            up?.children.Remove(this);
            up = parent;
            parent?.children.Add(this);
            position = world;
        }

        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
        /// <summary>
        /// Returns nothing in this stub, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any parameter name is stored here. Unity, by contrast, warns about a parameter its
        /// controller lacks.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no radius; only its sphere and capsule colliders have one.
        /// </summary>
        public bool enabled = true, isTrigger;
        // For the overlap test: two colliders touch when their distance is at most the sum of radii.
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider { }

    /// <summary>
    /// These numeric values differ from Unity's, where FreezePositionX is 2 and FreezeRotation
    /// covers three separate axis flags.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePositionZ = 4, FreezeRotation = 8 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    // The stand-in's loop: scenes by name in build order, frames, invokes, coroutines, nav agents,
    // triggers and tweens. Not part of Unity's API.
    public static class Engine
    {
        public static (string name, Action build)[] Scenes = new (string, Action)[0];
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static int Level;
        public static string Pending;
        internal static readonly List<(MonoBehaviour owner, string method, float due)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Func<bool>> Tweens = new List<Func<bool>>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool building;

        // Ends the old scene, builds the new one, and only then sends OnEnable.
        public static void Load(string name)
        {
            Objects.Clear(); Invokes.Clear(); Tweens.Clear(); routines.Clear(); touching.Clear();
            Pending = null;
            Level = Array.FindIndex(Scenes, s => s.name == name);
            building = true;
            Scenes[Level].build();
            building = false;
            foreach (var b in All<MonoBehaviour>().Where(Live)) Send(b, "OnEnable");
        }

        // One frame of the given length; input, such as a tap, is taken after Start as Unity's event system does.
        public static void Frame(float seconds, Action input = null)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // The loop never sends Awake, LateUpdate or FixedUpdate, unlike Unity.
            foreach (var b in All<MonoBehaviour>().Where(b => Live(b) && !b.started)) { b.started = true; Send(b, "Start"); }
            input?.Invoke();
            foreach (var b in All<MonoBehaviour>().Where(b => Live(b) && b.started)) Send(b, "Update");
            foreach (var due in Invokes.Where(i => i.due <= Time.time).ToList())
            {
                Invokes.Remove(due);
                if (!Send(due.owner, due.method)) Debug.Log($"Invoke: {due.owner.GetType().Name} has no method {due.method}");
            }
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.due <= Time.time) { routines.Remove(r); Step(r.owner, r.body); }
            }
            foreach (var agent in All<NavMeshAgent>().Where(Live)) agent.Move();
            var live = All<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // A trigger pair fires here without a Rigidbody on either side, unlike Unity, which
            // requires one on at least one of the two.
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && (live[i].transform.position - live[j].transform.position).magnitude <= live[i].radius + live[j].radius)
                        now.Add((live[i], live[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", b);
                foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter", a);
            }
            touching = now;
            Tweens.RemoveAll(tween => tween());
            if (Pending != null) Load(Pending);
        }

        // Runs frames for that many seconds of real time.
        public static void Run(float seconds, float frame = 1 / 60f)
        {
            for (float t = frame / 2; t < seconds; t += frame) Frame(frame);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext()) routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        internal static void Notify(GameObject o, bool on)
        {
            foreach (var b in o.components.OfType<Behaviour>().Where(b => b.enabled).ToList()) Send(b, on ? "OnEnable" : "OnDisable");
            foreach (var child in o.transform.children.ToList()) if (child.gameObject.activeSelf) Notify(child.gameObject, on);
        }

        // Calls the method of that exact name, private ones too, where the component has it.
        internal static bool Send(Component c, string method, params object[] args)
        {
            var found = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null && !building) found.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            return found != null;
        }

        static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;
        static List<T> All<T>() => Objects.SelectMany(o => o.components).OfType<T>().ToList();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// onClick is a plain delegate here, unlike Unity's UnityEvent with AddListener.
    /// </summary>
    public class Button : Behaviour
    {
        // The handlers the scene wires to it.
        public Action onClick;
        public void Press()
        {
            if (enabled && gameObject.activeInHierarchy) onClick?.Invoke();
        }
    }
}

namespace UnityEngine.AI
{
    // No navigation mesh: while enabled, the agent moves straight toward its destination.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        /// <summary>
        /// Always returns true in this stub, unlike Unity, which returns false when the request
        /// fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            if (destination == null) return;
            var way = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination.Value : transform.position + way * (step / way.magnitude);
        }
    }
}

namespace UnityEngine.SceneManagement { }
