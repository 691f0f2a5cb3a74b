// Stand-in for UnityEngine.SceneManagement: scenes are registered by the start program and built in code.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Engine.SceneEntry entry;
        public string name { get { return entry == null ? null : entry.name; } }
    }

    public static class SceneManager
    {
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
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Async(Resolve(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Async(Resolve(sceneBuildIndex)); }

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
                // Progress rises by a fixed 0.1 per advance and reaches 0.9 after nine advances;
                // Unity's follows the real loading work.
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
