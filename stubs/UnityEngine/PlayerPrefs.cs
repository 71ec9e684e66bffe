// Stand-in for the Unity engine's PlayerPrefs: kept in PlayerPrefs.json in
// Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Prefs
        {
            get
            {
                if (s_Store == null)
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_Store;
            }
        }

        public static bool HasKey(string key) =>
            Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key) || Prefs.Strings.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Prefs.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.Strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, () => Prefs.Ints[key] = value);
        public static void SetFloat(string key, float value) => Set(key, () => Prefs.Floats[key] = value);
        public static void SetString(string key, string value) => Set(key, () => Prefs.Strings[key] = value);

        public static void DeleteKey(string key) => Set(key, () => { });

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));

        private static void Set(string key, System.Action store)
        {
            // A key holds one kind of value at a time.
            Prefs.Ints.Remove(key);
            Prefs.Floats.Remove(key);
            Prefs.Strings.Remove(key);
            store();
            // The store is written on each change, where Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        internal static void Unload() => s_Store = null;
    }
}
