// Stand-in for the engine's frame loop and its services: StandIn.Engine (what the host drives),
// and UnityEngine's Time, Screen, Input, PlayerPrefs, Application and SceneManagement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public class ScreenItem
    {
        public string Kind, Text;
        public Rect Rect;
        public bool Enabled = true;
        public Color Color = Color.white;
    }

    public static class Engine
    {
        /// <summary>
        /// Each frame advances game time by exactly 1/60 s times timeScale, whereas in Unity
        /// deltaTime is the real length of the frame.
        /// </summary>
        public const float FrameTime = 1f / 60f, FixedStep = 0.02f;
        public static Action<string> Log = Console.WriteLine;
        public static List<ScreenItem> Screen = new List<ScreenItem>();
        public static bool QuitRequested;
        internal static int ActiveScene, FrameCount;
        static float fixedTime;
        internal static int? PendingScene;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // Input the host gives: keys held, the mouse held at a GUI point, fingers, tilt.
        internal static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        internal static Vector2? MousePoint;
        internal static readonly List<(Vector2 point, int frames, int age)> Fingers = new List<(Vector2, int, int)>();
        public static Vector3 Tilt;

        // Clears everything: a fresh engine with PlayerPrefs kept in the given file.
        public static void Reset(string prefsPath)
        {
            foreach (GameObject g in Objects) g.destroyed = true;
            Objects.Clear(); PendingDestroy.Clear(); Coroutines.Clear(); Invokes.Clear(); builders.Clear();
            HeldKeys.Clear(); Fingers.Clear(); Screen.Clear();
            MousePoint = null; Tilt = Vector3.zero; PendingScene = null; QuitRequested = false; FrameCount = 0;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0; fixedTime = 0;
            UnityEngine.Screen.width = 1280; UnityEngine.Screen.height = 720;
            UnityEngine.Physics.Reset();
            GUI.Reset();
            // Twice, so that no key or button of before is down, or comes up, in the first frame.
            Input.BeginFrame();
            Input.BeginFrame();
            PlayerPrefs.Load(prefsPath);
        }

        public static void Register(int buildIndex, Action builder) => builders[buildIndex] = builder;

        public static void LoadScene(int buildIndex)
        {
            PendingScene = buildIndex;
            LoadPending();
        }

        // Sets a tree apart as a prefab: it is not in the scene, and only its clones run.
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in Tree(go.transform))
            {
                t.gameObject.isAsset = true;
                Objects.Remove(t.gameObject);
            }
            return go;
        }

        public static void Hold(KeyCode key, bool down) { if (down) HeldKeys.Add(key); else HeldKeys.Remove(key); }
        public static void Mouse(Vector2? guiPoint) => MousePoint = guiPoint;
        public static void Finger(Vector2 guiPoint, int frames) => Fingers.Add((guiPoint, Math.Max(1, frames), 0));

        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToArray())
                foreach (Transform d in Tree(c)) yield return d;
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool started)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in Objects.ToArray())
                if (g.IsLive && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour b && b.enabled && b.started == started) list.Add(b);
            return list;
        }

        public static void Frame()
        {
            FrameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            StartNew();
            // As the engine: physics in fixed steps before Update, as many as the frame's time holds.
            for (; fixedTime + FixedStep <= Time.time; fixedTime += FixedStep) UnityEngine.Physics.Simulate(FixedStep);
            foreach (MonoBehaviour b in Behaviours(true)) if (b && b.enabled) Call(b, "Update", null);
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (FrameCount >= co.resumeFrame && Time.time >= co.resumeTime) Step(co);
            }
            Coroutines.RemoveAll(co => co.done);
            foreach (var inv in Invokes.ToArray())
            {
                if (Time.time < inv.time) continue;
                Invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method, null);
            }
            foreach (GameObject g in Objects.ToArray())
                if (g.IsLive && g.activeInHierarchy && g.GetComponent(typeof(Animator)) is Animator a && a.enabled) a.Tick();
            foreach (MonoBehaviour b in Behaviours(true)) if (b && b.enabled) Call(b, "LateUpdate", null);
            // As the engine: a press and a release are each handled in an input pass of OnGUI,
            // then the repaint pass draws the frame.
            if (Input.GetMouseButtonDown(0)) OnGUIPass(true, false);
            if (Input.GetMouseButtonUp(0)) OnGUIPass(false, true);
            OnGUIPass(false, false);
            GUI.EndFrame();
            foreach (Object o in PendingDestroy.ToArray()) DestroyNow(o);
            PendingDestroy.Clear();
            LoadPending();
        }

        // Start runs once, before the first Update or OnGUI of an enabled behaviour.
        static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours(false))
            {
                if (!b || !b.enabled || b.started) continue;
                b.started = true;
                if (Call(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
            }
        }

        static void OnGUIPass(bool press, bool release)
        {
            StartNew();
            GUI.BeginPass(press, release);
            foreach (MonoBehaviour b in Behaviours(true))
            {
                if (!b || !b.enabled) continue;
                GUI.BeginCall();
                Call(b, "OnGUI", null);
            }
            GUI.EndPass();
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform t in Tree(g.transform)) { t.gameObject.destroyed = true; Objects.Remove(t.gameObject); }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        static void LoadPending()
        {
            if (PendingScene == null) return;
            int index = PendingScene.Value;
            PendingScene = null;
            foreach (GameObject g in Objects.ToArray())
                if (!g.transform.root.gameObject.kept) DestroyNow(g);
            UnityEngine.Physics.Reset();
            ActiveScene = index;
            Log($"[scene {index} loaded]");
            builders[index]();
        }

        internal static GameObject FindActive(Predicate<GameObject> match)
        {
            foreach (GameObject g in Objects)
                if (g.IsLive && g.activeInHierarchy && match(g)) return g;
            return null;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Method(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
                methods[(type, name, args)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return null;
            try { return m.Invoke(b, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Error(e.InnerException); return null; }
        }

        // As the engine: a script's exception is reported and the frame goes on.
        static void Error(Exception e) => Log($"[error] {e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        internal static void Message(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Call(b, name, arg);
        }

        internal static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Error(ex); break; }
                if (!more) { co.stack.Pop(); continue; }
                co.resumeFrame = FrameCount + 1;
                co.resumeTime = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                if (e.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                return;
            }
            co.done = true;
        }

        // Instantiate: the whole tree, with references inside it pointed at the clones.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach ((Component src, Component dst) in pairs)
            {
                if (src is MonoBehaviour) CopySerialized(src, dst, typeof(Behaviour), map);
                else dst.CopyFrom(src);
            }
            return root;
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            c.SetActive(g.activeSelf);
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.parent = parent;
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            foreach (Component comp in g.components)
            {
                if (comp is Transform) continue;
                Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.Attach(n);
                map[comp] = n;
                pairs.Add((comp, n));
            }
            foreach (Transform child in g.transform.children.ToArray()) CloneTree(child.gameObject, c.transform, map, pairs);
            return c;
        }

        // The fields the engine would serialize: public ones not marked NonSerialized.
        static void CopySerialized(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            // Only public, writable fields are copied, so private fields marked SerializeField
            // keep their initial values in the clone, where Unity's Instantiate copies them too.
            for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute)))
            {
                object n = Activator.CreateInstance(t);
                CopySerialized(v, n, typeof(object), map);
                return n;
            }
            return v;
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 unless the host assigns other values, where Unity reports the real
        /// size of the window or display.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Only these keys exist, numbered from zero in this order, so their integer values are not
    /// Unity's, which gives Escape 27 and Space 32.
    /// </summary>
    public enum KeyCode
    {
        Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        O, P, Y, H, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    /// <summary>
    /// Only three phases: a finger here never reports Moved or Canceled, both of which Unity has.
    /// </summary>
    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static bool mouseNow, mouseBefore;
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration => StandIn.Engine.Tilt;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        internal static void BeginFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(StandIn.Engine.HeldKeys);
            mouseBefore = mouseNow;
            mouseNow = StandIn.Engine.MousePoint.HasValue;
            // Mouse and touch positions have their origin at the bottom left.
            if (mouseNow) mousePosition = new Vector3(StandIn.Engine.MousePoint.Value.x, Screen.height - StandIn.Engine.MousePoint.Value.y, 0);
            var fingers = StandIn.Engine.Fingers;
            List<Touch> list = new List<Touch>();
            for (int i = 0; i < fingers.Count; i++)
            {
                var f = fingers[i];
                TouchPhase phase = f.age == 0 ? TouchPhase.Began : f.age >= f.frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary;
                list.Add(new Touch { position = new Vector2(f.point.x, Screen.height - f.point.y), phase = phase });
                fingers[i] = (f.point, f.frames, f.age + 1);
            }
            fingers.RemoveAll(f => f.age >= f.frames);
            touches = list.ToArray();
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        /// <summary>
        /// The button number is ignored, so every button reads as the one mouse the host holds;
        /// Unity tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseNow;
        public static bool GetMouseButtonDown(int button) => mouseNow && !mouseBefore;
        public static bool GetMouseButtonUp(int button) => !mouseNow && mouseBefore;

        /// <summary>
        /// Keys give -1, 0 or 1 at once with no smoothing, and any name other than Horizontal reads
        /// the up and down arrows; Unity eases keyboard axes toward their target and throws on an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
            return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
        }
    }

    // Kept in a file, one entry a line: kind, key and value separated by tabs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        internal static void Load(string file)
        {
            path = file;
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)Uri.UnescapeDataString(p[2]);
            }
        }

        /// <summary>
        /// Rewrites the whole file on every set, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting writes them.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            if (path == null) return;
            List<string> lines = new List<string>();
            foreach (var kv in values)
            {
                string kind = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value is string s ? Uri.EscapeDataString(s) : kv.Value.ToString();
                lines.Add(kind + "\t" + kv.Key + "\t" + text);
            }
            File.WriteAllLines(path, lines);
        }

        public static IEnumerable<KeyValuePair<string, object>> All => values;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Application
    {
        /// <summary>
        /// Only raises QuitRequested and logs, and frames can still be run afterwards, where Unity
        /// closes the player.
        /// </summary>
        public static void Quit()
        {
            StandIn.Engine.QuitRequested = true;
            StandIn.Engine.Log("[quit]");
        }

        /// <summary>
        /// Only logs the address. Unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => StandIn.Engine.Log("[open url] " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Loads at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => StandIn.Engine.PendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = StandIn.Engine.ActiveScene };
    }
}
