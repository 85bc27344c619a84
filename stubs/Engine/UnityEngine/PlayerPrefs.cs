// Stand-in for Unity's PlayerPrefs (UnityEngine): typed values in memory, written as JSON to playerprefs.json under Application.persistentDataPath
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void ResetCache() { values = null; }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                            foreach (var p in doc.RootElement.EnumerateObject())
                            {
                                var t = p.Value.GetProperty("type").GetString(); var v = p.Value.GetProperty("value");
                                values[p.Name] = t == "int" ? v.GetInt32() : t == "float" ? (object)v.GetSingle() : v.GetString();
                            }
                }
                catch (Exception ex) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + ex.Message); }
                return values;
            }
        }

        public static void Save()
        {
            var o = new Dictionary<string, Dictionary<string, object>>();
            foreach (var kv in Values) o[kv.Key] = new Dictionary<string, object> { ["type"] = kv.Value is int ? "int" : kv.Value is float ? "float" : "string", ["value"] = kv.Value };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(o, new JsonSerializerOptions { WriteIndented = true }));
        }
        /// <summary>
        /// Each Set writes the file at once; Unity keeps changes in memory until Save is called or
        /// the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }
}
