// Stand-in for the Unity engine (PlayerPrefs): lets the game's code run here; not the real Unity engine.
// Kept in a JSON file: the path in the environment variable UNITY_PLAYERPREFS_PATH, default PlayerPrefs.json
// in the working folder. Ints are stored as JSON integers, floats as JSON floats, strings as strings.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string PathVariable = "UNITY_PLAYERPREFS_PATH";
        static readonly object _lock = new object();
        static Dictionary<string, object> _values;
        static string _path;

        public static void Reload() { lock (_lock) { _values = null; Load(); } }

        static void Load()
        {
            if (_values != null) return;
            string p = Environment.GetEnvironmentVariable(PathVariable);
            _path = Path.GetFullPath(string.IsNullOrEmpty(p) ? "PlayerPrefs.json" : p);
            _values = new Dictionary<string, object>();
            if (!File.Exists(_path)) return;
            try
            {
                foreach (var prop in JObject.Parse(File.ReadAllText(_path)).Properties())
                {
                    JToken v = prop.Value;
                    if (v.Type == JTokenType.Integer) _values[prop.Name] = (int)(long)v;
                    else if (v.Type == JTokenType.Float) _values[prop.Name] = (float)(double)v;
                    else if (v.Type == JTokenType.String) _values[prop.Name] = (string)v;
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException)
            {
                Console.WriteLine("Warning: PlayerPrefs file " + _path + " unreadable, starting empty: " + e.Message);
            }
        }

        static void Write()
        {
            var o = new JObject();
            foreach (var kv in _values) o[kv.Key] = JToken.FromObject(kv.Value);
            string dir = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = _path + ".tmp";
            File.WriteAllText(tmp, o.ToString(Formatting.Indented));
            File.Move(tmp, _path, true);
        }

        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, object value) { lock (_lock) { Load(); _values[key] = value; Write(); } }

        static T Get<T>(string key, T defaultValue)
        {
            lock (_lock) { Load(); return _values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) { lock (_lock) { Load(); return _values.ContainsKey(key); } }
    }
}
