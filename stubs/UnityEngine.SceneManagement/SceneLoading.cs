// Stand-in for Unity's native scene loading (not a Unity API): the pending loads and the active scene name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    internal static partial class SceneLoading
    {
        internal static string ActiveSceneName = "";
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        internal static void Request(string sceneName, AsyncOperation op)
        {
            if (string.IsNullOrEmpty(sceneName)) throw new ArgumentException("Scene name is empty.", "sceneName");
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
        }

        /// <summary>Runs the loads asked for before this frame.</summary>
        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0) return;
            var batch = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var load in batch)
            {
                // Every load clears the roots as a Single load does; in Unity an Additive load
                // keeps the objects already loaded.
                Engine.DestroyRootsForSceneLoad();
                ActiveSceneName = load.Key;
                var builder = SceneManager.SceneBuilder;
                if (builder != null)
                {
                    try
                    {
                        builder(load.Key);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                if (load.Value != null) load.Value.m_IsDone = true;
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            ActiveSceneName = "";
            SceneManager.SceneBuilder = null;
        }
    }
}
