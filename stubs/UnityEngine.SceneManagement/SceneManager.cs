// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager, Scene and LoadSceneMode: loads run on the next frame through a host hook.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public partial struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name { get { return m_Name ?? ""; } }
    }

    public partial class SceneManager
    {
        /// <summary>
        /// Stand-in only: the host's scene builder. When a scene loads (on the frame after LoadScene or
        /// LoadSceneAsync), the root objects not kept by DontDestroyOnLoad are destroyed, the active scene
        /// takes the new name, and this hook is called with the name to create the scene's root objects.
        /// </summary>
        public static Action<string> SceneBuilder;

        public static Scene GetActiveScene()
        {
            return new Scene(SceneLoading.ActiveSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            SceneLoading.Request(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            SceneLoading.Request(sceneName, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return LoadSceneAsync(sceneName);
        }
    }
}
