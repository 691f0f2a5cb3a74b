// Stand-in for the Unity player loop: the start program and the tests drive frames through this class.
// It keeps the live objects, runs the MonoBehaviour messages in Unity's order, builds registered scenes,
// and prints what a player would see (Debug lines, shown texts, scene loads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static string dataPath;
        public static TextWriter Output = Console.Out;
        public static string BaseDirectory { get { return AppContext.BaseDirectory; } }

        /// <summary>The data folder (PlayerPrefs, saves): set by the start program, else env GAME_DATA_DIR, else ./data.</summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null) DataPath = Setting("GAME_DATA_DIR", Path.Combine(Directory.GetCurrentDirectory(), "data"));
                return dataPath;
            }
            set { dataPath = Path.GetFullPath(value); Directory.CreateDirectory(dataPath); PlayerPrefs.Reload(); }
        }

        static readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        public static void SetSetting(string name, string value) { settings[name] = value; }
        public static string Setting(string name, string fallback)
        {
            string v;
            if (settings.TryGetValue(name, out v)) return v;
            v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        public static void Print(string line)
        {
            Output.WriteLine("f" + Time.frameCount + " " + line);
            Output.Flush();
            if (Printed != null) Printed(line);
        }
        public static event Action<string> Printed;

        static readonly Dictionary<int, string> shownTexts = new Dictionary<int, string>();
        public static void ShowText(UnityEngine.Object source, string text)
        {
            if (ReferenceEquals(source, null)) return;
            string old;
            int id = source.GetInstanceID();
            bool had = shownTexts.TryGetValue(id, out old);
            if (had && old == text) return;
            shownTexts[id] = text;
            if (!had && string.IsNullOrEmpty(text)) return;
            Print("text: " + PathOf(source) + " = " + (text ?? "").Replace("\n", "\\n"));
        }
        public static string PathOf(UnityEngine.Object o)
        {
            GameObject go = o as GameObject;
            if (go == null && o is Component) go = ((Component)o).gameObject;
            if (ReferenceEquals(go, null)) return o.name;
            string path = go.name;
            for (Transform t = go.transform.parent; !ReferenceEquals(t, null); t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }

        // ---- objects ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<UnityEngine.Object, double>> destroyQueue = new List<KeyValuePair<UnityEngine.Object, double>>();
        static int buildDepth;
        internal static bool Building { get { return buildDepth > 0; } }

        /// <summary>Runs code that creates objects the way a scene is deserialized: no Awake until it returns.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake();
        }

        /// <summary>Marks an object and its children as an asset (a prefab): never awoken, not in the scene.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            go.transform.parent = null;
            objects.Remove(go);
            return go;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (Building) { pendingAwake.Add(c); return; }
            if (c.gameObject.IsAssetObject) return;
            if (c.gameObject.activeInHierarchy) Lifecycle.Awaken(c);
        }

        static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                Component[] list = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (Component c in list)
                    if (!c.destroyed && !c.gameObject.IsAssetObject && c.gameObject.activeInHierarchy) Lifecycle.Awaken(c);
            }
        }

        internal static void QueueStart(MonoBehaviour b) { pendingStart.Add(b); }

        internal static void QueueDestroy(UnityEngine.Object o, float delay)
        {
            destroyQueue.Add(new KeyValuePair<UnityEngine.Object, double>(o, Time.timeD + delay));
        }

        // ---- scenes ----
        internal class SceneEntry { public string name; public string path; public Action build; }
        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        internal static SceneEntry activeScene;
        internal static SceneEntry pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static void RegisterScene(string name, string path, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add(new SceneEntry { name = name, path = path ?? name, build = build });
        }
        internal static SceneEntry FindScene(string nameOrPath)
        {
            foreach (SceneEntry s in scenes)
                if (s.name == nameOrPath || s.path == nameOrPath) return s;
            foreach (SceneEntry s in scenes)
                if (Path.GetFileNameWithoutExtension(s.path) == nameOrPath || Path.GetFileNameWithoutExtension(nameOrPath) == s.name) return s;
            return null;
        }

        internal static void DoLoadScene(SceneEntry scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.dontDestroyOnLoad) Lifecycle.DestroyNow(go);
            activeScene = scene;
            Print("scene: " + scene.name);
            Build(scene.build);
        }

        // ---- frames ----
        public static bool QuitRequested;
        /// <summary>The behaviour whose message (Update, OnGUI, ...) is running now.</summary>
        public static MonoBehaviour Current { get; internal set; }
        public static event Action BeforeFrame;
        public static event Action BeforeGUI;
        public static event Action AfterGUI;
        public static event Action PhysicsStep;
        public static event Action FrameEnded;

        /// <summary>Loads the scene (as the player does at launch) at the next frame boundary.</summary>
        public static void Start(string scene)
        {
            SceneManager.LoadScene(scene);
        }

        public static void Step()
        {
            if (pendingScene != null)
            {
                SceneEntry s = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                DoLoadScene(s);
                if (op != null) op.Finish();
            }
            Time.BeginFrame();
            if (BeforeFrame != null) BeforeFrame();
            RunStarts();

            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9 && Time.timeScale > 0f)
            {
                Time.BeginFixed();
                CallAll(m => m.FixedUpdate);
                if (PhysicsStep != null) Safe(PhysicsStep);
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.EndFixed();
            }

            CallAll(m => m.Update);
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            foreach (AsyncOperation op in loading.ToArray()) op.Advance();
            loading.RemoveAll(o => o.onAdvance == null);
            CallAll(m => m.LateUpdate);

            if (BeforeGUI != null) BeforeGUI();
            // OnGUI runs once per frame here. Unity calls it at least twice per frame, once for
            // Layout and once for Repaint, and again for each input event.
            CallAll(m => m.OnGUI);
            if (AfterGUI != null) AfterGUI();
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);

            ProcessDestroys();
            PlayerPrefs.Flush();
            if (FrameEnded != null) FrameEnded();
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static void RunStarts()
        {
            int guard = 0;
            while (pendingStart.Count > 0 && guard++ < 20)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour b in list)
                {
                    if (b.started || b.destroyed) continue;
                    if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    Lifecycle.CallStart(b);
                }
            }
        }

        /// <summary>Calls one message on each started, enabled behaviour of an active object that has it (chosen before the first call).</summary>
        static void CallAll(Func<Lifecycle.Messages, MethodInfo> message)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && message(b.msgs) != null && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) list.Add(b);
            foreach (MonoBehaviour b in list) Lifecycle.Call(b, message(b.msgs));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 10 && destroyQueue.Count > 0; guard++)
            {
                List<KeyValuePair<UnityEngine.Object, double>> due = destroyQueue.FindAll(p => p.Value <= Time.timeD + 1e-9);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.timeD + 1e-9);
                foreach (var p in due) Lifecycle.DestroyNow(p.Key);
            }
        }

        /// <summary>Destroys everything and resets time, input and scenes (tests start from a clean engine).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && ReferenceEquals(go.transform.parent, null)) Lifecycle.DestroyNow(go);
            objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); pendingStart.Clear(); destroyQueue.Clear();
            Invokes.Clear(); Coroutines.Clear(); shownTexts.Clear(); settings.Clear();
            scenes.Clear(); activeScene = null; pendingScene = null; pendingOperation = null; loading.Clear();
            QuitRequested = false; buildDepth = 0;
            BeforeFrame = null; BeforeGUI = null; AfterGUI = null; FrameEnded = null; Printed = null;
            Time.Reset(); InputState.Reset(); Screen.Reset(); QualitySettings.Reset();
            // The seed is fixed so that runs repeat, unlike Unity, which seeds Random with a
            // varying value at startup.
            UnityEngine.Random.InitState(12345);
            if (Resetting != null) Resetting();
        }
        /// <summary>Other stand-ins (physics, GUI, third-party) clear their state here.</summary>
        public static event Action Resetting;
    }
}
