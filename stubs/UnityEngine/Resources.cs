// Stand-in for Unity's UnityEngine.Resources: text assets from a folder of this machine, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>Env UNITY_RESOURCES_PATH, else &lt;Application.dataPath&gt;/Resources.</summary>
        internal static string Root
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Application.dataPath, "Resources") : env;
            }
        }

        /// <summary>Without a type only text assets can be told apart: the text file at the path, else null.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(TextAsset));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null) return null;
            var key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            var asset = Create(path, systemTypeInstance);
            if (!ReferenceEquals(asset, null)) s_Cache[key] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>A blank placeholder for each file in the folder at the path (none where the folder is missing).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            var assets = new List<T>();
            foreach (var file in Directory.GetFiles(dir))
            {
                var asset = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
                if (asset != null) assets.Add(asset);
            }
            return assets.ToArray();
        }

        /// <summary>
        /// Empty: nothing is unloaded, unlike Unity, and the cache keeps the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Done at once and frees nothing, while Unity's operation completes later.
            return new AsyncOperation { m_IsDone = true };
        }

        private static Object Create(string path, Type type)
        {
            var assetName = path.Replace('\\', '/');
            int slash = assetName.LastIndexOf('/');
            if (slash >= 0) assetName = assetName.Substring(slash + 1);
            Object asset;
            // Only text comes from disk; an art type yields a blank placeholder for any path,
            // where Unity gives null for a missing asset.
            if (type == typeof(TextAsset))
            {
                var file = FindTextFile(path);
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (type == typeof(GameObject))
                asset = new GameObject(assetName, true);
            else if (type == typeof(Sprite))
                asset = Sprite.Create(new Texture2D(100, 100) { name = assetName }, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D))
                asset = new Texture2D(100, 100);
            else if (type == typeof(AudioClip))
                asset = new AudioClip();
            else if (type == typeof(Material))
                asset = new Material();
            else
                return null;
            asset.name = assetName;
            return asset;
        }

        private static string FindTextFile(string path)
        {
            var root = Root;
            // Only these three extensions are tried, in this order; Unity also takes text files
            // such as .xml or .csv.
            foreach (var ext in TextExtensions)
            {
                var file = Path.Combine(root, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        internal static void ResetCache()
        {
            foreach (var o in s_Cache.Values)
            {
                var go = o as GameObject;
                if (!ReferenceEquals(go, null)) Engine.DestroyNow(go);
                else o.m_Destroyed = true;
            }
            s_Cache.Clear();
        }
    }
}
