using UnityEngine;

namespace Assets.Scripts.Debugger
{
    /// <summary>
    /// The device's unique id, under which an account is created by unique id.
    /// </summary>
    public static class DeviceIdentifier
    {
        public static string DeviceId
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }
    }
}
