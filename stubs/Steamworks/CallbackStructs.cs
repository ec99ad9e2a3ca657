// Stand-in for Steamworks.NET's callback structs (stats, achievements, auth ticket, lobbies, friends' games).
namespace Steamworks
{
    public partial struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public partial struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public partial struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public partial struct UserAchievementIconFetched_t
    {
        public int m_nIconHandle;
    }

    public partial struct GetAuthSessionTicketResponse_t
    {
    }

    public partial struct LobbyCreated_t
    {
        /// <summary>
        /// Only the lobby id is kept; Steamworks.NET's LobbyCreated_t also carries m_eResult, which
        /// tells whether creating the lobby succeeded.
        /// </summary>
        public ulong m_ulSteamIDLobby;
    }

    public partial struct LobbyEnter_t
    {
    }

    public partial struct LobbyInvite_t
    {
        public ulong m_ulSteamIDUser;
        public ulong m_ulSteamIDLobby;
    }

    public partial struct GameLobbyJoinRequested_t
    {
    }

    public partial struct LobbyChatUpdate_t
    {
        public ulong m_ulSteamIDUserChanged;
    }

    public partial struct LobbyDataUpdate_t
    {
    }

    public partial struct LobbyChatMsg_t
    {
    }

    public partial struct FriendGameInfo_t
    {
        public CGameID m_gameID;
        public CSteamID m_steamIDLobby;
    }
}
