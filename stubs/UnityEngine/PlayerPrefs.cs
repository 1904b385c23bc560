// Stand-in for UnityEngine.PlayerPrefs, kept in a JSON file in Application.persistentDataPath; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }

        public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }

        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            prefs[key] = value;
            // Every set or delete writes the whole file at once, unlike Unity, which keeps changes
            // in memory until Save or a normal quit.
            Save();
        }

        public static void Save()
        {
            if (Application.persistentDataPath == null) return;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> kv in prefs)
            {
                d[kv.Key] = (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(d));
        }

        internal static void Load()
        {
            prefs.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (KeyValuePair<string, string> kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
            {
                string s = kv.Value.Substring(1);
                char type = kv.Value[0];
                prefs[kv.Key] = type == 'i' ? int.Parse(s, CultureInfo.InvariantCulture) : type == 'f' ? float.Parse(s, CultureInfo.InvariantCulture) : (object)s;
            }
        }
    }
}
