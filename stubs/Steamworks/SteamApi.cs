// Stand-in for Steamworks.NET's static interfaces (SteamUser, SteamUserStats, SteamFriends, SteamMatchmaking, SteamUtils): no Steam client, so calls fail or return nothing.
namespace Steamworks
{
    public static partial class SteamUser
    {
        /// <summary>No ticket: returns HAuthTicket.Invalid and a length of 0.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            // pTicket is left as passed; with Steam running, the ticket bytes are written into it.
            pcbTicket = 0;
            return HAuthTicket.Invalid;
        }

        /// <summary>Nobody is signed in: the nil id.</summary>
        public static CSteamID GetSteamID()
        {
            return default(CSteamID);
        }
    }

    public static partial class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            // With a signed-in user Steam returns true and later posts UserStatsReceived_t; here
            // nothing is requested, so that callback never comes.
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return string.Empty;
        }

        /// <summary>No icon (handle 0).</summary>
        public static int GetAchievementIcon(string pchName)
        {
            return 0;
        }
    }

    public static partial class SteamFriends
    {
        public static int GetFriendCount(EFriendFlags iFriendFlags)
        {
            return 0;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
        {
            return default(CSteamID);
        }

        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
        {
            pFriendGameInfo = default(FriendGameInfo_t);
            return false;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return string.Empty;
        }

        public static void ActivateGameOverlayToUser(string pchDialog, CSteamID steamID)
        {
        }
    }

    public static partial class SteamMatchmaking
    {
        /// <summary>No call is made: the invalid call handle (0).</summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            return default(SteamAPICall_t);
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            // As with CreateLobby, no LobbyEnter_t result follows.
            return default(SteamAPICall_t);
        }

        public static void LeaveLobby(CSteamID steamIDLobby)
        {
        }

        public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
        {
            return false;
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            return 0;
        }

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            return default(CSteamID);
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            return string.Empty;
        }

        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            return false;
        }

        public static bool SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody)
        {
            return false;
        }
    }

    public static partial class SteamUtils
    {
        /// <summary>No app id without Steam (0).</summary>
        public static AppId_t GetAppID()
        {
            return default(AppId_t);
        }

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = 0;
            pnHeight = 0;
            return false;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            // pubDest is left untouched, where Steam copies the image's RGBA bytes into it.
            return false;
        }
    }
}
