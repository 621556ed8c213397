// Stand-in for the host part of the Unity engine (not Unity API): simulated frames, coroutines,
// scene loads with Awake and Start, placeholders for the scenes that are not written, taps and
// mouse messages. The player (example/) and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Video;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        const int ListSize = 10;

        /// <summary>Called with the scene name on every load; it builds the scene's root objects.</summary>
        public static Action<string> SceneLoader;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static string active_scene = "";
        internal static double now;
        static int frame;
        static bool loading;

        internal static bool mouse_down;
        internal static Vector3 mouse_position;
        internal static Collider tap_3d;
        internal static Collider2D tap_2d;

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool done, stopped;
            public int wake_frame;
            public double wake_time;
            public Routine wait_on;
            public AsyncOperation wait_op;
            public readonly List<Routine> waiters = new List<Routine>();
            /// <summary>
            /// Unity also stops a coroutine when its object is deactivated, but here only
            /// finishing, stopping or destroying the owner ends it.
            /// </summary>
            public bool Alive { get { return !done && !stopped && !owner.destroyed; } }
        }

        /// <summary>Everything back to an empty engine: no scene, time 0, no saved values.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Destroy(go);
            routines.Clear();
            active_scene = "";
            now = 0;
            frame = 0;
            UnityEngine.Random.source = new System.Random(1);
            PlayerPrefs.DeleteAll();
            AudioController.Reset();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        public static GameObject FindObject(string name)
        {
            return objects.FirstOrDefault(o => !o.destroyed && o.activeSelf && o.name == name)
                ?? objects.FirstOrDefault(o => !o.destroyed && o.name == name);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        static void Destroy(GameObject go)
        {
            // Only flags are set here: unlike Unity, no OnDisable or OnDestroy message reaches the
            // components.
            go.destroyed = true;
            go.transform.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        internal static Object Find(Type type)
        {
            if (type == typeof(GameObject)) return objects.FirstOrDefault(o => !o.destroyed && o.activeSelf);
            foreach (var go in objects.ToArray()) {
                if (go.destroyed || !go.activeSelf) continue;
                foreach (var c in go.components) {
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        internal static Camera MainCamera()
        {
            // Unity's Camera.main gives the first enabled camera tagged MainCamera, or null. Here
            // it gives any camera on an active object, enabled or not, and adds a new one when
            // there is none.
            return (Camera)Find(typeof(Camera)) ?? new GameObject("Main Camera").AddComponent<Camera>();
        }

        /* *** scene load *** */
        internal static void LoadScene(string name)
        {
            // Unity's SceneManager.LoadScene finishes the load in the next frame. Here the old
            // scene is destroyed and the new one is built, awoken and started before the call
            // returns, so a calling behaviour is already destroyed by then.
            foreach (var go in objects.ToArray()) Destroy(go);
            foreach (var r in routines) r.stopped = true;
            routines.Clear();
            active_scene = name;
            Console.WriteLine("scene: " + name);
            loading = true;
            try {
                SceneLoader?.Invoke(name);
            } finally {
                loading = false;
            }
            // Unity awakes a behaviour only once its object is active, but here components on
            // inactive objects get Awake at load too.
            foreach (var c in AllComponents().ToArray()) Awake(c);
            foreach (var c in AllComponents().ToArray()) StartBehaviour(c);
        }

        /// <summary>A root GameObject carrying a component of the given type, filled with placeholders.</summary>
        public static Component CreateRoot(Type type)
        {
            return CreateObject(type.Name).AddComponent(type);
        }

        /// <summary>A new scene object standing for one the scenes would hold.</summary>
        public static GameObject CreateObject(string name) { return new GameObject(name) { placeholder = true }; }

        internal static void Added(Component c)
        {
            if (c.gameObject.placeholder) Fill(c);
            if (!loading) Awake(c);
        }

        static IEnumerable<Component> AllComponents()
        {
            return objects.ToArray().Where(o => !o.destroyed).SelectMany(o => o.components.ToArray()).Where(c => !c.destroyed);
        }

        static void Awake(Component c)
        {
            if (c is Behaviour b && !b.awoken) {
                b.awoken = true;
                Call(c, "Awake");
            }
        }

        static void StartBehaviour(Component c)
        {
            if (c is Behaviour b && !b.started && b.enabled && b.gameObject.activeSelf) {
                b.started = true;
                object result = Call(c, "Start");
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartRoutine(mb, routine);
            }
        }

        /* *** messages *** */
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Message methods may be private and declared on a base class, as in Unity.
        static MethodInfo Message(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType) {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methods[(type, name, args)] = found;
            return found;
        }

        static object Call(Component c, string name, params object[] args)
        {
            var method = Message(c.GetType(), name, args.Length);
            if (method == null) return null;
            try {
                return method.Invoke(c, args);
            } catch (TargetInvocationException e) {
                // Unity logs an exception thrown by a message and goes on with the other scripts.
                // Here it reaches the caller of Frame, LoadScene, Send or Tap with its original
                // stack trace.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Send(GameObject go, string name, object value)
        {
            foreach (var c in go.components.ToArray()) {
                if (c.destroyed) continue;
                // Unity's SendMessage with a value also calls a parameterless method, and by
                // default it logs an error when no component answers. Here a non-null value
                // reaches only one-parameter methods, and a missing receiver is passed over in
                // silence.
                if (value == null && Message(c.GetType(), name, 0) != null) Call(c, name);
                else if (Message(c.GetType(), name, 1) != null) Call(c, name, value);
            }
        }

        /// <summary>Sends a mouse message (OnMouseDown, OnMouseDrag, OnMouseUp, ...) with the pointer at a screen point.</summary>
        public static void Mouse(GameObject go, string message, Vector3 position)
        {
            mouse_position = position;
            Send(go, message, null);
        }

        /// <summary>OnApplicationPause(pause) to every behaviour of the scene.</summary>
        public static void Pause(bool pause)
        {
            foreach (var go in objects.ToArray()) Send(go, "OnApplicationPause", pause);
        }

        /* *** coroutines *** */
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine { routine = r };
        }

        internal static void StopRoutine(IEnumerator body)
        {
            if (body == null) return;
            foreach (var r in routines) {
                if (r.body == body) r.stopped = true;
            }
        }

        static void Step(Routine r)
        {
            r.wait_on = null;
            r.wait_op = null;
            while (r.Alive) {
                if (!r.body.MoveNext()) {
                    r.done = true;
                    foreach (var w in r.waiters.ToArray()) {
                        if (w.Alive && w.wait_on == r) Step(w);
                    }
                    return;
                }
                object y = r.body.Current;
                if (y is WaitForSeconds wait) {
                    r.wake_time = now + wait.seconds;
                    r.wake_frame = frame + 1;
                } else if (y is Coroutine co) {
                    Wait(r, co.routine);
                } else if (y is IEnumerator nested) {
                    var child = new Routine { owner = r.owner, body = nested };
                    routines.Add(child);
                    Wait(r, child);
                    Step(child);
                } else if (y is AsyncOperation op) {
                    r.wait_op = op;
                } else {
                    r.wake_time = now;
                    r.wake_frame = frame + 1;
                }
                return;
            }
        }

        static void Wait(Routine r, Routine on)
        {
            r.wait_on = on;
            on.waiters.Add(r);
        }

        static bool Ready(Routine r)
        {
            if (r.wait_on != null) return r.wait_on.done;
            if (r.wait_op != null) return r.wait_op.isDone;
            return frame >= r.wake_frame && now + 1e-6 >= r.wake_time;
        }

        /* *** frames *** */
        /// <summary>One frame of 0.02 s: Start of new behaviours, FixedUpdate, mouse, Update, coroutines.</summary>
        public static void Frame()
        {
            frame++;
            now += FrameTime;
            foreach (var c in AllComponents().ToArray()) StartBehaviour(c);
            foreach (var c in AllComponents().OfType<VideoPlayer>().ToArray()) c.Step();
            // FixedUpdate runs exactly once per frame, which matches Unity's default fixed step of
            // 0.02 s only because each frame here is that long.
            foreach (var c in Active()) Call(c, "FixedUpdate");
            foreach (var c in Active()) Call(c, "Update");
            foreach (var r in routines.ToArray()) {
                if (r.Alive && Ready(r)) Step(r);
            }
            routines.RemoveAll(r => !r.Alive);
        }

        static Behaviour[] Active()
        {
            return AllComponents().OfType<Behaviour>().Where(b => b.enabled && b.gameObject.activeSelf && !b.destroyed).ToArray();
        }

        /// <summary>Runs frames for the given simulated time.</summary>
        public static void Wait(float seconds)
        {
            int count = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < count; i++) Frame();
        }

        /* *** taps *** */
        /// <summary>
        /// A tap on the first active object of that name whose Collider2D (existing only) or
        /// Collider is enabled: the next frame sees the mouse button go down on it, and it gets
        /// OnMouseDown then OnMouseUp. A name no active object has gets a new placeholder first.
        /// </summary>
        public static bool Tap(string name)
        {
            var found = objects.Where(o => !o.destroyed && o.activeSelf && o.name == name).ToList();
            if (found.Count == 0) found.Add(new GameObject(name) { placeholder = true });
            GameObject target = null;
            foreach (var go in found) {
                var c2d = go.components.OfType<Collider2D>().FirstOrDefault(c => !c.destroyed);
                if (c2d != null) {
                    if (c2d.enabled) { tap_2d = c2d; target = go; break; }
                    continue;
                }
                var c3d = go.GetComponent<Collider>();
                if (c3d != null && c3d.enabled) { tap_3d = c3d; target = go; break; }
            }
            if (target == null) {
                Console.WriteLine("tap: " + name + ": no hit");
                return false;
            }
            mouse_position = target.transform.position;
            mouse_down = true;
            try {
                Send(target, "OnMouseDown", null);
                Frame();
                Send(target, "OnMouseUp", null);
            } finally {
                mouse_down = false;
                tap_2d = null;
                tap_3d = null;
            }
            return true;
        }

        /* *** placeholders *** */
        /// <summary>
        /// Sets every null serialized field (public, or private with [SerializeField]) to a
        /// placeholder, as a scene would: GameObjects and components on new objects named after
        /// the field, [Serializable] classes and ScriptableObjects filled in turn, ten entries for
        /// arrays and lists of engine objects, other arrays and lists empty, strings "".
        /// </summary>
        public static void Fill(object target) { Fill(target, 0); }

        static void Fill(object target, int depth)
        {
            if (depth > 12) return;
            for (var t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Host).Assembly; t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(target) != null) continue;
                    object value = Placeholder(f.FieldType, ObjectName(f.Name), depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        public static string ObjectName(string field)
        {
            return string.Join("_", field.Split('_').Select(p => p.Length == 0 ? p : char.ToUpperInvariant(p[0]) + p.Substring(1)));
        }

        static object Placeholder(Type type, string name, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) {
                var element = type.GetElementType();
                var array = Array.CreateInstance(element, typeof(Object).IsAssignableFrom(element) ? ListSize : 0);
                for (int i = 0; i < array.Length; i++) array.SetValue(Element(element, name, i, depth), i);
                return array;
            }
            var list_type = ListElement(type);
            if (list_type != null) {
                var list = (IList)Activator.CreateInstance(type);
                if (typeof(Object).IsAssignableFrom(list_type)) {
                    for (int i = 0; i < ListSize; i++) list.Add(Element(list_type, name, i, depth));
                }
                return list;
            }
            if (type == typeof(GameObject)) return new GameObject(name) { placeholder = true };
            if (type == typeof(Transform)) return new GameObject(name) { placeholder = true }.transform;
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
                return new GameObject(name) { placeholder = true }.AddComponent(type);
            }
            if (type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
                && (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false))) {
                object value = Activator.CreateInstance(type);
                Fill(value, depth + 1);
                return value;
            }
            return null;
        }

        static object Element(Type type, string name, int index, int depth)
        {
            if (type == typeof(Sprite)) return new Sprite { name = "sprite_" + index };
            return Placeholder(type, name, depth);
        }

        static Type ListElement(Type type)
        {
            for (var t = type; t != null; t = t.BaseType) {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            }
            return null;
        }
    }
}
