// Stand-in for Unity's UnityEngine.Application: folders of this machine, constant platform answers; Quit and OpenURL only log.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class Application
    {
        private static string s_DataPath;
        private static string s_PersistentDataPath;

        /// <summary>Env UNITY_DATA_PATH, else the current directory.</summary>
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? Directory.GetCurrentDirectory() : env).Replace('\\', '/');
                }
                return s_DataPath;
            }
        }

        /// <summary>Env UNITY_PERSISTENT_DATA_PATH, else a folder under the system temp folder; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    var path = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent") : env;
                    path = Path.GetFullPath(path);
                    Directory.CreateDirectory(path);
                    s_PersistentDataPath = path.Replace('\\', '/');
                }
                return s_PersistentDataPath;
            }
        }

        /// <summary>
        /// Always English here; Unity reports the language of the device's operating system.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// Starts at 0 here, and ResetCache sets 0, whereas Unity's default is -1, meaning the
        /// platform's default rate.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit called (the stand-in keeps running).");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void ResetCache()
        {
            s_DataPath = null;
            s_PersistentDataPath = null;
            targetFrameRate = 0;
        }
    }

    public enum SystemLanguage
    {
        Belarusian = 3,
        English = 10,
        French = 14,
        German = 15,
        Russian = 30,
        Spanish = 34,
        Ukrainian = 38
    }
}
