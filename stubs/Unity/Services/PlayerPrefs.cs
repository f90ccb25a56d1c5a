// Stand-in for UnityEngine.PlayerPrefs (Unity engine key/value store): a real store kept in one JSON
// file, playerprefs.json, in Application.persistentDataPath; every change is written through at once.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        /// <summary>
        /// This lock lets calls come from any thread, unlike Unity, which throws when PlayerPrefs
        /// is used off the main thread.
        /// </summary>
        private static readonly object gate = new object();
        private static Dictionary<string, object> values;
        private static string loadedPath;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                return Store().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
            }
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue)
        {
            lock (gate)
            {
                return Store().TryGetValue(key, out object v) && v is float f ? f : defaultValue;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
        {
            lock (gate)
            {
                return Store().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Store().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (Store().Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Store().Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Store();
                Write();
            }
        }

        private static void Set(string key, object value)
        {
            lock (gate)
            {
                Store()[key] = value;
                Write();
            }
        }

        // The store of the current data folder; read again from its file when GAME_DATA_DIR changes.
        private static Dictionary<string, object> Store()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (values != null && path == loadedPath)
            {
                return values;
            }
            values = new Dictionary<string, object>();
            loadedPath = path;
            if (File.Exists(path))
            {
                JObject json = JObject.Parse(File.ReadAllText(path));
                foreach (KeyValuePair<string, JToken> entry in json)
                {
                    switch (entry.Value.Type)
                    {
                        case JTokenType.Integer:
                            values[entry.Key] = entry.Value.Value<int>();
                            break;
                        case JTokenType.Float:
                            values[entry.Key] = entry.Value.Value<float>();
                            break;
                        default:
                            values[entry.Key] = entry.Value.Value<string>();
                            break;
                    }
                }
            }
            return values;
        }

        private static void Write()
        {
            JObject json = new JObject();
            foreach (KeyValuePair<string, object> entry in values)
            {
                json[entry.Key] = JToken.FromObject(entry.Value);
            }
            string temp = loadedPath + ".tmp";
            File.WriteAllText(temp, json.ToString(Formatting.Indented));
            File.Move(temp, loadedPath, true);
        }
    }
}
