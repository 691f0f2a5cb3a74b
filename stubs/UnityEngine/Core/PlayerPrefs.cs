// Stand-in for UnityEngine.PlayerPrefs: kept in a file (PlayerPrefs.txt) in the data folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        /// <summary>
        /// Values are kept as lines of kind, key and escaped text in a tab-separated file in the
        /// data folder, where Unity uses the registry, a plist or other platform storage.
        /// </summary>
        static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            dirty = false;
            string path = FilePath;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string v = p[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
                if (p[0] == "i") values[p[1]] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") values[p[1]] = float.Parse(v, CultureInfo.InvariantCulture);
                else values[p[1]] = v;
            }
        }

        internal static void Flush()
        {
            // Nothing reaches the file until this runs, and it writes only after a change; Unity
            // also saves on quit and offers Save().
            if (!dirty || values == null) return;
            dirty = false;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(kv.Key).Append('\t').Append(v.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t")).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        static void Set(string key, object value) { Values[key] = value; dirty = true; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
    }
}
