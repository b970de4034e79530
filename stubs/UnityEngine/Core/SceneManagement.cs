// Stand-in for the engine's scene management: empty named scenes, Single/Additive loads a frame later, unloads, sceneLoaded; and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action action;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>While false, a scene load holds at progress 0.9.</summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            action?.Invoke();
            progress = 1;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        internal string name;
        internal bool isLoaded;
        internal readonly List<Transform> roots = new List<Transform>();
    }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        public bool IsValid() => data != null;
    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
        internal static SceneData activeScene;
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        static SceneManager() => Reset();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { data = activeScene };

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            activeScene = scene.data;
            return true;
        }

        /// <summary>The scene is loaded (empty) at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { action = () => EndLoad(BeginLoad(sceneName, mode), mode) };
            operations.Add(op);
            return op;
        }

        /// <summary>Null when no loaded scene has that name.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var scene = scenes.FirstOrDefault(s => s.name == sceneName && s.isLoaded);
            if (scene == null) return null;
            var op = new AsyncOperation { action = () => Unload(scene) };
            operations.Add(op);
            return op;
        }

        /// <summary>Runs at the start of each frame, in order; a held load holds the ones after it.</summary>
        internal static void ProcessOperations()
        {
            while (operations.Count > 0)
            {
                var op = operations[0];
                if (!op.allowSceneActivation) { op.progress = 0.9f; return; }
                operations.RemoveAt(0);
                op.Complete();
            }
        }

        /// <summary>A Single load unloads every loaded scene (not DontDestroyOnLoad) and makes the new one active.</summary>
        internal static SceneData BeginLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) Unload(s);
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single) activeScene = scene;
            return scene;
        }

        internal static void EndLoad(SceneData scene, LoadSceneMode mode)
        {
            scene.isLoaded = true;
            try { sceneLoaded?.Invoke(new Scene { data = scene }, mode); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static void Unload(SceneData scene)
        {
            foreach (var root in scene.roots.ToArray()) EngineLoop.DestroyNow(root.gameObject, true);
            scene.isLoaded = false;
            scenes.Remove(scene);
            if (activeScene == scene && scenes.Count > 0) activeScene = scenes[0];
        }

        /// <summary>Every active object in the scenes, DontDestroyOnLoad last, depth first.</summary>
        internal static IEnumerable<GameObject> AllActiveObjects() =>
            scenes.Append(dontDestroyScene).SelectMany(s => s.roots.ToArray()).SelectMany(r => r.gameObject.Tree(false));

        /// <summary>One empty untitled scene, nothing else; handlers dropped.</summary>
        internal static void Reset()
        {
            scenes.Clear();
            dontDestroyScene.roots.Clear();
            operations.Clear();
            sceneLoaded = null;
            activeScene = new SceneData { name = "", isLoaded = true };
            scenes.Add(activeScene);
        }
    }
}
