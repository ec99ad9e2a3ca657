// Stand-in for Unity's native scene hooks in the frame loop (not a Unity API).
namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static void ProcessSceneLoads()
        {
            SceneManagement.SceneLoading.ProcessPending();
        }

        internal static void ResetScenes()
        {
            SceneManagement.SceneLoading.Reset();
        }
    }
}
