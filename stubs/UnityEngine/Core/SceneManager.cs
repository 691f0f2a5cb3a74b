// Stand-in for UnityEngine.SceneManagement: scenes are registered by the start program and built in code.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Engine.SceneEntry entry;
        public string name { get { return entry == null ? null : entry.name; } }
        public string path { get { return entry == null ? null : entry.path; } }
        public int buildIndex { get { return entry == null ? -1 : entry.index; } }
        public bool isLoaded { get { return entry != null && ReferenceEquals(entry, Engine.activeScene); } }
        public bool IsValid() { return entry != null; }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.dontDestroyOnLoad) l.Add(go);
            return l.ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.activeScene == null ? 0 : 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { entry = Engine.activeScene }; }

        static Engine.SceneEntry Resolve(string name)
        {
            Engine.SceneEntry s = Engine.FindScene(name);
            if (s == null) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return s;
        }
        static Engine.SceneEntry Resolve(int index)
        {
            if (index >= 0 && index < Engine.scenes.Count) return Engine.scenes[index];
            Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
            return null;
        }

        public static void LoadScene(string sceneName) { Queue(Resolve(sceneName), null); }
        public static void LoadScene(int sceneBuildIndex) { Queue(Resolve(sceneBuildIndex), null); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Async(Resolve(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Async(Resolve(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        static void Queue(Engine.SceneEntry s, AsyncOperation op)
        {
            if (s == null) return;
            Engine.pendingScene = s;
            Engine.pendingOperation = op;
        }

        /// <summary>The load runs over a few frames (progress to 0.9), completes, and the scene switches at the next frame boundary.</summary>
        static AsyncOperation Async(Engine.SceneEntry s)
        {
            if (s == null) return null;
            AsyncOperation op = new AsyncOperation();
            op.onAdvance = () =>
            {
                if (op.progressValue < 0.9f) { op.progressValue = Mathf.Min(0.9f, op.progressValue + 0.1f); return; }
                if (!op.allowSceneActivation) return;
                if (op.progressValue < 1f) { op.progressValue = 1f; return; }
                op.onAdvance = null;
                Engine.pendingScene = s;
                Engine.pendingOperation = op;
            };
            Engine.loading.Add(op);
            return op;
        }
    }
}
