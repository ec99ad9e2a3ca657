// Stand-in for the Steamworks.NET sample's SteamManager (with this game's AppId): Steam is never initialised here.
using Steamworks;
using UnityEngine;

public partial class SteamManager : MonoBehaviour
{
    /// <summary>Always false: there is no Steam client.</summary>
    public static bool Initialized
    {
        get { return false; }
    }

    /// <summary>No app id is known without Steam (0).</summary>
    public static AppId_t AppId
    {
        get { return default(AppId_t); }
    }
}
