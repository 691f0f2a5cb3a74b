/*
 * Loads content packages from streaming assets and keeps at most one world package and one scene
 * package resident in static fields. LoadScene runs two coroutines on the persistent instance.
 * LoadWorld picks a world package from the scene name's first two letters and stores its request.
 * LoadSceneLocal waits on that request, then loads the scene package and switches scenes. The
 * base, game and shared-world packages load once each and are never unloaded here, and LoadScene
 * needs an instance whose Start has already run.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AssetBundleLoader : MonoBehaviour
{
    public static AssetBundle commenBundle;
    static AssetBundle utilBundle, commenWorldBundle, worldBundle;
    static string loadedWorld = "";
    static AssetBundle sceneBundle;
    static string loadedScene = "";

    private static AssetBundleLoader instance;

    /// <summary>
    /// Shared state: LoadWorld assigns it and LoadSceneLocal waits on it.
    /// </summary>
    static AssetBundleCreateRequest Request;
    static bool DebugMode = false;


    void Start()
    {
        // Make sure loader won't be destroyed! 
        DontDestroyOnLoad(this.gameObject);


        // declerate instance
        instance = this;
    }


    IEnumerator LoadSceneLocal(string SceneName)
    {
        // Holds back the scene package until the world package has finished loading.
        while (Request == null || !Request.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        string currentSceneName = GetAssetBundleName(SceneName);

        // A scene name of "null", in any letter case, loads nothing.
        if (currentSceneName != "null")
        {
            if (loadedScene != currentSceneName)
            {

                if (sceneBundle != null)
                {
                    if (DebugMode) { UnityEngine.Debug.Log("UNLOAD SCENE BUNDLE: " + loadedScene); }

                    // Unload(true) also destroys objects already loaded from the old package.
                    sceneBundle.Unload(true); 
                }


                loadedScene = currentSceneName;

                string filepath = Path.Combine(GetPlatformPath(), currentSceneName);
                sceneBundle = AssetBundle.LoadFromFile(filepath);

                if (DebugMode) { UnityEngine.Debug.Log("ASSET BUNDLE LOADED: " + filepath); }
            }
            else
            {
                if (DebugMode) { UnityEngine.Debug.Log("ASSET BUNDLE ALREADY LOADED"); }
            }

            // Only the first scene path in the package is loaded; a package without scenes makes
            // this index throw.
            SceneManager.LoadSceneAsync(sceneBundle.GetAllScenePaths()[0]);
        }
    }


    public static void LoadScene(string SceneName){

        // LoadWorld must start first: it runs up to its first yield at once and assigns Request
        // before LoadSceneLocal checks it. When the world is already resident, the earlier
        // finished request lets the scene load go ahead.
        instance.StartCoroutine(LoadWorld(SceneName));
        instance.StartCoroutine(instance.LoadSceneLocal(SceneName));

    }

    static string GetAssetBundleName(string SceneName)
    {
        // Package file names are the lower-cased scene name, e.g. "W2_Forest" becomes "w2_forest".
        string currentSceneName = SceneName.ToLower();
        return currentSceneName;
    }

    public static IEnumerator LoadCommenBundle()
    {
        if (commenBundle == null)
        {

            string path = "basegame";
            var watch = Stopwatch.StartNew();

            string filepath = Path.Combine(GetPlatformPath(), path);

            if (DebugMode) { UnityEngine.Debug.Log("START LOADING ASYNC ASSETBUNDLE LOAD"); }

            var load = AssetBundle.LoadFromFileAsync(filepath);


            var timer = Stopwatch.StartNew();

            while (!load.isDone)
            {

                yield return new WaitForEndOfFrame();

                if (DebugMode)
                {
                    UnityEngine.Debug.Log("WAITING: " + load.progress + "%");
                }
            }

            yield return new WaitForEndOfFrame();



            UnityEngine.Debug.Log("LoadTime: " + watch.ElapsedMilliseconds + " ms");



            if (DebugMode) { UnityEngine.Debug.Log("COMMEN BUNDLE LOADED"); }

            // Assigned only after the request completes, so commenBundle stays null until the
            // package is ready.
            commenBundle = load.assetBundle;

            if (DebugMode) { UnityEngine.Debug.Log("COMMEN BUNDLE: " + filepath); }
        }
    }

    /// <summary>
    /// Loads the game package synchronously on first call and returns the path of its Game scene,
    /// or the error string when no path matches.
    /// </summary>
    public static string LoadBootloader()
    {
        if (utilBundle == null)
        {
            string path = "game";
            string filename = "Game";


            string filepath = Path.Combine(GetPlatformPath(), path);

            utilBundle = AssetBundle.LoadFromFile(filepath);

            if (DebugMode) { UnityEngine.Debug.Log("BOOTLOADER: " + filepath); }

            string[] scenePath = utilBundle.GetAllScenePaths();

            for (int i = 0; i < scenePath.Length; i++)
            {
                if (DebugMode)
                {
                    UnityEngine.Debug.Log("scenePath[" + i + "]" + scenePath[i]);
                }

                if (scenePath[i] == "Assets/Project/Scenes/2-Game/Scene/" + filename + ".unity")
                {
                    return scenePath[i];
                }
            }
        }
        return "ERROR: SCENE PATH NOT FOUND";
    }

    public static void LoadCommenWorld()
    {
        if (commenWorldBundle == null)
        {
            string path = "commen_w";

            string filepath = Path.Combine(GetPlatformPath(), path);
            commenWorldBundle = AssetBundle.LoadFromFile(filepath);

            if (DebugMode) { UnityEngine.Debug.Log("COMMEN WORLD BUNDLE: " + filepath); }
        }
    }

    static IEnumerator LoadWorld(string SceneName)
    {
        // World key is the scene name's first two letters, lower-cased, with names starting "in"
        // mapped to "w1". For example, "W3_Cave" loads "commen_w3" and "Intro" loads "commen_w1".
        // Names shorter than two characters make Substring throw.
        string loadWorld = SceneName.Substring(0, 2);
        loadWorld = loadWorld.ToLower();

        if (loadWorld == "in")
        {
            loadWorld = "w1";
        }


        // Reloads when nothing is resident or the key changed, unloading the old world package
        // first so only one stays in memory.
        if (worldBundle == null || loadWorld != loadedWorld)
        {

            if (worldBundle != null)
            {
                if (DebugMode) { UnityEngine.Debug.Log("UNLOAD WORLD BUNDLE: commen_" + loadedWorld); }

                worldBundle.Unload(true); 
            }

            string path = "commen_";

            string filepath = Path.Combine(GetPlatformPath(), path + loadWorld.Substring(0, 2));
       

            Request = AssetBundle.LoadFromFileAsync(filepath);
            

            while (!Request.isDone)
            {

                yield return new WaitForEndOfFrame();
            }
            worldBundle = Request.assetBundle;


            loadedWorld = loadWorld;

            if (DebugMode) { UnityEngine.Debug.Log("WORLD BUNDLE: " + filepath); }
        }

    }


    static string GetPlatformPath()
    {
        // Always the StandaloneWindows subfolder, whatever platform is running.
        string Path = Application.streamingAssetsPath + "/" + "StandaloneWindows" + "/";

        return Path;
    }


}
