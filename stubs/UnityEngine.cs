// Stand-in for the Unity engine's scripting API (UnityEngine), which no registry here serves.
// Only the members the game calls; frames, coroutines, scene loads and taps are the host part in
// StandIn.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        string object_name = "";
        internal bool destroyed;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed;
            bool b_null = b is null || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object FindObjectOfType(Type type) { return Host.Find(type); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Host.Register(this);
        }

        public bool activeSelf { get { return active; } }
        /// <summary>
        /// Only the flag changes: Unity would also send OnEnable or OnDisable, and Awake on the
        /// first activation.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (var c in components) {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            // Unity returns null for a missing component, but a placeholder object here adds a new
            // one and returns it.
            return placeholder && !destroyed ? AddComponent(type) : null;
        }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Host.Added(c);
            return c;
        }
        public void SendMessage(string methodName, object value = null) { Host.Send(this, methodName, value); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal virtual void Attach(GameObject go) { gameObject = go; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
        /// <summary>
        /// Stops the coroutine with this enumerator whatever behaviour started it, while Unity
        /// stops only those of this behaviour.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) { Host.StopRoutine(routine); }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Vector3 localEulerAngles { get; set; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        /// <summary>
        /// The comparison is exact, while Unity's Color == allows a tiny difference.
        /// </summary>
        public static bool operator ==(Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
        public static bool operator !=(Color p, Color q) { return !(p == q); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Behaviour { }
    public class Collider2D : Behaviour { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Host.MainCamera(); } }
        // Screen and world points map one to one.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mouse_position; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouse_down; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // The ray and the distance are ignored: while a tap holds the button down, the tapped
            // Collider is hit, and otherwise nothing is, unlike Unity's real cast.
            hit = new RaycastHit { collider = Host.mouse_down ? Host.tap_3d : null };
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The point is ignored, as in Raycast above.
        /// </summary>
        public static Collider2D OverlapPoint(Vector3 point) { return Host.mouse_down ? Host.tap_2d : null; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, while Unity's PlayerPrefs are saved on the device and
        /// outlast the run.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed, set again by Host.Reset, makes runs repeat, while Unity seeds its
        /// generator differently on each start.
        /// </summary>
        internal static System.Random source = new System.Random(1);
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
        /// <summary>
        /// Never gives max itself, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float time { get { return (float)Host.now; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Host.Routine routine;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, while Unity would add the required component along with this one.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.active_scene }; }
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip(double length) { this.length = length; }
        public double length { get; }
    }

    public class VideoPlayer : Behaviour
    {
        public double time { get; set; }
        /// <summary>
        /// Unity's VideoPlayer has no clip until one is set, but here each player starts with a
        /// one-second clip.
        /// </summary>
        public VideoClip clip { get; set; } = new VideoClip(1.0);
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }

        // The engine's own step, before the scripts' FixedUpdate: playback moves on and stops at
        // the clip's end.
        internal void Step()
        {
            if (!isPlaying || clip == null) return;
            time = Math.Min(time + Time.deltaTime, clip.length);
            if (time >= clip.length) isPlaying = false;
        }
    }
}

// The game names these namespaces without using any of their types.
namespace UnityEngine.UI { internal static class Namespace { } }

namespace UnityEngine.U2D { internal static class Namespace { } }
