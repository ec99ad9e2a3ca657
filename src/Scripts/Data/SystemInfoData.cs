/*
 * Collects a snapshot of the device's hardware and screen details from Unity's SystemInfo and
 * Screen into one shared object. The snapshot is built the first time Instance is read and is
 * reused after that, so later changes such as a new screen resolution are not picked up.
 */
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Data
{
    public class SystemInfoData
    {
        /// <summary>
        /// Stays null until Instance is first read; that read fills it and every later read returns
        /// the same object.
        /// </summary>
        private static SystemInfoData _instance;
        public int GraphicsMemorySize;
        public string GraphicsDeviceName;
        public string GraphicsDeviceVendor;
        public bool GraphicsMultiThreaded;
        public int GraphicsShaderLevel;
        public int MaxTextureSize;
        public int ProcessorCount;
        public string ProcessorFrequency;
        public string ProcessorType;
        public string ScreenResolution;
        public int SystemMemorySize;


        public static SystemInfoData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SystemInfoData();
                    _instance.SystemMemorySize = SystemInfo.systemMemorySize;
                    _instance.ProcessorType = SystemInfo.processorType;
                    _instance.ProcessorCount = SystemInfo.processorCount;
                    _instance.MaxTextureSize = SystemInfo.maxTextureSize;
                    // Stored as text with the unit added, so a frequency of 2400 becomes "2400
                    // MHz".
                    _instance.ProcessorFrequency = SystemInfo.processorFrequency + " MHz";
                    _instance.GraphicsDeviceName = SystemInfo.graphicsDeviceName;
                    _instance.GraphicsDeviceVendor = SystemInfo.graphicsDeviceVendor;
                    _instance.GraphicsMemorySize = SystemInfo.graphicsMemorySize;
                    _instance.GraphicsMultiThreaded = SystemInfo.graphicsMultiThreaded;
                    _instance.GraphicsShaderLevel = SystemInfo.graphicsShaderLevel;
                    // Width and height are joined as text, so 1920 by 1080 becomes "1920x1080".
                    _instance.ScreenResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
                }
                return _instance;
            }
        }
    }
}
