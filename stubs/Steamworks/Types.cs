// Stand-in for Steamworks.NET's id and handle structs (CSteamID, CGameID, AppId_t, HAuthTicket, SteamAPICall_t) and enums.
namespace Steamworks
{
    public partial struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        /// <summary>The nil id (0) is not valid.</summary>
        public bool IsValid()
        {
            // Only zero is rejected here; Steamworks.NET also rejects ids whose account type or
            // universe is invalid.
            return m_SteamID != 0;
        }
    }

    public partial struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        /// <summary>The nil id (0) is not valid.</summary>
        public bool IsValid()
        {
            return m_GameID != 0;
        }

        public static explicit operator ulong(CGameID that)
        {
            return that.m_GameID;
        }
    }

    public partial struct AppId_t
    {
        public uint m_AppId;
    }

    public partial struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket();

        public uint m_HAuthTicket;

        public static bool operator ==(HAuthTicket x, HAuthTicket y)
        {
            return x.m_HAuthTicket == y.m_HAuthTicket;
        }

        public static bool operator !=(HAuthTicket x, HAuthTicket y)
        {
            return !(x == y);
        }
    }

    public partial struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }

    public enum EFriendFlags
    {
        k_EFriendFlagImmediate = 0x04
    }

    public enum ELobbyType
    {
        k_ELobbyTypePrivate = 0
    }
}
