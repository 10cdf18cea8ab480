// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Small named values (int, float, string) kept in PlayerPrefs.json under the persistent data path;
    /// every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly object Gate = new object();

        private static Store store;
        private static string storePath;

        private sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        public static void SetInt(string key, int value)
        {
            Change(s =>
            {
                RemoveKey(s, key);
                s.Ints[key] = value;
            });
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (Gate)
            {
                int value;
                return Load().Ints.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetFloat(string key, float value)
        {
            Change(s =>
            {
                RemoveKey(s, key);
                s.Floats[key] = value;
            });
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (Gate)
            {
                float value;
                return Load().Floats.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            Change(s =>
            {
                RemoveKey(s, key);
                s.Strings[key] = value ?? string.Empty;
            });
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (Gate)
            {
                string value;
                return Load().Strings.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (Gate)
            {
                Store s = Load();
                return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            Change(s => RemoveKey(s, key));
        }

        public static void Save()
        {
            lock (Gate)
            {
                Write(Load());
            }
        }

        /// <summary>Forgets what is in memory; the next access reads the file again.</summary>
        internal static void Reset()
        {
            lock (Gate)
            {
                store = null;
                storePath = null;
            }
        }

        private static void RemoveKey(Store s, string key)
        {
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        /// <summary>
        /// Each Set and each DeleteKey writes the whole file at once here. Unity keeps changes in
        /// memory and writes them on Save or when the application quits.
        /// </summary>
        private static void Change(Action<Store> change)
        {
            lock (Gate)
            {
                Store s = Load();
                change(s);
                Write(s);
            }
        }

        private static string FilePath
        {
            // Unity keeps prefs in the platform's own store, such as the registry on Windows or a
            // plist on macOS, not in a JSON file under persistentDataPath as this stub does.
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Store Load()
        {
            string path = FilePath;
            if (store != null && storePath == path)
            {
                return store;
            }
            storePath = path;
            store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
            return store;
        }

        private static void Write(Store s)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }
    }
}
