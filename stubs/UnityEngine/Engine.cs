// Stand-in for the Unity engine (the player loop: frames, lifecycle, coroutines, scenes, prefabs): headless, plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    // Non-Unity entry point: the host and the tests drive the engine through it.
    public static class Engine {
        /// <summary>
        /// Every frame is this fixed length of game time, where Unity's frame time follows how long
        /// each real frame took.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static event Action OnFrame;
        public static event Action OnReset;
        public static Vector3 MousePosition;
        public static bool QuitRequested;
        public static readonly List<string> Lines = new List<string>();

        internal static int frame;
        internal static double Now { get { return frame * (double)FrameTime; } }
        internal static string sceneName = "";
        internal static readonly List<GameObject> objects = new List<GameObject>();   // creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        // A builder being run: its new components wait for Awake/OnEnable until it returns.
        class Build { public bool template; public readonly List<Component> comps = new List<Component>(); }
        static readonly Stack<Build> builds = new Stack<Build>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; templates.Remove(path); }

        public static void Log(string line) { Console.WriteLine(line); Lines.Add(line); }

        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        public static List<GameObject> Roots() {
            return objects.FindAll(o => !o.destroyed && !o.template && o.transform.parent == null);
        }

        public static void LoadScene(string name) { pendingScene = null; Switch(name); }

        public static void Run(float seconds) {
            int n = (int)Math.Ceiling(Math.Round(seconds / FrameTime, 4));
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>
        /// Step calls only Start and Update on behaviours, while Unity also sends LateUpdate each
        /// frame and FixedUpdate on its physics steps.
        /// </summary>
        public static void Step() {
            frame++;
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var b in behaviours.ToArray()) {
                if (b.started || !b.awoken || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
            }
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            Resume(false);
            try { OnFrame?.Invoke(); } catch (Exception e) { Error(e); }
            Resume(true);
            while (toDestroy.Count > 0) { var o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; Switch(s); }
            keys = new HashSet<KeyCode>();
        }

        public static void Reset() {
            pendingScene = null;
            toDestroy.Clear();
            foreach (var go in Roots()) DestroyNow(go);
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            templates.Clear(); objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear();
            keys.Clear(); nextKeys.Clear();
            frame = 0; sceneName = ""; MousePosition = Vector3.zero; QuitRequested = false;
            Random.Reset();
            Lines.Clear();
            OnReset?.Invoke();
        }

        static void Switch(string name) {
            if (!scenes.TryGetValue(name, out var build)) {
                Log("[error] Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (var go in Roots()) if (!go.ddol) DestroyNow(go);
            sceneName = name;
            Log("[scene] load " + name);
            RunBuild(() => { build(); return (GameObject)null; }, false);
            SceneManagement.SceneManager.Loaded(name);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        // Runs a builder; afterwards Awake/OnEnable for every component it added, in creation order.
        static GameObject RunBuild(Func<GameObject> f, bool template) {
            var b = new Build { template = template || builds.Count > 0 && builds.Peek().template };
            builds.Push(b);
            GameObject root;
            try { root = f(); } finally { builds.Pop(); foreach (var c in b.comps) c.pending = false; }
            foreach (var c in b.comps) Wake(c);
            return root;
        }

        // The prefab's template: built once, inactive, outside the scenes, never any lifecycle.
        internal static GameObject Template(string path) {
            if (templates.TryGetValue(path, out var t) && t) return t;
            if (!prefabs.TryGetValue(path, out var build)) return null;
            t = RunBuild(build, true);
            t.selfActive = false;
            t.prefabPath = path;
            return templates[path] = t;
        }

        internal static GameObject BuildClone(string path, string name) {
            return RunBuild(() => {
                var go = prefabs[path]();
                go.name = name + "(Clone)";
                go.prefabPath = path;
                return go;
            }, false);
        }

        internal static void Created(GameObject go) {
            objects.Add(go);
            if (builds.Count > 0 && builds.Peek().template) go.template = true;
        }

        internal static void Added(Component c) {
            if (c.gameObject.template) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (builds.Count > 0) { c.pending = true; builds.Peek().comps.Add(c); }
            else Wake(c);
        }

        // Awake (once) and OnEnable, when the object is active in the hierarchy.
        internal static void Wake(Component c) {
            if (c.pending || c.destroyed || c.gameObject.template || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Disable(Component c) {
            if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        // activeInHierarchy of go (and its subtree) may have changed from `was`.
        internal static void Activated(GameObject go, bool was) {
            if (go.template || was == go.activeInHierarchy) return;
            Visit(go, go.activeInHierarchy);
        }

        static void Visit(GameObject go, bool on) {
            foreach (var c in go.comps.ToArray()) {
                if (on) Wake(c);
                else { StopCoroutines(c); Disable(c); }
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.selfActive) Visit(t.gameObject, on);
        }

        internal static void StopCoroutines(Component owner) {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        internal static void Destroy(Object o) {
            if ((object)o != null && !o.destroyed && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o) {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject go) {
                var tree = new List<GameObject>();
                Collect(go, tree);
                go.transform.Detach();
                foreach (var g in tree) foreach (var c in g.comps.ToArray()) { StopCoroutines(c); Disable(c); }
                foreach (var g in tree) foreach (var c in g.comps.ToArray()) if (c.awoken) { c.awoken = false; Call(c, "OnDestroy"); }
                foreach (var g in tree) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            } else if (o is Component c && !(o is Transform)) {
                StopCoroutines(c);
                Disable(c);
                if (c.awoken) { c.awoken = false; Call(c, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            } else o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> into) {
            into.Add(go);
            foreach (var t in go.transform.children) Collect(t.gameObject, into);
        }

        static void Resume(bool endOfFrame) {
            foreach (var co in coroutines.ToArray()) {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready(endOfFrame)) co.Advance();
            }
            coroutines.RemoveAll(co => co.done);
        }

        // Lifecycle message by reflection: private methods too, most derived class first.
        internal static object Call(Component c, string name) {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) {
                for (var t = c.GetType(); t != null && t != typeof(Component) && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, null); } catch (TargetInvocationException e) { Error(e.InnerException); return null; }
        }

        // Like Unity: an exception in a script is logged and the frame goes on.
        internal static void Error(Exception e) {
            Log("[error] " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }
    }
}
