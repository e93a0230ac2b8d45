// The stand-in engine's own API for the host's part, in place of Unity's player loop and editor:
// run one frame, reset for the next run, keep prefabs out of the scene, hold input, set the
// platform and read the frame's GUI labels. The scene, the messages and the frame order live here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal struct Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly List<string> labels = new List<string>();
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        /// <summary>The text of every GUI.Label drawn in the last frame.</summary>
        public static IReadOnlyList<string> GuiLabels { get { return labels; } }

        /// <summary>What the scripts threw during the frames: logged and passed over, as in Unity.</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }

        /// <summary>A GameObject kept out of the scene as a prefab asset: parent its children to it
        /// before adding their components. Instantiate gives live copies.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        /// <summary>The keys held from the next frame on, until the next call.</summary>
        public static void Hold(params KeyCode[] keys) { Input.heldKeys = new HashSet<KeyCode>(keys); }

        /// <summary>The virtual buttons (such as "Fire1") held from the next frame on.</summary>
        public static void HoldButtons(params string[] buttons) { Input.heldButtons = new HashSet<string>(buttons); }

        /// <summary>The screen positions of the touches held from the next frame on, one a finger.</summary>
        public static void HoldTouches(params Vector2[] positions) { Input.heldTouches = positions; }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

        /// <summary>Runs one frame: Start, physics, Update, coroutines and Invokes, OnGUI, Destroys.</summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (Component c in LiveComponents()) StartOnce(c);
            Physics.Step(deltaTime);
            foreach (Component c in LiveComponents())
            {
                if (!c.live) continue;
                StartOnce(c);
                Call(c, "Update", null);
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.resumeFrame <= frame && Time.time >= co.resumeTime) co.Step();
            coroutines.RemoveAll(co => co.done);
            foreach (Invocation due in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method, null);
            }
            labels.Clear();
            foreach (Component c in LiveComponents()) Call(c, "OnGUI", null);
            foreach (var entry in destroys.ToArray())
                if (entry.due <= Time.time)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.target);
                }
        }

        /// <summary>Empties the scene, PlayerPrefs, Time, input and the services for the next run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            labels.Clear();
            exceptions.Clear();
            frame = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Application.platform = Application.MachinePlatform();
            Social.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Purchasing.IAPButton.IAPButtonStoreManager.Reset();
        }

        internal static void AddLabel(string text) { labels.Add(text); }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(go => go.InScene && go.activeInHierarchy).ToArray();
        }

        static Component[] LiveComponents()
        {
            return objects.SelectMany(go => go.components).Where(c => c.live).ToArray();
        }

        static void StartOnce(Component c)
        {
            if (c.started || !c.live) return;
            c.started = true;
            Call(c, "Start", null);
        }

        // Brings each component of the hierarchy up to date with its object's activation:
        // Awake at first activation, OnEnable and OnDisable, Play On Awake, coroutines stopped on
        // deactivation.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                bool active = go.InScene && go.activeInHierarchy;
                if (!active && c.live) StopCoroutines(c);
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake", null);
                }
                bool live = active && c.EnabledSelf && c.Alive;
                if (live != c.live)
                {
                    c.live = live;
                    Call(c, live ? "OnEnable" : "OnDisable", null);
                    if (live && c is ParticleSystem ps && ps.playOnAwake) ps.Play();
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            destroys.Add((target, Time.time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.SetParentLocal(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (target is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else target.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Call(c, "OnDisable", null);
            }
            StopCoroutines(c);
            c.destroyed = true;
        }

        internal static bool Send(GameObject go, string method, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c.Alive) received |= Call(c, method, arg);
            return received;
        }

        // Calls a script's own message by name, private or inherited, as Unity does.
        static bool Call(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour)) return false;
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                exceptions.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }
    }
}
