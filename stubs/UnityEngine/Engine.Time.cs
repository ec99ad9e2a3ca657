// Stand-in for Unity's native clock (not a Unity API): frame count, scaled and unscaled time.
namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_RealTime;
        internal static float s_DeltaTime;
        internal static float s_TimeScale = 1f;

        internal static void BeginFrame(float unscaledDelta)
        {
            if (unscaledDelta < 0f) unscaledDelta = 0f;
            s_FrameCount++;
            // Unity caps deltaTime at Time.maximumDeltaTime, whereas this stub scales the raw step
            // with no cap, so one long step moves scaled time by the whole amount.
            s_DeltaTime = unscaledDelta * s_TimeScale;
            s_Time += s_DeltaTime;
            s_RealTime += unscaledDelta;
        }

        internal static void ResetTime()
        {
            s_FrameCount = 0;
            s_Time = 0;
            s_RealTime = 0;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
        }
    }
}
