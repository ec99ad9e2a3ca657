/*
 * Runs a two-player friend duel over a Steam lobby. The inviting side queues friend IDs, requests
 * one private two-seat lobby, and sends the invites once OnLobbyCreated supplies the lobby handle;
 * the invited side confirms and then joins. When the lobby holds two members and its "LobbyId"
 * data is set, the creator starts the duel at once and the guest confirms first. A chat message,
 * or a member count other than two, stops the pending game. _lobbyCr, _creator, _opponentInLobby
 * and _lobbyId are shared by every handler, and a self-restarting coroutine syncs the Steam friend
 * list into GameState every four seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game = Assets.Logic.LogicBushido.Data.Game;

namespace Assets.Scripts.Steam
{
    public class SteamFriendsInstance : MonoBehaviour
    {
        /// <summary>
        /// Passed as the member limit to CreateLobby; the handlers compare member counts against a
        /// literal 2, not this constant.
        /// </summary>
        private const int MAX_PLAYER_IN_ROOM = 2;
        public static SteamFriendsInstance Instance;

        protected Steamworks.Callback<Steamworks.LobbyInvite_t> m_lobbyInvited;
        protected Steamworks.Callback<Steamworks.LobbyCreated_t> m_lobbyCreated;
        protected Steamworks.Callback<Steamworks.LobbyEnter_t> m_lobbyEnter;
        protected Steamworks.Callback<Steamworks.GameLobbyJoinRequested_t> m_joinedLobby;
        protected Steamworks.Callback<Steamworks.LobbyChatUpdate_t> m_LobbyChatUpdate;
        protected Steamworks.Callback<Steamworks.LobbyDataUpdate_t> m_LobbyDataUpdate;
        protected Steamworks.Callback<Steamworks.LobbyChatMsg_t> m_LobbyChatMsg;

        /// <summary>
        /// Makes IWantToInviteFriend request a lobby only once; ExitFromLobby sets it back to
        /// false.
        /// </summary>
        private bool lobbyCreated;
        /// <summary>
        /// Friends waiting for an invite: added without duplicates, sent and cleared by
        /// InviteFriends once a lobby handle exists.
        /// </summary>
        private List<Steamworks.CSteamID> friendToInvite = new List<Steamworks.CSteamID>();
        /// <summary>
        /// Handle of the current lobby, set on creation or on accepting an invite; every
        /// matchmaking call here uses it.
        /// </summary>
        private Steamworks.CSteamID _lobbyCr;
        /// <summary>
        /// Stops TryGetRoom from emitting SteamLobbyReady twice; only OnLobbyIdSet clears it.
        /// </summary>
        private bool _requestGetRoomSended;
        private bool _startedGame;
        /// <summary>
        /// Steam ID of the lobby creator; comparing it with the local ID decides whether this
        /// client acts as host or guest.
        /// </summary>
        private ulong _creator;
        private ulong _opponentInLobby;   

        /// <summary>
        /// Room id shared through lobby data; empty means no room is known yet, and
        /// OnLobbyDataUpdate waits until it is not.
        /// </summary>
        private string _lobbyId = string.Empty;

        public bool StartedGame
        {
            get { return _startedGame; }
            set { _startedGame = value; }
        }

        public ulong CreatorId
        {
            get { return _creator; }
        }

        public ulong OpponentId
        {
            get { return _opponentInLobby; }
        }

        /// <summary>
        /// Get lobby id
        /// </summary>
        public string LobbyId
        {
            get { return _lobbyId; }
        }


        /// <summary>
        /// Resets only the IDs and the room id; _lobbyCr, lobbyCreated, _requestGetRoomSended and
        /// StartedGame are left as they are.
        /// </summary>
        public void ClearDate()
        {
            _creator = 0;
            _opponentInLobby = 0;
            _lobbyId = string.Empty;
        }
		/// <summary>
		/// Отключение объекта при загрузке
		/// </summary>
        private void Awake()
        {
            // StartCoroutine in StartCheckNewFriends cannot run on an inactive object, so the
            // object must be activated before that call.
            gameObject.SetActive(false);
        }

        private void OnChatMessage(Steamworks.LobbyChatMsg_t param)
        {
            // The message content is never read, so any lobby chat message counts as a cancel; the
            // guest's decline sends one this way.
            StopGame();
        }

        /// <summary>
        /// Остановить дуэль
        /// </summary>
        private static void StopGame()
        {
            // An open confirmation window is just hidden. Otherwise the socket room is left and
            // the friend loader hidden, but only while no room has been joined; once CurrentRoom
            // is set, nothing happens.
            if (WindowManager.Instance.WindowIsActive(WindowManager.WindowName.Confirmation))
            {
                ConfirmationWindowController.Instance.Hide();
            }
            else if (GameState.Instance.CurrentRoom == null)
            {
                SocketCloud.LeaveRoom();
                if (LoaderController.I.TypeLoading == LoaderController.TypeLoad.LOADING_WITH_FIREND)
                {
                    LoaderController.I.Hide();
                }
            }

        }
		/// <summary>
		/// Сигнал входа в лобби
		/// </summary>
        private void OnLobbyEnter(Steamworks.LobbyEnter_t param)
        {
            // Only the guest runs this, marking the creator as ReadyToPlay; the controller check
            // allows for no friends UI being present.
            if (_creator != Steamworks.SteamUser.GetSteamID().m_SteamID && SteamFriendsController.Instance != null)
            {
                SteamFriendsController.Instance.SetUserState(_creator, SteamFriendsController.FriendState.ReadyToPlay);
            }
        }
		/// <summary>
		/// Получение комнаты
		/// </summary>
        public void TryGetRoom()
        {
            // Ignored once a request is pending or the duel has started, so the server gets one
            // SteamLobbyReady per room.
            if (_requestGetRoomSended || StartedGame) return;
            GameState.Instance.Emiter.SteamLobbyReady();
            _requestGetRoomSended = true;
        }

        private void OnLobbyDataUpdate(Steamworks.LobbyDataUpdate_t param)
        {
            // The handler acts only with exactly two members and a non-empty "LobbyId". Example:
            // the creator calls OnLobbyIdSet("abc"), the lobby data changes, the creator's pass
            // calls StartDuel, and the guest's pass shows the confirmation.
            var p = Steamworks.SteamMatchmaking.GetNumLobbyMembers(_lobbyCr);
            if (p != 2) return;
            _lobbyId = Steamworks.SteamMatchmaking.GetLobbyData(_lobbyCr, "LobbyId");
            if (_lobbyId == string.Empty) return;

            if (_creator == Steamworks.SteamUser.GetSteamID().m_SteamID)
            {
                StartDuel();
            }
            else
            {
                // On confirm, StartDuel is deferred until the window closes. On cancel, a chat
                // message is sent that runs OnChatMessage, and so StopGame, for members who
                // receive it.
                WindowManager.Instance.Load(WindowManager.WindowName.Confirmation);
                ConfirmationWindowController.Instance.Show(
                    Helper.GetLocalizationString("loc_start_friend_title"),
                    string.Format(Helper.GetLocalizationString("loc_start_friend"), Steamworks.SteamFriends.GetFriendPersonaName(new Steamworks.CSteamID(_creator))),
                    () =>
                    {
                        ConfirmationWindowController.Instance.SetOnCloseAction(() =>
                        {
                            StartDuel();
                        });
                    },
                    () =>
                    {
                        var cancelMessage = System.Text.Encoding.Unicode.GetBytes("cancel");
                        Steamworks.SteamMatchmaking.SendLobbyChatMsg(_lobbyCr, cancelMessage, cancelMessage.Length);
                    },
                    "confirm_window_confirm",
                    "confirm_window_cancel");
            }
        }

        /// <summary>
        /// Запустить дуэль
        /// </summary>
        private void StartDuel()
        {
            // Set before joining so that later TryGetRoom calls return early.
            StartedGame = true;
            LoaderController.I.StartLoad(LoaderController.TypeLoad.LOADING_WITH_FIREND);
            SocketCloud.JoinToRoom(_lobbyId, SocketCloud.JoinType.JOIN);
        }
        #region commands
		/// <summary>
		/// изменение состояния в лобби
		/// </summary>
        private void OnLobbyChatUpdate(Steamworks.LobbyChatUpdate_t param)
        {
            // Any membership change that leaves a count other than two (for example one, after the
            // partner leaves) stops the game, leaves the lobby and refreshes the list. At two, the
            // user who changed is recorded as the opponent.
            var p = Steamworks.SteamMatchmaking.GetNumLobbyMembers(_lobbyCr);
            if (p != 2)
            {
                StopGame();
                ExitFromLobby();
                if (SteamFriendsController.Instance != null)
                {
                    SteamFriendsController.Instance.UpdateList();
                }
            }
            else
            {
                _opponentInLobby = param.m_ulSteamIDUserChanged;
                if (SteamFriendsController.Instance != null)
                {
                    SteamFriendsController.Instance.SetUserState(param.m_ulSteamIDUserChanged, SteamFriendsController.FriendState.ReadyToPlay);
                }
            }
        }
		/// <summary>
		/// Установка лобби
		/// </summary>
        public void OnLobbyIdSet(string lobbyId)
        {
            // Clearing the flag lets TryGetRoom ask again, and publishing the id as lobby data
            // triggers OnLobbyDataUpdate on the members.
            _lobbyId = lobbyId;
            _requestGetRoomSended = false;
            Steamworks.SteamMatchmaking.SetLobbyData(_lobbyCr, "LobbyId", lobbyId);
        }
		/// <summary>
		/// Выход из лобби
		/// </summary>
        public void ExitFromLobby()
        {
            // Resetting lobbyCreated makes the next invite create a new lobby.
            Steamworks.SteamMatchmaking.LeaveLobby(_lobbyCr);
            lobbyCreated = false;
            ClearDate();
        }
		/// <summary>
		/// Запрос входа в лобби
		/// </summary>
        private void OnJoinedLobby(Steamworks.GameLobbyJoinRequested_t param)
        {
            
        }
		/// <summary>
		/// Приглашение
		/// </summary>
        private void OnLobbyInvited(Steamworks.LobbyInvite_t param)
        {
            // Invites are ignored while already in a room. Declining passes a null action, so
            // nothing is stored or joined.
            if (GameState.Instance.CurrentRoom != null) return;
            WindowManager.Instance.Load(WindowManager.WindowName.Confirmation);
            ConfirmationWindowController.Instance.Show(
                Helper.GetLocalizationString("loc_user_invite_you_title"),
                string.Format(Helper.GetLocalizationString("loc_user_invite_you"), Steamworks.SteamFriends.GetFriendPersonaName(new Steamworks.CSteamID(param.m_ulSteamIDUser))),
                () =>
                {
                   // The lobby and creator are stored only on confirm; _creator is the inviter, so
                   // this client takes the guest branches.
                   _lobbyCr = new Steamworks.CSteamID(param.m_ulSteamIDLobby);
                    _creator = param.m_ulSteamIDUser;
                    Steamworks.SteamMatchmaking.JoinLobby(_lobbyCr);
                    if (SteamFriendsController.Instance != null)
                    {
                        SteamFriendsController.Instance.SetUserState(_creator, SteamFriendsController.FriendState.ReadyToInvite);
                    }
                },
                null,
                "confirm_window_confirm",
                "confirm_window_cancel");
        }
		/// <summary>
		/// Сигнал создания лобби
		/// </summary>
        private void OnLobbyCreated(Steamworks.LobbyCreated_t param)
        {
            // The local ID becomes _creator, so later handlers take the host branch here.
            _lobbyCr = new Steamworks.CSteamID(param.m_ulSteamIDLobby);
            _creator = Steamworks.SteamUser.GetSteamID().m_SteamID;

            int count = Steamworks.SteamMatchmaking.GetNumLobbyMembers(_lobbyCr);
            // Sends the invites that were queued before the lobby handle existed.
            InviteFriends();
        }



        //перебираем наличие друзей
        private void InviteFriends()
        {
            // Invites every queued friend to the current lobby, then empties the queue so nobody
            // is invited twice by later calls.
            foreach (var steamId in friendToInvite)
            {
                Steamworks.SteamMatchmaking.InviteUserToLobby(_lobbyCr, steamId);
            }
            friendToInvite.Clear();
        }
		/// <summary>
		/// Нужно пригласить друга
		/// </summary>
        public void IWantToInviteFriend(Steamworks.CSteamID steamIdFriend)
        {
            // Duplicates are detected by numeric Steam ID, so queuing the same friend twice adds
            // one entry.
            if (friendToInvite.All(x => x.m_SteamID != steamIdFriend.m_SteamID))
            {
                friendToInvite.Add(steamIdFriend);
            }

            // The first call requests a lobby and leaves the invite for OnLobbyCreated. Later
            // calls invite at once only if this client is the creator. Until OnLobbyCreated runs,
            // _creator is not the local ID, so the friend stays queued.
            if (!lobbyCreated)
            {
                Steamworks.SteamMatchmaking.CreateLobby(Steamworks.ELobbyType.k_ELobbyTypePrivate, MAX_PLAYER_IN_ROOM);
                lobbyCreated = true;

            }
            else if (_creator == Steamworks.SteamUser.GetSteamID().m_SteamID)
            {
                InviteFriends();
            }
        }
		/// <summary>
		/// Проверка новых друзей
		/// </summary>
        public void StartCheckNewFriends()
        {
            StartCoroutine(CheckNewFriends());
        }
		/// <summary>
		/// Проверить доступность друзей
		/// </summary>
        public IEnumerator CheckNewFriends()
        {
            // Game.I.Me != null - если залогинилось 
            if (Game.I.Me != null)
            {
                bool updated = false;

                // Only immediate (regular) friends are counted and listed.
                int friendsCount = Steamworks.SteamFriends.GetFriendCount(Steamworks.EFriendFlags.k_EFriendFlagImmediate);
                if (friendsCount == 0)
                {
                    // With no friends, Me.Friends is emptied, but SteamFriendsListIDs is left
                    // untouched.
                    Game.I.Me.Friends = new List<Assets.Logic.LogicBushido.Data.FriendPlayerDataGetter>();
                }
                else
                {

                    // IDs are kept as decimal strings to match the entries in SteamFriendsListIDs.
                    List<string> actualFriend = new List<string>();
                    for (int i = 0; i < friendsCount; ++i)
                    {
                        Steamworks.CSteamID steamIDFriend = Steamworks.SteamFriends.GetFriendByIndex(i,
                            Steamworks.EFriendFlags.k_EFriendFlagImmediate);
                        actualFriend.Add(steamIDFriend.m_SteamID.ToString());
                    }


                    // Each ID not yet in GameState is added, and updated records that something
                    // new appeared.
                    foreach (var steamId in actualFriend)
                    {
                        if (!GameState.Instance.SteamFriendsListIDs.Contains(steamId))
                        {
                            GameState.Instance.SteamFriendsListIDs.Add(steamId);
                            updated = true;
                        }
                    }
                    // Drops IDs of people who are no longer friends, so the stored list matches
                    // Steam.
                    GameState.Instance.SteamFriendsListIDs.RemoveAll(x => !actualFriend.Contains(x));

                    //  проверка двух списков на наличие новых/убранных друзей
                    if ((Game.I.Me.Friends != null) && Game.I.Me.Friends.Any(x => !actualFriend.Contains(x.SteamId.ToString())))
                    {
                        // если друг удалил  основной список
                        Game.I.Me.Friends.RemoveAll(x => !actualFriend.Contains(x.SteamId.ToString()));
                        // The UI refresh runs only when at least one entry was actually removed
                        // from Me.Friends.
                        if (SteamFriendsController.Instance != null)
                        {
                            SteamFriendsController.Instance.UpdateList();
                        }

                    }



                    //  проверка обновлений запросов (если были добавлены новые)
                    if (updated)
                    {

                        if (GameState.Instance.SteamFriendsListIDs.Count > 0)
                        {
                            // Without the meta socket the list is cleared, so the next pass sees
                            // every friend as new and sends the request again.
                            if (SocketConnection.Instance.MetaSocketConnected)
                            {
                                GameState.Instance.Emiter.GetSteamFriendListInfo(GameState.Instance.SteamFriendsListIDs);
                            }
                            else
                            {
                                GameState.Instance.SteamFriendsListIDs.Clear();
                            }
                        }
                        else
                        {
                            Game.I.Me.Friends = new List<Assets.Logic.LogicBushido.Data.FriendPlayerDataGetter>();
                        }
                    }

                }
            }

            // Instead of looping, each pass starts a new coroutine after four seconds; the pass
            // runs whether or not the player is logged in.
            yield return (new WaitForSeconds(4));
            StartCheckNewFriends();
        }
        #endregion
    }
}
