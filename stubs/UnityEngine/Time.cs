// Stand-in for Unity's UnityEngine.Time: frame time advanced by the FrameRunner (real time is simulated too).
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }

        public static float deltaTime { get { return Engine.s_DeltaTime; } }

        /// <summary>Unscaled time since start, advanced by each frame's unscaled delta (a simulated clock, so runs repeat exactly).</summary>
        public static float realtimeSinceStartup { get { return (float)Engine.s_RealTime; } }

        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set { Engine.s_TimeScale = value < 0f ? 0f : value; }
        }

        public static int frameCount { get { return Engine.s_FrameCount; } }
    }
}
