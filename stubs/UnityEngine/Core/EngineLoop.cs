// Stand-in for the engine's player loop and Time: frames of a fixed simulated step driving the life cycle, coroutines and deferred destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float time => (float)timeD;
        public static float deltaTime => EngineLoop.FrameStep * timeScale;
        public static float timeScale { get; set; } = 1;
        internal static int frameCount;
    }

    /// <summary>
    /// Not engine API: what the host and tests use to boot, run frames, quit and start over.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Unscaled seconds per frame.</summary>
        public const float FrameStep = 0.05f;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool inFrame, quitRequested;

        /// <summary>The root objects of the loaded scenes, DontDestroyOnLoad last: what the host shows.</summary>
        public static IEnumerable<GameObject> Roots() =>
            SceneManager.scenes.Append(SceneManager.dontDestroyScene).SelectMany(s => s.roots.ToArray()).Select(r => r.gameObject);

        /// <summary>True once Quit ran (also after Application.Quit).</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>
        /// The engine's start: runs the game's BeforeSceneLoad [RuntimeInitializeOnLoadMethod] methods with the empty
        /// scene "Main" loading as the active scene, then marks it loaded and raises sceneLoaded, then runs the
        /// AfterSceneLoad ones.
        /// </summary>
        public static void Boot(Assembly gameAssembly)
        {
            var hooks = gameAssembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(h => h.a != null).ToList();
            var main = SceneManager.BeginLoad("Main", LoadSceneMode.Single);
            RunHooks(hooks, RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.EndLoad(main, LoadSceneMode.Single);
            RunHooks(hooks, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        private static void RunHooks(List<(MethodInfo m, RuntimeInitializeOnLoadMethodAttribute a)> hooks, RuntimeInitializeLoadType type)
        {
            foreach (var (m, a) in hooks)
                if (a.loadType == type) Invoke(m, null, Array.Empty<object>());
        }

        /// <summary>
        /// One frame: time advances; pending scene loads; Start for new live behaviours; Update; coroutines;
        /// LateUpdate; WaitForEndOfFrame coroutines; destroys; one-frame input ends.
        /// </summary>
        public static void RunFrame()
        {
            inFrame = true;
            Time.frameCount++;
            Time.timeD += Time.deltaTime;
            Time.unscaledTimeD += FrameStep;
            SceneManager.ProcessOperations();
            StartPending();
            foreach (var b in behaviours.ToArray()) if (b.started && b.live) Call(b, "Update");
            foreach (var c in coroutines.ToArray()) if (c.Ready) c.Step();
            foreach (var b in behaviours.ToArray()) if (b.started && b.live) Call(b, "LateUpdate");
            foreach (var c in coroutines.ToArray()) if (!c.done && c.endOfFrame) c.Step();
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o, true);
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
            inFrame = false;
            if (quitRequested) Quit();
        }

        /// <summary>Frames for that much unscaled simulated time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / FrameStep - 1e-4); i < n && !HasQuit; i++) RunFrame();
        }

        /// <summary>OnApplicationQuit on the live behaviours, then every object is destroyed and PlayerPrefs written.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.go.activeInHierarchy) Call(b, "OnApplicationQuit");
            foreach (var root in Roots().ToArray()) DestroyNow(root, true);
            PlayerPrefs.Save();
        }

        /// <summary>Drops every object without callbacks and clears scenes, time, input, resources and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var root in Roots().ToArray()) DestroyNow(root, false);
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            SceneManager.Reset();
            Time.timeD = Time.unscaledTimeD = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.EndFrame();
            Resources.cache.Clear();
            PlayerPrefs.Clear();
            HasQuit = quitRequested = false;
        }

        internal static void RequestQuit()
        {
            if (inFrame) quitRequested = true;
            else Quit();
        }

        private static void StartPending()
        {
            List<MonoBehaviour> pending;
            while ((pending = behaviours.Where(b => !b.started && b.live).ToList()).Count > 0)
                foreach (var b in pending)
                {
                    if (b.started || !b.live) continue;
                    b.started = true;
                    if (Call(b, "Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
                }
        }

        /// <summary>Awake (once) and OnEnable for each behaviour of an object that just became active, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy) SetLive(mb, true);
        }

        internal static void SetLive(MonoBehaviour mb, bool live)
        {
            if (mb.live == live) return;
            mb.live = live;
            Call(mb, live ? "OnEnable" : "OnDisable");
        }

        /// <summary>An object just became inactive: its coroutines stop and OnDisable runs, through its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    SetLive(mb, false);
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        /// <summary>OnDisable and OnDestroy (for awoken ones) when asked, then the object is gone.</summary>
        internal static void DestroyNow(Object o, bool callbacks)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyTree(go, callbacks);
                    go.transform.Detach();
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c, callbacks);
                    c.go.components.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go, bool callbacks)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c, callbacks);
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject, callbacks);
        }

        private static void DestroyComponent(Component c, bool callbacks)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (callbacks && mb.live) SetLive(mb, false);
                if (callbacks && mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Calls the engine message by reflection, private ones and base-class ones included; an exception is logged.</summary>
        internal static object Call(Object b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                var types = args.Select(a => a.GetType()).ToArray();
                for (var t = key.Item1; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                methods[key] = m;
            }
            return m == null ? null : Invoke(m, b, args);
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }
}
