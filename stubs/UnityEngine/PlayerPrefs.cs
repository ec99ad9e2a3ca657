// Stand-in for Unity's UnityEngine.PlayerPrefs: key-value preferences kept in <persistentDataPath>/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        /// <summary>
        /// Prefs are kept in a JSON file under persistentDataPath, unlike Unity, which uses the
        /// registry on Windows and a plist on macOS.
        /// </summary>
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) s_Values = Read();
                return s_Values;
            }
        }

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            var file = FilePath;
            if (!File.Exists(file)) return values;
            try
            {
                foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                {
                    switch (p.Value.Type)
                    {
                        case JTokenType.Integer: values[p.Name] = p.Value.Value<int>(); break;
                        case JTokenType.Float: values[p.Name] = p.Value.Value<float>(); break;
                        case JTokenType.String: values[p.Name] = p.Value.Value<string>(); break;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
            }
            return values;
        }

        // Written through on every change, since nothing here quits the way a player does.
        private static void Write()
        {
            var o = new JObject();
            foreach (var kv in Values) o[kv.Key] = JToken.FromObject(kv.Value);
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Write();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Write();
        }

        public static string GetString(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        public static void Save()
        {
            Write();
        }

        internal static void ResetCache()
        {
            s_Values = null;
        }
    }
}
