// Stand-in for Unity's UnityEngine.SystemInfo, QualitySettings and Profiler: plain constant answers.
using System;

namespace UnityEngine
{
    public sealed partial class SystemInfo
    {
        /// <summary>Env UNITY_DEVICE_ID, else a fixed id, so a run is one device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                return string.IsNullOrEmpty(env) ? "standin-device-0000000000000001" : env;
            }
        }

        public static string processorType { get { return "Stand-in CPU"; } }
        /// <summary>
        /// Taken from this machine; the other numbers here are fixed.
        /// </summary>
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 2000; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int maxTextureSize { get { return 8192; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static bool graphicsMultiThreaded { get { return false; } }
        public static int graphicsShaderLevel { get { return 30; } }
    }

    public sealed partial class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public sealed partial class Profiler
    {
        /// <summary>
        /// Both figures come from the .NET garbage collector, capped at uint.MaxValue, not from
        /// Unity's Mono heap.
        /// </summary>
        public static uint GetMonoHeapSize()
        {
            return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes);
        }

        public static uint GetMonoUsedSize()
        {
            return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
        }
    }
}
