// Stand-in for SaveManagerPro's Manager: keyed values of the save slot and of the settings, kept in memory and written to files in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StandIn;

namespace SaveManagerPro
{
    public static class Manager
    {
        // One save slot; the game names its profile files after it.
        private const int saveSlot = 1;

        private static readonly Store save = new Store();
        private static readonly Store settings = new Store();

        public static int GetSaveSlot()
        {
            return saveSlot;
        }

        public static bool DoesSaveFileExist(int slot)
        {
            return File.Exists(SlotPath(slot));
        }

        public static void Save(string key, object value)
        {
            save.Values(SlotPath(saveSlot))[key] = value;
        }

        /// <summary>The stored value, of the type it was saved with, or defaultValue when the key was never saved.</summary>
        public static object Load(string key, object defaultValue)
        {
            return save.Values(SlotPath(saveSlot)).TryGetValue(key, out object value) ? value : defaultValue;
        }

        public static void WriteToDisc()
        {
            save.Write(SlotPath(saveSlot));
        }

        /// <summary>Replaces the values in memory with those of the slot's file (none when there is no file).</summary>
        public static void LoadFromDisc()
        {
            save.Read(SlotPath(saveSlot));
        }

        public static void SaveSettings(string key, object value)
        {
            settings.Values(SettingsPath())[key] = value;
        }

        public static object LoadSettings(string key, object defaultValue)
        {
            return settings.Values(SettingsPath()).TryGetValue(key, out object value) ? value : defaultValue;
        }

        public static void WriteSettingsToDisc()
        {
            settings.Write(SettingsPath());
        }

        private static string SlotPath(int slot)
        {
            return Path.Combine(Engine.DataPath, "SaveSlot" + slot + ".json");
        }

        private static string SettingsPath()
        {
            return Path.Combine(Engine.DataPath, "Settings.json");
        }

        // The values of one file, read from it on first use (and again when the data folder changes).
        // On disc each key maps to [type name, value in invariant culture].
        private sealed class Store
        {
            private string path;
            private Dictionary<string, object> values;

            public Dictionary<string, object> Values(string filePath)
            {
                if (values == null || path != filePath)
                {
                    Read(filePath);
                }
                return values;
            }

            public void Read(string filePath)
            {
                path = filePath;
                values = new Dictionary<string, object>();
                if (!File.Exists(filePath))
                {
                    return;
                }
                Dictionary<string, string[]> entries = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(filePath));
                foreach (KeyValuePair<string, string[]> entry in entries)
                {
                    values[entry.Key] = Convert.ChangeType(entry.Value[1], Type.GetType(entry.Value[0]), CultureInfo.InvariantCulture);
                }
            }

            public void Write(string filePath)
            {
                Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
                foreach (KeyValuePair<string, object> entry in Values(filePath))
                {
                    entries[entry.Key] = new string[] { entry.Value.GetType().FullName, Convert.ToString(entry.Value, CultureInfo.InvariantCulture) };
                }
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllText(filePath, JsonSerializer.Serialize(entries));
            }
        }
    }
}
