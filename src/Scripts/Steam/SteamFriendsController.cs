/*
 * Keeps the player's friends paired with a state taken from the game Steam says each one is
 * playing and from the current lobby's creator and opponent ids, and shows them as cards split
 * into pages of CardOnPage. UpdateFriendsList syncs the list and states, SortFriends orders it,
 * and UpdateList moves cards into the pages FillFriend built, so FillFriend has to run before
 * UpdateList can place anything. FixedUpdate polls Steam and refreshes when a friend enters or
 * leaves this game. It also hides the window on a press that hits no object tagged SteamFriends,
 * or hits one tagged MenuButton. Search results replace the friend cards until
 * OnCloseFoundFriendsClick rebuilds the friend pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.Steam
{
    public class SteamFriendsController : BaseWindowController
    {
        /// <summary>
        /// SteamId is the key that links an entry to its card in _friendsCards and to the ids in
        /// Game.I.Me.Friends.
        /// </summary>
        private class SteamFriendInfo
        {
            public ulong SteamId;
            public FriendState State;
            public FriendPlayerDataGetter Data;

            public SteamFriendInfo(FriendPlayerDataGetter Data, FriendState State)
            {
                SteamId = new CSteamID(Data.SteamId).m_SteamID;
                this.State = State;
                this.Data = Data;
            }
        }

        private enum ContentType
        {
            MyFriends,
            SearchFriends
        }

        /// <summary>
        /// SortFriends orders by this enum's numeric value, so ReadyToPlay cards come first and
        /// WaitInviteToFriend cards last.
        /// </summary>
        public enum FriendState
        {
            ReadyToPlay,
            WaitConfirmInvite,
            ReadyToInvite,
            Block,
            Offline,
            WaitInviteToFriend
        }

        public InputField SearchField;
        public GameObject FriendPrefab;
        public GameObject Grid;

        /// <summary>
        /// Page index is i / CardOnPage and slot is i % CardOnPage, so with 9 the eleventh card (i
        /// = 10) goes on page 1, slot 1.
        /// </summary>
        private int CardOnPage = 9;
        public PageScroller ps;
        /// <summary>
        /// Pages in display order, instantiated from Grid and handed to ps.Init.
        /// </summary>
        private List<GameObject> cardHolders;
        /// <summary>
        /// CreateUserCard inserts with Add, so no card may already exist for that id;
        /// ClearScrollView empties it.
        /// </summary>
        Dictionary<ulong, GameObject> _friendsCards = new Dictionary<ulong, GameObject>();

        List<SteamFriendInfo> _steamFiriendsInfo = new List<SteamFriendInfo>();
        public static SteamFriendsController Instance;
        public GameObject FoundFriendsButton;
        /// <summary>
        /// FixedUpdate polls Steam only once UpdateFriendsList has run at least once.
        /// </summary>
        private bool _inited;
        private PointerEventData _pe;
        /// <summary>
        /// RaycastAll clears and refills this list on each press.
        /// </summary>
        private List<RaycastResult> _hits = new List<RaycastResult>();

        /// <summary>
        /// Adds unseen friends, then sets each state: Offline if Steam reports a game id other than
        /// this app's. If CreatorId is nonzero, the creator or opponent becomes ReadyToPlay and
        /// everyone else Block. If CreatorId is zero, the state is WaitConfirmInvite when the
        /// friend's lobby id is valid, else ReadyToInvite.
        /// </summary>
        private void UpdateFriendsList()
        {
            foreach (var friendInfo in Game.I.Me.Friends)
            {
                // New entries start as Offline; the code below sets their real state in the same
                // pass.
                if (!_steamFiriendsInfo.Any(x => x.SteamId == friendInfo.SteamId))
                    _steamFiriendsInfo.Add(new SteamFriendInfo(friendInfo, FriendState.Offline));
                var target = _steamFiriendsInfo.FirstOrDefault(x => x.SteamId == friendInfo.SteamId);
                var id = new CSteamID(friendInfo.SteamId);
                FriendGameInfo_t pFriendGameInfo;
                SteamFriends.GetFriendGamePlayed(id, out pFriendGameInfo);
                if (pFriendGameInfo.m_gameID.m_GameID != SteamManager.AppId.m_AppId)
                {
                    target.State = FriendState.Offline;
                }
                else
                {
                    // A nonzero CreatorId means a lobby exists, so only its two members get a
                    // playable state.
                    if (SteamFriendsInstance.Instance.CreatorId != 0)
                    {
                        if (SteamFriendsInstance.Instance.CreatorId == id.m_SteamID ||
                            SteamFriendsInstance.Instance.OpponentId == id.m_SteamID)
                            target.State = FriendState.ReadyToPlay;
                        else
                            target.State = FriendState.Block;
                        //Запрещаю пробовать приглашать, когда он в комнате
                    }
                    else
                    {
                        if (pFriendGameInfo.m_steamIDLobby.IsValid())
                            target.State = FriendState.WaitConfirmInvite;
                        else
                            target.State = FriendState.ReadyToInvite;
                    }
                }
            }
            // Cards must be destroyed before RemoveAll drops the entries, since afterwards their
            // ids would no longer be reachable here.
            foreach (var friendInfo in _steamFiriendsInfo)
            {
                if (Game.I.Me.Friends.Any(x => x.SteamId == friendInfo.SteamId))
                    continue;
                GameObject card;
                if (_friendsCards.TryGetValue(friendInfo.SteamId, out card))
                    Destroy(card);
                // Remove does nothing when the friend never had a card.
                _friendsCards.Remove(friendInfo.SteamId);
            }
            _steamFiriendsInfo.RemoveAll(x => !Game.I.Me.Friends.Any(y => y.SteamId == x.SteamId));
            _inited = true;
        }

        public override void Show()
        {
        }

        public override void Hide()
        {
            // The close action re-enables FriendPlayButton; it is registered before base.Hide is
            // called.
            SetOnCloseAction(() =>
            {
                MenuController.I.FriendPlayButton.interactable = true;
            });
            base.Hide();
        }

        void SortFriends()
        {
            // The second OrderBy starts a new sort, but LINQ's sort is stable, so within one state
            // the Level-descending order stays: two ReadyToInvite friends at levels 5 and 12 show
            // as 12 then 5.
            _steamFiriendsInfo = _steamFiriendsInfo.OrderByDescending(x=>x.Data.Level).OrderBy(x => x.State).ToList();
        }

        void Awake()
        {
            // The controller that ran Awake last is the one reached through Instance.
            Instance=this;
        }
        /// <summary>
        /// Clear only forgets old pages without destroying them, so callers run ClearScrollView
        /// first, which also keeps CreateUserCard's Add from meeting existing ids.
        /// </summary>
        void FillFriend()
        {
            if (cardHolders == null)
            {
                cardHolders = new List<GameObject>();
            }
            cardHolders.Clear();
            int i = 0;

            foreach (var steamFriendInfo in _steamFiriendsInfo)
            {
                // A new page starts each time i reaches a multiple of CardOnPage: 10 friends with
                // 9 per page make pages at i = 0 and i = 9.
                if (cardHolders.Count == i / CardOnPage)
                {
                    GameObject page = Instantiate(Grid);
                    cardHolders.Add(page);
                }

                GameObject card = CreateUserCard(steamFriendInfo);
                // Passing false keeps the prefab's local layout instead of its world position.
                card.transform.SetParent(cardHolders[i / CardOnPage].transform, false);
                i++;
            }
            ps.Init(cardHolders);
        }

        void FixedUpdate()
        {
            bool needupdate = false;
            if (_inited)
                foreach (SteamFriendInfo steamFriendInfo in _steamFiriendsInfo)
                {
                    CSteamID id = new CSteamID(steamFriendInfo.SteamId);
                    FriendGameInfo_t pFriendGameInfo;
                    SteamFriends.GetFriendGamePlayed(id, out pFriendGameInfo);
                    // Only these two transitions are polled: Offline to ReadyToInvite on entering
                    // this game, and any other state to Offline on leaving it.
                    if (pFriendGameInfo.m_gameID.m_GameID == SteamManager.AppId.m_AppId &&
                        steamFriendInfo.State == FriendState.Offline)
                    {
                        Debug.Log("Player " + id + " enter in game");
                        steamFriendInfo.State = FriendState.ReadyToInvite;
                        needupdate = true;
                    }
                    if (pFriendGameInfo.m_gameID.m_GameID != SteamManager.AppId.m_AppId &&
                        steamFriendInfo.State != FriendState.Offline)
                    {
                        Debug.Log("Player " + id + " is offline");
                        steamFriendInfo.State = FriendState.Offline;
                        needupdate = true;
                    }
                }
            if (needupdate)
                UpdateList();
            // GetMouseButton stays true while the button is held, so this check repeats every step
            // of a press.
            if (Input.GetMouseButton(0))
            {
                _pe = new PointerEventData(EventSystem.current);
                _pe.position = Input.mousePosition;

                EventSystem.current.RaycastAll(_pe, _hits);
                // A press with no hits leaves the window open; IsActive keeps a held button from
                // calling Hide again after the window is inactive.
                if (_hits.Count > 0)
                    if (!_hits.Any(x => x.gameObject.tag.Equals("SteamFriends")) ||
                        _hits.Any(x => x.gameObject.tag.Equals("MenuButton")))
                        if (IsActive)
                            Hide();
            }
        }

        public void OnSearchFriendClick()
        {
            // An empty search box sends no request.
            if (SearchField.text == string.Empty)
                return;
            GameState.Instance.Emiter.SearchSteamFriendByNick(SearchField.text);
        }

        /// <summary>
        /// Deactivating FoundFriendsButton lets UpdateList move friend cards again.
        /// </summary>
        public void OnCloseFoundFriendsClick()
        {
            ClearScrollView();
            FoundFriendsButton.SetActive(false);
            FillFriend();
        }

        /// <summary>
        /// Destroys every card and page and empties both collections so a fresh build can reuse the
        /// same SteamIds as keys.
        /// </summary>
        void ClearScrollView()
        {
            foreach (GameObject go in _friendsCards.Values)
            {
                Destroy(go);
            }
            _friendsCards.Clear();
            if (cardHolders == null)
                return;
            foreach (GameObject cardHolder in cardHolders)
            {
                Destroy(cardHolder);
            }
            cardHolders.Clear();
        }
        /// <summary>
        /// Players already in the friend list are skipped and i counts only shown cards, so pages
        /// fill without gaps; every shown card starts in WaitInviteToFriend and is stored in
        /// _friendsCards.
        /// </summary>
        public void ShowSearchResult(List<FriendPlayerDataGetter> players)
        {
            ClearScrollView();
            FoundFriendsButton.SetActive(true);
            if (cardHolders == null)
            {
                cardHolders = new List<GameObject>();
            }
            cardHolders.Clear();
            int i = 0;

            foreach (var friendInfo in players)
            {
                if (_steamFiriendsInfo.Any(x => x.SteamId == friendInfo.SteamId))
                    continue;
                if (cardHolders.Count == i / CardOnPage)
                {
                    GameObject page = Instantiate(Grid);
                    cardHolders.Add(page);
                }
                SteamFriendInfo info = new SteamFriendInfo(friendInfo, FriendState.WaitInviteToFriend);
                GameObject go = CreateUserCard(info);
                go.transform.SetParent(cardHolders[i / CardOnPage].transform, false);
                i++;
            }
            ps.Init(cardHolders);
        }

        public void UpdateList()
        {
            Debug.Log("update list");
            UpdateFriendsList();
            SortFriends();
            // While search results are up, friend data is refreshed but no friend card is moved or
            // redrawn.
            if (FoundFriendsButton.activeSelf)
                return;
            int i = 0;
            foreach (SteamFriendInfo steamFriendInfo in _steamFiriendsInfo)
            {
                // This only places cards into pages that FillFriend already
                // made. Once i runs past the last page, the loop stops and later friends are not
                // repositioned.
                GameObject prevHOlder = cardHolders.ElementAtOrDefault(i / CardOnPage);
                if (prevHOlder == null)
                    return;
                // Friends added since FillFriend ran get a card here before being placed.
                if (!_friendsCards.ContainsKey(steamFriendInfo.SteamId))
                    CreateUserCard(steamFriendInfo);
                _friendsCards[steamFriendInfo.SteamId].transform.SetParent(prevHOlder.transform, false);
                // Slot comes from i % CardOnPage: i = 13 with 9 per page lands on page 1 at slot
                // 4.
                _friendsCards[steamFriendInfo.SteamId].transform.SetSiblingIndex(i % CardOnPage);
                UpdateStateFriendCard(steamFriendInfo, _friendsCards[steamFriendInfo.SteamId]);
                i++;
            }
        }

        /// <summary>
        /// Ids not in the list are ignored; UpdateList then recomputes states through
        /// UpdateFriendsList, so the state written here can be replaced before the card is redrawn.
        /// </summary>
        public void SetUserState(ulong steamId, FriendState state)
        {
            SteamFriendInfo target = _steamFiriendsInfo.FirstOrDefault(x => x.SteamId == steamId);
            if (target == null)
                return;
            target.State = state;
            UpdateList();
        }

        void SetReadyState(SteamFriendInfo friendInfo, GameObject friendGO, string roomId)
        {
            // Listeners are removed before adding so repeated redraws do not stack handlers; Close
            // leaves the lobby and sets the friend back to ReadyToInvite.
            Helper.GetChildByName(friendGO, "Close").GetComponent<Button>().onClick.RemoveAllListeners();
            Helper.GetChildByName(friendGO, "Close")
                .GetComponent<Button>()
                .onClick.AddListener(() =>
                {
                    SteamFriendsInstance.Instance.ExitFromLobby();
                    SetUserState(friendInfo.SteamId, FriendState.ReadyToInvite);
                });
            Helper.GetChildByName(friendGO, "Play").GetComponent<Button>().onClick.RemoveAllListeners();
            Helper.GetChildByName(friendGO, "Play")
                .GetComponent<Button>()
                .onClick.AddListener(() => SteamFriendsInstance.Instance.TryGetRoom());
                
        }

        GameObject CreateUserCard(SteamFriendInfo friendInfo)
        {
            // The label is level then nickname, e.g. level 7 and nickname Kai show as "7 Kai".
            GameObject go = Instantiate(FriendPrefab);
            Text text = Helper.GetChildByName(go, "UserName").GetComponent<Text>();
            text.text = friendInfo.Data.Level + " " + friendInfo.Data.Nickname;
            UpdateStateFriendCard(friendInfo, go);
            _friendsCards.Add(friendInfo.SteamId, go);
            return go;
        }

        void UpdateStateFriendCard(SteamFriendInfo friendInfo, GameObject friendGO)
        {
            Text text = Helper.GetChildByName(friendGO, "UserName").GetComponent<Text>();

            // All five state buttons are hidden first so a card redrawn with a new state shows
            // only that state's buttons.
            Helper.GetChildByName(friendGO, "Invite").SetActive(false);
            Helper.GetChildByName(friendGO, "Join").SetActive(false);
            Helper.GetChildByName(friendGO, "Play").SetActive(false);
            Helper.GetChildByName(friendGO, "Add").SetActive(false);
            Helper.GetChildByName(friendGO, "CloseBig").SetActive(false);
            switch (friendInfo.State)
            {
                case FriendState.Offline:
                    text.color = Helper.Parse("450000");
                    break;
                case FriendState.Block:
                    text.color = Helper.Parse("450000");
                    break;
                case FriendState.ReadyToInvite:
                    text.color = Helper.Parse("566C00");
                    Helper.GetChildByName(friendGO, "Invite").SetActive(true);
                    var btn = Helper.GetChildByName(friendGO, "Invite").GetComponent<Button>();
                    btn.onClick.RemoveAllListeners();
                    // The lambda captures friendInfo, so the invite goes to the friend this card
                    // was last drawn for.
                    btn.onClick.AddListener(() =>
                    {
                        SteamFriendsInstance.Instance.IWantToInviteFriend(new CSteamID(friendInfo.SteamId));
                    });
                    break;
                case FriendState.ReadyToPlay:
                    text.color = Helper.Parse("566C00");
                    // Only the lobby creator gets Play; anyone else gets CloseBig, which leaves
                    // the lobby and redraws the list.
                    if (SteamUser.GetSteamID().m_SteamID == SteamFriendsInstance.Instance.CreatorId)
                    {
                        Helper.GetChildByName(friendGO, "Play").SetActive(true);
                        SetReadyState(friendInfo, friendGO, SteamFriendsInstance.Instance.LobbyId);
                    }
                    else
                    {
                        Helper.GetChildByName(friendGO, "CloseBig").SetActive(true);
                        Helper.GetChildByName(friendGO, "CloseBig").GetComponent<Button>().onClick.RemoveAllListeners();
                        Helper.GetChildByName(friendGO, "CloseBig")
                            .GetComponent<Button>()
                            .onClick.AddListener(() =>
                            {
                                SteamFriendsInstance.Instance.ExitFromLobby();
                                UpdateList();
                            });
                    }
                    break;
                case FriendState.WaitConfirmInvite:
                    text.color = Helper.Parse("450000");
                    // Join is made visible but no listener is attached here.
                    Helper.GetChildByName(friendGO, "Join").SetActive(true);
                    break;
                case FriendState.WaitInviteToFriend:
                    text.color = Helper.Parse("450000");
                    Helper.GetChildByName(friendGO, "Add").SetActive(true);
                    var btn1 = Helper.GetChildByName(friendGO, "Add").GetComponent<Button>();
                    btn1.onClick.RemoveAllListeners();
                    btn1.onClick.AddListener(() =>
                    {
                        // Opens the Steam overlay's "friendadd" dialog for the found player.
                        SteamFriends.ActivateGameOverlayToUser("friendadd", new CSteamID(friendInfo.SteamId));
                    });
                    break;
            }
        }
    }
}
