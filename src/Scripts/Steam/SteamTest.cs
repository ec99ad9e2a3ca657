/*
 * When Steam is up, registers a lobby-created callback, then walks the user's immediate friends.
 * For each friend running this same app it requests a private two-slot lobby and queries it, and
 * it logs the game info of any friend who is in a lobby. When Steam later reports a created lobby,
 * OnLobbyCreated joins it and reads its member count and first member.
 */
namespace Assets.Scripts.Steam
{
    using UnityEngine;
    using Steamworks;
    public class SteamTest : MonoBehaviour
    {

        /// <summary>
        /// Held in a field so the callback registration stays referenced while this component
        /// lives.
        /// </summary>
        protected Callback<LobbyCreated_t> m_lobbyCreated;
        // Use this for initialization
        void Start()
        {
            // Every Steam call below needs the API initialized; otherwise setup is skipped
            // entirely.
            if (SteamManager.Initialized)
            {
                m_lobbyCreated = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
                

                // The count and GetFriendByIndex use the same flag, so indexes 0 to numFriends-1
                // cover exactly this friend set.
                int numFriends = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
                for (int i = 0; i < numFriends; i++)
                {
                    CSteamID friendSteamID = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                    FriendGameInfo_t friendGameInfo;

                    SteamFriends.GetFriendGamePlayed(friendSteamID, out friendGameInfo);

                    if (friendGameInfo.m_gameID.IsValid())
                    {
                        // Only friends playing this app's own ID lead to a lobby request.
                        if (friendGameInfo.m_gameID.m_GameID == SteamManager.AppId.m_AppId)
                        {
                            // The request completes asynchronously; its result is delivered to
                            // OnLobbyCreated through the callback registered above.
                            SteamAPICall_t matchmaking = SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePrivate, 2);
                            CSteamID friendSteamIDLobby = new CSteamID(matchmaking.m_SteamAPICall);

                            SteamMatchmaking.JoinLobby(friendSteamIDLobby);

                            int numberOfMembers = SteamMatchmaking.GetNumLobbyMembers(friendSteamIDLobby);
                            CSteamID lobbyMember = SteamMatchmaking.GetLobbyMemberByIndex(friendSteamIDLobby, 0);
                        }
                    }

                    // Checked for every friend, whatever game they are playing.
                    if (friendGameInfo.m_steamIDLobby.IsValid())
                    {
                        Debug.Log(friendGameInfo);
                    }
                }
            }
        }

        private void OnLobbyCreated(LobbyCreated_t param)
        {
            // Builds the lobby ID reported by Steam into a CSteamID for the matchmaking calls.
            CSteamID friendSteamIDLobby = new CSteamID(param.m_ulSteamIDLobby);

            SteamMatchmaking.JoinLobby(friendSteamIDLobby);

            int numberOfMembers = SteamMatchmaking.GetNumLobbyMembers(friendSteamIDLobby);
            CSteamID lobbyMember = SteamMatchmaking.GetLobbyMemberByIndex(friendSteamIDLobby, 0);
        }
    }
}
