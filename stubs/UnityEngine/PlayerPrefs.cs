// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file under Application.persistentDataPath.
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

        static Store _store;
        static string _path;
        static readonly object _lock = new object();

        /// <summary>
        /// Unity keeps prefs in a platform store, such as the registry on Windows, rather than in a
        /// JSON file under persistentDataPath.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (_store == null || _path != path)
                {
                    _path = path;
                    _store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return _store;
            }
        }

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            lock (_lock)
            {
                DeleteOne(key);
                into[key] = value;
                // Every set is written to disk at once in this stub, whereas Unity keeps changes
                // in memory until Save is called or the application quits.
                Save();
            }
        }

        static void DeleteOne(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static void SetFloat(string key, float value) => Set(Data.floats, key, value);
        public static void SetString(string key, string value) => Set(Data.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) { lock (_lock) return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { lock (_lock) return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { lock (_lock) return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key)
        {
            lock (_lock) return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (_lock)
            {
                DeleteOne(key);
                Save();
            }
        }

        public static void DeleteAll()
        {
            lock (_lock)
            {
                _store = new Store();
                Save();
            }
        }

        public static void Save()
        {
            lock (_lock) File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
