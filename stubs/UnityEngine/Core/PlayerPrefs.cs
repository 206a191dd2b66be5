// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): kept in the file
// PlayerPrefs.json under Application.persistentDataPath and written on every change, so a later
// run reads what an earlier one wrote.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store = new Store();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_Store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return s_Store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_Store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            s_Store.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            // Save uses System.Text.Json's default options, which refuse NaN and infinity, so such
            // a float throws here, while Unity stores it.
            s_Store.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            s_Store.strings[key] = value;
            Save();
        }

        static void Remove(string key)
        {
            s_Store.ints.Remove(key);
            s_Store.floats.Remove(key);
            s_Store.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            Save();
        }
    }
}
