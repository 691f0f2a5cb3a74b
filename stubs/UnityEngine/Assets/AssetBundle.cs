// Stand-in for Unity's AssetBundle and AssetBundleCreateRequest. A shipped bundle file is a placeholder: a text
// file listing the scene asset paths the bundle holds, one a line (blank lines and lines starting with '#' aside).
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();
        static AssetBundle()
        {
            // A new run starts with no bundle loaded: references kept from the last run equal null.
            Engine.Resetting += () => { foreach (AssetBundle b in loaded.Values) b.destroyed = true; loaded.Clear(); };
        }

        string file;
        string[] scenePaths;
        AssetBundle() { }

        /// <summary>Null (and an error) when the file is missing or a bundle from the same file is loaded already.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (loaded.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            List<string> scenes = new List<string>();
            foreach (string line in File.ReadAllLines(full))
                if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) scenes.Add(line.Trim());
            AssetBundle bundle = new AssetBundle { file = full, scenePaths = scenes.ToArray(), name = Path.GetFileName(full) };
            loaded[full] = bundle;
            return bundle;
        }

        /// <summary>The load completes two frames later; `assetBundle` is null until then.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.onAdvance = () =>
            {
                if (request.progressValue < 0.5f) { request.progressValue = 0.5f; return; }
                request.onAdvance = null;
                request.bundle = LoadFromFile(path);
                request.Finish();
            };
            Engine.loading.Add(request);
            return request;
        }

        public string[] GetAllScenePaths() { return (string[])scenePaths.Clone(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(file);
            destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle;
        public AssetBundle assetBundle { get { return bundle; } }
    }
}
