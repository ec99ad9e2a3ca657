/*
 * Turns socket messages from the game server into changes to the client's shared state and
 * screens. Subscribe binds each server event name to a static handler. Most handlers decode the
 * payload with Helper.GetData, return early when it is null, and write the result into the
 * singletons Game.I (player, config, quests), GameState.Instance and SavedData. They then refresh
 * only those UI controllers whose static instance is currently non-null. Battle and campaign
 * outcomes are not shown directly: they are queued as animations on
 * GameState.Instance.ViewUpdater, so the order of the AddAnimation calls sets the order of the
 * results. The login sequence is ConnectionOpen requesting static data, then a token or account
 * message triggering a login, then PlayerData filling Game.I.Me. Most other handlers read
 * Game.I.Me and so depend on that data being present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Apple;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Data;
using Assets.Scripts.DevToDevAnalitics;
using Assets.Scripts.Steam;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Holds no fields of its own: every handler is static and all state it reads or writes lives
    /// in the external singletons.
    /// </summary>
    public class EventHandler
    {
        /// <summary>
        /// Registers every handler on the single socket held by ServiceState.Instance, so it needs
        /// that socket to exist first. "NewDailyQuests" and "OnReplaceQuest" share
        /// OnUpdateDailyQuests because both deliver the full quest list.
        /// </summary>
        public static void Subscribe()
        {
            // Both "StaticData" and "ActualStaticData" end in ParseStaticData: the first with a
            // fresh payload, the second with the copy cached in SavedData.
            ServiceState.Instance.Socket.On("StaticData", GetStaticData);
            ServiceState.Instance.Socket.On("PlayerData", getPlayerData);

            ServiceState.Instance.Socket.On("JoinToRoom", JoinToRoom);
            ServiceState.Instance.Socket.On("CreateRoom", CreateRoom);

            ServiceState.Instance.Socket.On("ActualStaticData", OnActualStaticData);
            ServiceState.Instance.Socket.On("ReconnectToRoom", ReconnectToRoom);

            ServiceState.Instance.Socket.On("BattleFinished", BattleFinished);
            ServiceState.Instance.Socket.On("NeedValidate", NeedValidate);
            ServiceState.Instance.Socket.On("ConnectionOpen", ConnectionOpen);
            ServiceState.Instance.Socket.On("GameVersion", GameVersion);
            ServiceState.Instance.Socket.On("CampaignProgressSaved", CampaignProgressSaved);
            ServiceState.Instance.Socket.On("UpgradedData", UpgradedDataReceive);

            ServiceState.Instance.Socket.On("PlayerBuyBooster", PlayerBuyBooster);
            ServiceState.Instance.Socket.On("PlayerActivatedBooster", PlayerActivatedBooster);

            ServiceState.Instance.Socket.On("GameItemSold", GameItemSold);
            ServiceState.Instance.Socket.On("GameItemBroke", GameItemBroke);
            ServiceState.Instance.Socket.On("PlayerCraftUnit", PlayerCraftUnit);
            ServiceState.Instance.Socket.On("PlayerCraftCard", PlayerCraftCard);
            ServiceState.Instance.Socket.On("CollectionSold", CollectionSold);
            // A token received here is stored and used at once to log in.
            ServiceState.Instance.Socket.On("SendToken", OnGetToken);

            ServiceState.Instance.Socket.On("OnStopSearchGame", OnStopSearchGame);

            ServiceState.Instance.Socket.On("OnIncorrectLogin", OnIncorrectLogin);
            ServiceState.Instance.Socket.On("AccountNotExist", OnAccountNotExist);

            ServiceState.Instance.Socket.On("OnSwitchWarband", OnSwitchWarband);
            ServiceState.Instance.Socket.On("OnSaveWarbandUnits", OnSaveWarbandUnits);
            ServiceState.Instance.Socket.On("OnSaveWarbandCards", OnSaveWarbandCards);
            ServiceState.Instance.Socket.On("OnSaveWarbandPaint", OnSaveWarbandPaint);

            ServiceState.Instance.Socket.On("AlreadyLogin", OnAlreadyLogin);

            ServiceState.Instance.Socket.On("NewDailyQuests", OnUpdateDailyQuests);
            ServiceState.Instance.Socket.On("QuestData", QuestComplete);
            ServiceState.Instance.Socket.On("OnReplaceQuest", OnUpdateDailyQuests);

            ServiceState.Instance.Socket.On("OnSetName", OnSetName);

            ServiceState.Instance.Socket.On("OnActionDo", OnActionDo);

            ServiceState.Instance.Socket.On("GiveCampaignRewards", OnGiveCampaignReward);

            ServiceState.Instance.Socket.On("StopServerNotification", OnStopServerNotification);

            ServiceState.Instance.Socket.On("ChestOpened", OnChestOpened);

            ServiceState.Instance.Socket.On("RoomForSteamFriendPlayCreated", OnRoomForSteamFriendPlayCreated);
            ServiceState.Instance.Socket.On("FoundPlayerList", OnFoundPlayerList);

            ServiceState.Instance.Socket.On("SteamFriendListInfo", OnSteamFriendListInfo);
            ServiceState.Instance.Socket.On("SellExtraCards", OnSellExtraCards);
            ServiceState.Instance.Socket.On("AchievementReward", OnAchievementReward);

            ServiceState.Instance.Socket.On("EnterOnArena", OnEnterOnArena);

            ServiceState.Instance.Socket.On("GetReplays", OnGetReplays);
            ServiceState.Instance.Socket.On("GetReplay", OnGetReplay);
            ServiceState.Instance.Socket.On("ReplayCount", OnGetReplayCount);

            // The reply to a ping only raises a flag that SocketConnection reads to tell whether
            // the connection is alive.
            ServiceState.Instance.Socket.On("pong", OnPong);

            ServiceState.Instance.Socket.On("GCVerificationSuccessfully", OnGCVerificationSuccessfully);

            ServiceState.Instance.Socket.On("GCVerificationFailed", OnGCVerificationFailed);
            ServiceState.Instance.Socket.On("CreatedAccountByGC", OnCreatedAccountByGC);
            ServiceState.Instance.Socket.On("CreatedAccountByUniqId", OnCreatedAccountByUniqId);

            ServiceState.Instance.Socket.On("AchievementProgressSaved", OnAchievementProgressSaved);
            ServiceState.Instance.Socket.On("InvalidLogInByUniqueId", OnInvalidLogInByUniqueId);
            ServiceState.Instance.Socket.On("WarningBindGameCenter", OnWarningBindGameCenter);
            ServiceState.Instance.Socket.On("TransactionComplete", OnTransactionComplete);
        }

        /// <summary>
        /// The payload is only the transaction id, which is passed to the purchaser to complete the
        /// matching pending purchase.
        /// </summary>
        private static void OnTransactionComplete(SocketIOEvent obj)
        {
            string transactionId = Helper.GetData<string>(obj.data);
            GameLoader.I.Purchaser.PurchaseComplete(transactionId);
        }

        /// <summary>
        /// Credits the coins of all rewards in one step and then shows each reward in turn. A null
        /// payload changes nothing.
        /// </summary>
        private static void OnAchievementReward(SocketIOEvent e)
        {
            List<AchievementReward> achievementRewards = Helper.GetData<List<AchievementReward>>(e.data);
            if (achievementRewards == null)
            {
                return;
            }
            // The coins are summed first, so two rewards of 50 and 25 coins raise the balance by
            // 75 in a single SetCoins call.
            Game.I.Me.SetCoins(Game.I.Me.Coins + achievementRewards.Sum(x => x.Coins));

            // The reward window is loaded once before the loop, and each Show call in the loop
            // then presents one reward.
            WindowManager.Instance.Load(WindowManager.WindowName.AchievementReward);
            foreach (AchievementReward achievementReward in achievementRewards)
            {
                AchievementRewardWindowController.Instance.Show(achievementReward);
            }
        }

        /// <summary>
        /// Adds the newly crafted card under its id and takes the dust balance the server sends.
        /// </summary>
        private static void PlayerCraftCard(SocketIOEvent e)
        {
            CraftCardData craftData = Helper.GetData<CraftCardData>(e.data);
            if (craftData == null)
            {
                return;
            }
            Game.I.Me.Army.PlayerCards.Add(craftData.cardId, craftData.cardCode);
            // Dust here is the server's new total, not the crafting cost, so it replaces the local
            // value instead of being subtracted.
            Game.I.Me.SetDust(craftData.Dust);

            // The card list is rebuilt only when a lobby card controller currently exists, so the
            // player sees the new card.
            if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
            {
                PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();
            }
        }

        /// <summary>
        /// Adds the crafted unit, keyed by its own UniqId, and takes the server's dust total.
        /// </summary>
        private static void PlayerCraftUnit(SocketIOEvent e)
        {
            CraftUnitData craftData = Helper.GetData<CraftUnitData>(e.data);
            if (craftData == null)
            {
                return;
            }
            Game.I.Me.Army.PlayerUnits.Add(craftData.NewUnit.UniqId, craftData.NewUnit);
            Game.I.Me.SetDust(craftData.Dust);

            if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
            {
                // ReInitUnits rebuilds the open unit list so that the new unit appears in it.
                PlatformSelector.Instance.GetCurrentUnitListController().ReInitUnits();
            }
        }

        /// <summary>
        /// Breaking an item turns it into dust. The item is removed from the army and from every
        /// warband that refers to it, so that no deck keeps an id that is no longer owned.
        /// </summary>
        private static void GameItemBroke(SocketIOEvent e)
        {
            GetterItemBrokeData itemSoldData = Helper.GetData<GetterItemBrokeData>(e.data);
            if (itemSoldData == null)
            {
                return;
            }

            // As with crafting, Dust is the absolute balance after the item is broken.
            Game.I.Me.SetDust(itemSoldData.Dust);
            Debug.Log("Broke item ID #" + itemSoldData.ItemId + " type #" + itemSoldData.Type + "by " + itemSoldData.Dust);
            switch (itemSoldData.Type)
            {
                case GameItem.Type.UNIT:
                    Game.I.Me.Army.PlayerUnits.Remove(itemSoldData.ItemId);
                    // Only skirmish warbands that contain the unit are touched, and in each of
                    // them every entry with that id is removed.
                    Game.I.Me.Warbands.Items.FindAll(x => x.UniqId.Any(k => k.UniqId == itemSoldData.ItemId)).ForEach(x => x.UniqId.RemoveAll(u => u.UniqId == itemSoldData.ItemId));
                    // The arena and campaign warbands are kept outside Warbands.Items, so they are
                    // cleaned up on their own.
                    Game.I.Me.ArenaWarband.UniqId.RemoveAll(x => x.UniqId.Equals(itemSoldData.ItemId));
                    Game.I.Me.PVEWarband.UniqId.RemoveAll(x => x.UniqId.Equals(itemSoldData.ItemId));
                    if (LobbyController.I != null)
                    {
                        LobbyController.I.CheckUnitDeck();
                    }

                    if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                    {
                        PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnits();
                        PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();
                    }
                    // The unit list page is refreshed only while its game object is active.
                    if (UnitListPageController.I != null && UnitListPageController.I.gameObject.activeSelf)
                    {
                        UnitListPageController.I.UpdateUnits();
                    }

                    break;
                // Warbands store cards as plain ids, so the sold id is compared directly with each
                // entry.
                case GameItem.Type.CARD:
                    Game.I.Me.Army.PlayerCards.Remove(itemSoldData.ItemId);
                    Game.I.Me.ArenaWarband.Cards.RemoveAll(x => x.Equals(itemSoldData.ItemId));
                    Game.I.Me.PVEWarband.Cards.RemoveAll(x => x.Equals(itemSoldData.ItemId));
                    LobbyController.I.DeleteCardFromWarband(itemSoldData.ItemId);
                    Game.I.Me.Warbands.Items.FindAll(x => x.Cards.Contains(itemSoldData.ItemId)).ForEach(x => x.Cards.RemoveAll(c => c.Equals(itemSoldData.ItemId)));

                    if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                    {
                        PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();
                    }
                    break;
            }
        }

        /// <summary>
        /// The server confirms that the cached static data is current. The cached copy is parsed
        /// again instead of being resent; if nothing was cached, ParseStaticData returns on null.
        /// </summary>
        private static void OnActualStaticData(SocketIOEvent obj)
        {
            ParseStaticData(SavedData.Instance.StaticData);
        }

        /// <summary>
        /// Forces an update only when the server version is strictly higher. For example, server 12
        /// against client 11 shows the message and quits on confirm, while an equal or lower
        /// version does nothing.
        /// </summary>
        private static void GameVersion(SocketIOEvent obj)
        {
            int version = Helper.GetData<int>(obj.data);
            if (version > GameState.GAME_VERSION)
            {
                WindowController.I.Show(
                    Helper.GetLocalizationString("window_sytem_msg_title"),
                    Helper.GetLocalizationString("version_update_msg"),
                    () => { Application.Quit(); }
                    );
            }
        }

        /// <summary>
        /// Replaces the stored unit with the upgraded copy through the indexer, then refreshes the
        /// unit's card and the upgrade window for the same id.
        /// </summary>
        private static void UpgradedDataReceive(SocketIOEvent obj)
        {
            GetterUpgradeUnitData upgradedData = Helper.GetData<GetterUpgradeUnitData>(obj.data);
            if (upgradedData == null)
            {
                return;
            }
            if (upgradedData.UpgradedUnit != null)
            {
                string upranoedUnitUniqId = upgradedData.UpgradedUnit.UniqId;
                // The unit is overwritten before the UI calls below, so they read the upgraded
                // values.
                Game.I.Me.Army.PlayerUnits[upranoedUnitUniqId] = upgradedData.UpgradedUnit;

                if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                {
                    PlatformSelector.Instance.GetCurrentUnitListController().UpgradeCard(upranoedUnitUniqId);
                }
                WindowController.I.UpgradeWindow.GetComponent<UpgradeController>().Fill(upranoedUnitUniqId);
            }
        }

        /// <summary>
        /// Marks the meta socket and the Socket.IO connection as open, then starts the login chain
        /// by requesting static data.
        /// </summary>
        private static void ConnectionOpen(SocketIOEvent obj)
        {
            SocketConnection.Instance.MetaSocketConnected = true;
            ServiceState.Instance.SocketIoConnectionOpen = true;
            GameState.Instance.Emiter.GetStaticData();
        }

        /// <summary>
        /// Reads the local action log for the room named in the payload and packs it with the room
        /// and user ids into a GameLogHolder serialized as JSON. A payload without RoomId does
        /// nothing.
        /// </summary>
        private static void NeedValidate(SocketIOEvent e)
        {
            Debug.LogError("NeedValidateCall");
            if (e.data.HasField("RoomId"))
            {
                string roomId = e.data.GetField("RoomId").str;
                // The log lives in a GameLogs folder under the application data path, and is named
                // after the room id followed by "V.txt".
                string gameLogDirectory = Path.GetFullPath(Application.dataPath + "/GameLogs/");
                string gameLogPath = Path.GetFullPath(Path.Combine(gameLogDirectory, roomId + "V.txt"));
                // GetFullPath resolves ".." segments, so a room id that climbs out of the log
                // folder resolves to a path outside it. This check then returns before any file is
                // read.
                if (!gameLogPath.StartsWith(gameLogDirectory, StringComparison.Ordinal))
                {
                    return;
                }

                string line;
                List<ActionSaveStruct> actionList = new List<ActionSaveStruct>();
                // The true argument makes StreamReader detect the encoding from a byte order mark.
                // A missing file makes the constructor throw FileNotFoundException out of this
                // handler.
                using (StreamReader file = new StreamReader(gameLogPath, true))
                {
                    // Each line holds one JSON action, so the loop runs until ReadLine returns
                    // null at the end of the stream.
                    while ((line = file.ReadLine()) != null)
                    {
                        ActionSaveStruct action = Utils.FromJson<ActionSaveStruct>(line);
                        actionList.Add(action);
                    }
                    file.Close();
                }

                // The holder ties the action list to the room and to the current user's id.
                GameLogHolder holder = new GameLogHolder();
                holder.ActionList = actionList;
                holder.RoomId = roomId;
                holder.UserId = GameState.Instance.MyId;
                string str = Utils.ToJson(holder);

                JSONObject data = new JSONObject(str);
            }
        }

        /// <summary>
        /// Applies the static data, logs an MD5 hash of its re-serialized JSON, and caches it in
        /// SavedData so that a later "ActualStaticData" can reuse it.
        /// </summary>
        public static void GetStaticData(SocketIOEvent e)
        {
            Debug.Log("Getting static data!");
            GetterStaticData staticData = Helper.GetData<GetterStaticData>(e.data);
            ParseStaticData(staticData);
            Debug.Log(Helper.GetMD5Hash(Utils.ToJson(staticData)));
            SavedData.Instance.StaticData = staticData;
        }

        /// <summary>
        /// Each section replaces the matching Game.I value only when it is present. A partial
        /// payload therefore leaves the other sections as they were, and null does nothing.
        /// </summary>
        private static void ParseStaticData(GetterStaticData staticData)
        {
            if (staticData == null)
            {
                return;
            }

            if (staticData.ConfigData != null)
            {
                Game.I.Config = staticData.ConfigData;
            }
            if (staticData.MapsData != null)
            {
                Game.I.Maps = staticData.MapsData;
            }
            if (staticData.RatingData != null)
            {
                Game.I.RatingConfig = staticData.RatingData;
            }
            if (staticData.Campaigns != null)
            {
                Game.I.Campaigns = staticData.Campaigns;
            }
            if (staticData.ChestsImages != null)
            {
                Game.I.ChestsImages = staticData.ChestsImages;
            }
            if (staticData.Arena != null)
            {
                Game.I.Arena = staticData.Arena;
            }
            if (staticData.QuestData != null)
            {
                Game.I.QuestData = staticData.QuestData;
            }
        }

        /// <summary>
        /// Completes a login. It stores the player, token and rating, hides the authorization
        /// screen, notifies the loader and the login flow, and starts the Steam, logging and
        /// statistics services. Later handlers, such as BattleFinished calling
        /// CrossStatistics.LevelUp, rely on what is set here.
        /// </summary>
        public static void getPlayerData(SocketIOEvent e)
        {
            Debug.Log("Getting player data!");
            GetterPlayerData data = Helper.GetData<GetterPlayerData>(e.data);
            if (data == null)
            {
                return;
            }

            if (data.Data != null)
            {
                Game.I.Me = data.Data;
                // The user id comes from the envelope's Id, not from the player data object.
                Game.I.Me.UserId = data.Id;
                // Settings is taken from the player data before SetLocalization runs, because
                // SetLocalization writes into Game.I.Settings.
                Game.I.Settings = Game.I.Me.GameSettings;
                SetLocalization();
            }
            if (data.Token != null)
            {
                GameState.Instance.Token = data.Token;
            }
            if (data.ArenaRating != null)
            {
                Game.I.ArenaRating = data.ArenaRating;
            }

            // The offset is local time minus server time. For example, local 12:00:05 against
            // server 12:00:00 gives +5 seconds.
            Game.I.DeltaTimeWithServer = (DateTime.Now - data.ServerTime);

            if (AuthorizationController.I != null)
            {
                AuthorizationController.I.Hide();
            }
            Game.I.Me.Friends = new List<FriendPlayerDataGetter>();

            // DataLoaded runs after Me, Settings, Token and ArenaRating are set, so the loader
            // sees the new account.
            GameLoader.I.DataLoaded();


            GameState.Instance.Logginer.JoinToLobby();

            // Clearing the list again after JoinToLobby leaves it empty for the Steam friend check
            // below; OnSteamFriendListInfo later replaces it.
            Game.I.Me.Friends = new List<FriendPlayerDataGetter>();

            GameState.Instance.Logger = new ClientLogger();
            // Friend polling and the achievement check run only when the Steam friends instance
            // exists.
            if (SteamFriendsInstance.Instance != null)
            {
                SteamFriendsInstance.Instance.StartCheckNewFriends();
                GameState.Instance.Achievement.CheckUserAchievements();
            }
            // If a saved login record belongs to a different user id, it is rewritten with the
            // same uuid and the id just loaded. The next login by unique id then maps to this
            // account. With no saved record, nothing is written.
            LogInSavedData loginSavedData = Service.Instance.DataBase.GetField<LogInSavedData>("LogInSavedData", false);
            if (loginSavedData != null && loginSavedData.userId != Game.I.Me.UserId)
            {
                Service.Instance.DataBase.SaveField<LogInSavedData>("LogInSavedData", new LogInSavedData { uuid = loginSavedData.uuid, userId = Game.I.Me.UserId }, false);
            }
            GameState.Instance.Logginer.OnSuccessAuth();

            // A new statistics object is created on every player data message.
            Service.Instance.CrossStatistics = new DevToDevStatistics();
        }


        /// <summary>
        /// Picks a language only when the FirstLaunch preference is 0, which PlayerPrefs also
        /// returns when the key is missing. The flag is set first, so later launches keep the
        /// setting stored on the server.
        /// </summary>
        private static void SetLocalization()
        {
            if (PlayerPrefs.GetInt("FirstLaunch") == 0)
            {
                PlayerPrefs.SetInt("FirstLaunch", 1);
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Ukrainian:
                    // Ukrainian, Russian and Belarusian system languages fall through to the same
                    // "ru" setting; any other language gets "en".
                    case SystemLanguage.Russian:
                    case SystemLanguage.Belarusian:

                        Game.I.Settings.Localization = "ru";
                        break;

                    default:
                        Game.I.Settings.Localization = "en";
                        break;
                }
                // The chosen language is sent to the server so that it arrives with the player's
                // settings on later logins.
                GameState.Instance.Emiter.SaveGameSettings(Game.I.Settings);
            }
        }

        /// <summary>
        /// An empty room id is ignored. Otherwise the client joins through SocketCloud as a normal
        /// join and notifies GameEventHolder.
        /// </summary>
        public static void JoinToRoom(SocketIOEvent e)
        {
            string roomId = Helper.GetData<string>(e.data);
            if (!Helper.EmptyString(roomId))
            {
                Debug.Log("Join to room #" + roomId);
                SocketCloud.JoinToRoom(roomId, SocketCloud.JoinType.JOIN);
                GameEventHolder.Instance.JoinToRoom(roomId);
            }
        }

        /// <summary>
        /// Shows a campaign reward along one of three paths. While the loader is visible, it is
        /// deferred until the loader hides. Inside a room, it is injected as an animation after the
        /// campaign ends. Otherwise, the reward window opens at once.
        /// </summary>
        public static void OnGiveCampaignReward(SocketIOEvent e)
        {
            GetterCampaignRewardData campaignReward = Helper.GetData<GetterCampaignRewardData>(e.data);
            if (campaignReward != null)
            {
                if (LoaderController.I.IsShow)
                {
                    LoaderController.I.SetActionAfterHide(() =>
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.CampaignReward);
                        CampaignRewardWindowController.Instance.Show(campaignReward);
                    });
                }
                else
                {
                    if (GameState.Instance.CurrentRoom != null)
                    {
                        AnimationViewController.I.InjectAnimationAfterEndCampaign(new AnimationFactory().GetAnimation(AnimationType.GiveCampaignReward, campaignReward));
                    }
                    else
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.CampaignReward);
                        CampaignRewardWindowController.Instance.Show(campaignReward);
                    }
                }
            }
        }

        /// <summary>
        /// The payload is turned back into a string and parsed with Utils.FromJson. It is stored in
        /// GameState.RoomData before the CreateRoom action runs, so the action can find it there.
        /// </summary>
        public static void CreateRoom(SocketIOEvent e)
        {
            Debug.Log("Create room event!");
            if (!e.data.IsNull)
            {
                CreateRoomData dataObj = Utils.FromJson<CreateRoomData>(e.data.ToString());
                GameState.Instance.RoomData = dataObj;
                GameController.ExecuteAction(ActionType.CreateRoom, dataObj);
            }
        }

        /// <summary>
        /// Like JoinToRoom, but uses the RECONNECT join type and does not notify GameEventHolder.
        /// </summary>
        public static void ReconnectToRoom(SocketIOEvent e)
        {
            Debug.Log("reconnect");
            string roomId = Helper.GetData<string>(e.data);
            if (!Helper.EmptyString(roomId))
            {
                SocketCloud.JoinToRoom(roomId, SocketCloud.JoinType.RECONNECT);
            }
        }

        //Broadcast. Бой окончен
        public static void BattleFinished(SocketIOEvent e)
        {
            // Ignored when no room is active. Otherwise it applies the battle results to the
            // player, then queues the result screens on ViewUpdater in this order: finish window,
            // unit level-ups, level change, league, rank, quests, win coins, arena chest, rate
            // prompt, end battle.
            Debug.Log("Battle finished!");
            if (GameState.Instance.CurrentRoom == null)
            {
                return;
            }
            // The room is marked as answered before the payload is decoded, so even a null payload
            // counts as a finish response.
            GameState.Instance.CurrentRoom.ResponseFinishBattle = true;
            if (LoaderController.I.IsShow)
            {
                LoaderController.I.SuperHide();
            }

            EndBattleData endBattleData = Helper.GetData<EndBattleData>(e.data);
            if (endBattleData == null)
            {
                return;
            }
            // The old level is captured before LevelUpInfo overwrites it, because the league
            // comparison further down needs it.
            int prevLevel = Game.I.Me.Level;
            // Last battle time and win streak are updated only when the local player is the
            // winner.
            if (endBattleData.WinnerId == Game.I.Me.UserId)
            {
                Game.I.Me.LastBattleTime = endBattleData.LastBattleTime;
                Game.I.Me.WinCountStreak = endBattleData.WinCountStrike;
            }
            List<string> unitWhoUpHisLvl = new List<string>();
            bool questOnConditionUpdate = false;
            // -1 means no unit gained experience. The first owned unit's gain becomes the single
            // amount shown in the level-up window; for example, Exp {a: 30, b: 30} gives exp = 30.
            int exp = -1;

            List<KeyValuePair<string, bool>> unitLevelUpInfo = new List<KeyValuePair<string, bool>>();

            if (endBattleData.Exp != null)
            {
                foreach (KeyValuePair<string, int> e1 in endBattleData.Exp)
                {
                    // Units that are no longer in the army are skipped.
                    if (!Game.I.Me.Army.PlayerUnits.ContainsKey(e1.Key))
                    {
                        continue;
                    }

                    UnitDynamicData unitData = Game.I.Me.Army.PlayerUnits[e1.Key];
                    int prevUnitLevel = unitData.Level;
                    // Level is read again after experience is added, so a higher value than before
                    // marks a level-up for this unit.
                    unitData.Experience += e1.Value;
                    if (exp == -1)
                    {
                        exp = e1.Value;
                    }

                    unitLevelUpInfo.Add(new KeyValuePair<string, bool>(e1.Key, unitData.Level > prevUnitLevel));
                    if (unitData.Level > prevUnitLevel)
                    {
                        unitWhoUpHisLvl.Add(e1.Key);
                    }

                    // Once a level-up has found a matching quest, later units skip the scan.
                    // Within that one scan, every quest whose condition is UpdateUnitLvl sends its
                    // own check.
                    if (!questOnConditionUpdate && unitData.Level > prevUnitLevel)
                    {
                        foreach (PlayerQuests quest in Game.I.Me.Quests)
                        {
                            if (quest.Current == null)
                            {
                                continue;
                            }

                            DailyQuestStatic questData = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.Current.QuestId);
                            if (questData == null)
                            {
                                continue;
                            }

                            if (questData.ConditionType == QuestConditionType.UpdateUnitLvl)
                            {
                                Debug.LogError("UnitUpgrade");
                                GameState.Instance.Emiter.UserCheckQuestConditions(QuestConditionType.UpdateUnitLvl, 1);
                                questOnConditionUpdate = true;
                            }
                        }
                    }
                }
            }

            // levelUp and isLose come from comparing the server's level with the local one; both
            // stay false when LevelUpInfo is absent.
            bool levelUp = false;
            bool isLose = false;
            if (endBattleData.LevelUpInfo != null)
            {
                Game.I.Me.Experience = endBattleData.LevelUpInfo.Experience;
                // Chests are added only under ids that are not yet in the inventory; existing
                // entries keep their value.
                foreach (string key in endBattleData.LevelUpInfo.Chests.Keys)
                {
                    if (!Game.I.Me.Inventory.Chests.ContainsKey(key))
                    {
                        Game.I.Me.Inventory.Chests.Add(key, endBattleData.LevelUpInfo.Chests[key]);
                    }
                }
                // A level of -1 leaves the local level untouched.
                if (endBattleData.LevelUpInfo.Level != -1)
                {
                    if (Game.I.Me.Level < endBattleData.LevelUpInfo.Level)
                    {
                        // Reaching level 20 queues the new-mode animation before the finish window
                        // is queued.
                        if (endBattleData.LevelUpInfo.Level == 20)
                        {
                            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.NewModeAvailable);
                        }
                        levelUp = true;
                    }
                    if (Game.I.Me.Level > endBattleData.LevelUpInfo.Level)
                    {
                        isLose = true;
                    }

                    Game.I.Me.Level = endBattleData.LevelUpInfo.Level;
                }
                // LevelUpInfo.Coins is a gain, added to the current balance.
                Game.I.Me.SetCoins(Game.I.Me.Coins + endBattleData.LevelUpInfo.Coins);
            }

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShowFinishBattleWindow, endBattleData, unitWhoUpHisLvl);
            if (exp != -1)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UnitsLevelUpWindow, unitLevelUpInfo, exp);
            }
            // The LevelUp animation receives the levelUp flag, so the same animation covers both a
            // rise and a drop; only a rise is reported to statistics.
            if (levelUp || isLose)
            {
                if (levelUp)
                {
                    Service.Instance.CrossStatistics.LevelUp(endBattleData.LevelUpInfo.Level);
                }
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.LevelUp, endBattleData, levelUp);
            }

            // The league is compared using the level captured before the update. If GetLevelInfo
            // gives league 1 for the old level and league 2 for the new one, LegueUp is queued,
            // followed by one map window for each map of league 2.
            if (levelUp)
            {
                LevelInfo oldLevelInfo = Game.I.Config.Account.GetLevelInfo(prevLevel);
                if (oldLevelInfo.LeagueType != Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).LeagueType)
                {
                    int newLeagueType = Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).LeagueType;
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.LegueUp);
                    // Any guards First, so a league missing from the config skips the map windows
                    // instead of throwing.
                    if (Game.I.Config.Leagues.Any(x => x.Type == newLeagueType))
                    {
                        foreach (int map in Game.I.Config.Leagues.First(x => x.Type == newLeagueType).AvailableMaps)
                        {
                            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AvailableMapWindow, map);
                        }
                    }
                }
            }

            // Rating changes only when the server sends a positive value that differs from the
            // current one. The old points are wrapped in Rating so that the animation can show the
            // step between them.
            if (endBattleData.RatingPoints > 0 && Game.I.Me.RatingPoints != endBattleData.RatingPoints)
            {
                Rating previousRating = new Rating(Game.I.Me.RatingPoints);
                Game.I.Me.RatingPoints = endBattleData.RatingPoints;
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RankUp, previousRating);
            }

            if (endBattleData.QuestData != null)
            {
                foreach (string completeQuest in endBattleData.QuestData.CompletedQuests)
                {
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.CompleteQuestWindow, completeQuest);
                }
                if (endBattleData.QuestData.CurrentQuests != null)
                {
                    // A quest is flagged for update when a quest with the same id exists locally
                    // with a different counter. The whole local list is then replaced by the
                    // server's list.
                    foreach (PlayerQuests quest in endBattleData.QuestData.CurrentQuests.Quests)
                    {
                        if (quest.Current == null)
                        {
                            continue;
                        }

                        if (Game.I.Me.Quests.Any(x => x.Current != null && x.Current.QuestId == quest.Current.QuestId) &&
                            Game.I.Me.Quests.First(x => x.Current != null && x.Current.QuestId == quest.Current.QuestId).Current.ConditionCounter != quest.Current.ConditionCounter)
                        {
                            quest.Current.Update = true;
                        }
                    }
                    Game.I.Me.Quests = endBattleData.QuestData.CurrentQuests.Quests;
                }

                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.QuestWindow);
                // Quest coins are added even when no current quest list came with the payload.
                Game.I.Me.SetCoins(endBattleData.QuestData.Coins + Game.I.Me.Coins);

            }

            // Any non-zero win bonus is added, and its animation is queued with the same amount.
            if (endBattleData.CoinsForWin != 0)
            {
                Game.I.Me.SetCoins(Game.I.Me.Coins + endBattleData.CoinsForWin);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.CoinsForWinFinishBattle, endBattleData.CoinsForWin);
            }

            if (endBattleData.ArenaData != null)
            {
                Game.I.Me.Arena = endBattleData.ArenaData.Data;
                // An arena run ends at 3 losses or 15 wins, and the local arena state is then
                // cleared. For example, WinCount 15 sets Arena to null.
                if (Game.I.Me.Arena.LoseCount == 3 || Game.I.Me.Arena.WinCount == 15)
                {
                    Game.I.Me.Arena = null;
                }
                if (endBattleData.ArenaData.ChestIds != null)
                {
                    // Only the first chest id is taken. The animation reads WinCount from the
                    // payload, which is still available after Me.Arena has been cleared.
                    string chestId = endBattleData.ArenaData.ChestIds.First().Key;
                    Game.I.Me.Inventory.Chests.Add(chestId, endBattleData.ArenaData.ChestIds[chestId]);
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ArenaChestReward, endBattleData.ArenaData.Data.WinCount);
                }
            }

            if (endBattleData.WinnerId == Game.I.Me.UserId)
            {
                Game.I.Me.WinCount++;
                // The rate prompt appears on every tenth win. For example, WinCount 20 gives 20 %
                // 10 == 0 and rate 2, so it is queued. The rate > 0 check excludes a count of 0.
                int rate = Game.I.Me.WinCount / 10;
                if (Game.I.Me.WinCount % 10 == 0 && rate > 0)
                {
                    Debug.Log("rate app windows");
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RateApp);
                }
            }
            // EndBattle is always queued last, after every other result animation.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndBattle);
        }

        public static void QuestComplete(SocketIOEvent e)
        {
            QuestUpdateInfo QuestData = Helper.GetData<QuestUpdateInfo>(e.data);
            UpdateQuest(QuestData);
        }

        /// <summary>
        /// Shows each completed quest. If the loader is visible, only the current quest's window is
        /// deferred until the loader hides, and the loop stops there. In the "Game" scene the
        /// window is queued as a secondary animation; elsewhere it opens at once.
        /// </summary>
        public static void UpdateQuest(QuestUpdateInfo QuestData)
        {
            foreach (string completeQuest in QuestData.CompletedQuests)
            {
                if (LoaderController.I.IsShow)
                {
                    LoaderController.I.SetActionAfterHide(() =>
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.DailyQuestComplete);
                        DailyQuestCompleteWindowController.Instance.Show(completeQuest);
                    });
                    break;
                }
                Scene scene = SceneManager.GetActiveScene();
                if (scene.name == "Game")
                {
                    GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.CompleteQuestWindow, completeQuest);
                }
                else
                {
                    WindowManager.Instance.Load(WindowManager.WindowName.DailyQuestComplete);
                    DailyQuestCompleteWindowController.Instance.Show(completeQuest);
                }
            }
            // The quest list and the quest coins are applied only when the payload carries current
            // quests.
            if (QuestData.CurrentQuests != null)
            {
                Game.I.Me.Quests = QuestData.CurrentQuests.Quests;
                Game.I.Me.SetCoins(QuestData.Coins + Game.I.Me.Coins);
            }
        }

        /// <summary>
        /// Applies the saved campaign progress, then forwards quest updates, reward animations and
        /// a map refresh.
        /// </summary>
        public static void CampaignProgressSaved(SocketIOEvent e)
        {
            GetterCampaignProgressData progressData = Helper.GetData<GetterCampaignProgressData>(e.data);
            if (progressData == null)
            {
                return;
            }

            if (progressData.PassedMissions != null)
            {
                // The passed mission list from the server replaces the local list for the campaign
                // with the same id.
                Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == progressData.CampaignId).PassedMission = progressData.PassedMissions;

                // Only campaign 2 cycles. When the number of passed missions equals the campaign's
                // mission count (for example 10 of 10), progress is reset on the server and
                // locally, and the player moves to the next difficulty.
                if (progressData.CampaignId == 2)
                {
                    if (Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == progressData.CampaignId).Missions.Count == progressData.PassedMissions.Count)
                    {
                        GameState.Instance.Emiter.ResetCampaignProgress(progressData.CampaignId);
                        CampaignHelper.ResetCampaign(progressData.CampaignId);
                        Game.I.Me.NextDificulty();
                    }
                }
            }
            if (progressData.QuestData != null)
            {
                UpdateQuest(progressData.QuestData);
            }
            // Rewards and the end-of-map screen are queued as secondary animations; the end-of-map
            // screen only while a room is active.
            if (progressData.Rewards != null)
            {
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.GiveCampaignReward, progressData.Rewards);
            }

            if (CampaignController.I != null)
            {
                CampaignController.I.InitCampaignMap();
            }

            if (GameState.Instance.CurrentRoom != null)
            {
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.EndCampaignMap);
            }
        }

        /// <summary>
        /// Applies a booster purchase. The boosters and campaigns lists are replaced when sent, the
        /// price is subtracted, and the booster's type from the config chooses the purchase
        /// animation.
        /// </summary>
        public static void PlayerBuyBooster(SocketIOEvent e)
        {
            GetterBuyBoosterData boosterData = Helper.GetData<GetterBuyBoosterData>(e.data);
            if (boosterData == null)
            {
                return;
            }

            if (boosterData.Boosters != null)
            {
                Game.I.Me.Inventory.Boosters = boosterData.Boosters;
            }
            if (boosterData.Campaigns != null)
            {
                Game.I.Me.Campaigns = boosterData.Campaigns;
                ShoopController.Instance.UpdateCards();
                if (CampaignController.I != null)
                {
                    CampaignController.I.UpdateLocks();
                }
            }

            // Coins here is the price, so it is subtracted. The sold handlers instead take an
            // absolute balance.
            Game.I.Me.SetCoins(Game.I.Me.Coins - boosterData.Coins);
            ShoopController.Instance.ShowBoosterButton();
            GameEventHolder.Instance.AnyCollectionUpdate();


            // A booster id that is not in the config, or a type other than Unit or Order, plays no
            // animation.
            BoosterData prodBoosterData = Game.I.Config.Boosters.FirstOrDefault(x => x.id.Equals(boosterData.BoosterId));
            if (prodBoosterData != null)
            {
                switch (prodBoosterData.BoosterType)
                {
                    case BoosterType.Unit:
                        ShoopController.Instance.ShowBuyBoosterAnimation(boosterData.BoosterId, prodBoosterData.Count);
                        break;
                    case BoosterType.Order:
                        ShoopController.Instance.ShowBuyOrderAnimation(boosterData.BoosterId, prodBoosterData.Count);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds each item from an opened booster to the army and sends at most one quest check per
        /// scan. An exception aborts the remaining items and is logged; finally shows the prizes in
        /// every case, then removes the booster from the inventory.
        /// </summary>
        public static void PlayerActivatedBooster(SocketIOEvent e)
        {
            GetterActivateBoosterData activateBoosterData = Helper.GetData<GetterActivateBoosterData>(e.data);
            if (activateBoosterData == null)
            {
                return;
            }
            string items = string.Empty;
            bool questOnConditionUpdate = false;
            try
            {
                foreach (ShopItemData s in activateBoosterData.Items)
                {
                    items += s.Type + " " + s.Data.Code + ", ";
                    switch (s.Type)
                    {
                        case RewardType.CARD:
                            Game.I.Me.Army.PlayerCards.Add(s.Id, s.Data.Code);
                            if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                            {
                                PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();
                            }
                            // The flag is shared by cards and units, so once a card has triggered
                            // a check, units from the same booster send none.
                            if (!questOnConditionUpdate)
                            {
                                foreach (PlayerQuests quest in Game.I.Me.Quests)
                                {
                                    if (quest.Current == null)
                                    {
                                        continue;
                                    }

                                    DailyQuestStatic questData = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.Current.QuestId);
                                    if (questData == null)
                                    {
                                        continue;
                                    }

                                    if (questData.ConditionType == QuestConditionType.CardBoosterOpen)
                                    {
                                        GameState.Instance.Emiter.UserCheckQuestConditions(QuestConditionType.CardBoosterOpen, 1);
                                        questOnConditionUpdate = true;
                                    }
                                }
                            }
                            break;
                        case RewardType.UNIT:
                            // New units start with zero experience, and their quality is cast from
                            // the payload's numeric value.
                            Game.I.Me.Army.PlayerUnits.Add(s.Id, new UnitDynamicData
                            {
                                Experience = 0,
                                UniqId = s.Id,
                                UnitCode = s.Data.Code,
                                Quality = (Quality)s.Data.Quality
                            });
                            if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                            {
                                PlatformSelector.Instance.GetCurrentUnitListController().ReInitUnits();
                            }

                            if (!questOnConditionUpdate)
                            {
                                foreach (PlayerQuests quest in Game.I.Me.Quests)
                                {
                                    if (quest.Current == null)
                                    {
                                        continue;
                                    }

                                    DailyQuestStatic questData = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.Current.QuestId);
                                    if (questData == null)
                                    {
                                        continue;
                                    }

                                    if (questData.ConditionType == QuestConditionType.UnitBoosterOpen)
                                    {
                                        GameState.Instance.Emiter.UserCheckQuestConditions(QuestConditionType.UnitBoosterOpen, 1);
                                        questOnConditionUpdate = true;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
            finally
            {
                ShoopController.Instance.ShowBoosterPrizes(activateBoosterData.Items);
            }
            // RemoveAll drops every inventory entry with this booster id, not just the first.
            if (Game.I.Me.Inventory.Boosters.Any(x => x.id.Equals(activateBoosterData.BoosterId)))
            {
                Game.I.Me.Inventory.Boosters.RemoveAll(x => x.id.Equals(activateBoosterData.BoosterId));
            }
            ShoopController.Instance.ShowBoosterButton();
            GameEventHolder.Instance.AnyCollectionUpdate();
        }

        /// <summary>
        /// Bulk sale of units or cards. Coins is the new absolute balance. Each id is removed from
        /// the army and from every warband, with the arena and campaign warbands joined to the
        /// skirmish list through Concat.
        /// </summary>
        private static void CollectionSold(SocketIOEvent e)
        {
            Debug.Log("Collection sold");
            CollectionSoldData itemSoldData = Helper.GetData<CollectionSoldData>(e.data);
            if (itemSoldData == null)
            {
                return;
            }
            Game.I.Me.SetCoins(itemSoldData.Coins);
            Debug.Log("Sold item ID #" + itemSoldData.ItemIds + " type #" + itemSoldData.Type + "by " + itemSoldData.Coins);
            switch (itemSoldData.Type)
            {
                case GameItem.Type.UNIT:

                    foreach (string itemId in itemSoldData.ItemIds)
                    {
                        Game.I.Me.Army.PlayerUnits.Remove(itemId);
                        foreach (WarbandData warband in Game.I.Me.Warbands.Items.Concat(new[] { Game.I.Me.ArenaWarband, Game.I.Me.PVEWarband }))
                        {
                            // Units are matched through their UniqId field inside the warband
                            // entries.
                            warband.UniqId.RemoveAll(u => u.UniqId == itemId);
                        }
                    }
                    break;
                case GameItem.Type.CARD:
                    foreach (string itemId in itemSoldData.ItemIds)
                    {
                        Game.I.Me.Army.PlayerCards.Remove(itemId);
                        foreach (WarbandData warband in Game.I.Me.Warbands.Items.Concat(new[] { Game.I.Me.ArenaWarband, Game.I.Me.PVEWarband }))
                        {
                            // List.Remove drops only the first occurrence of the card id in each
                            // warband.
                            warband.Cards.Remove(itemId);
                        }
                    }
                    break;
            }
            // The lobby warband view is refreshed once, after all removals.
            if (LobbyController.I != null)
            {
                LobbyController.I.UpdateWarband();
            }
        }

        /// <summary>
        /// Sale of a single item. The coins value is the balance after the sale, and the item is
        /// stripped from the army and from all warbands, as in GameItemBroke.
        /// </summary>
        public static void GameItemSold(SocketIOEvent e)
        {
            GetterItemSoldData itemSoldData = Helper.GetData<GetterItemSoldData>(e.data);
            if (itemSoldData == null)
            {
                return;
            }
            Game.I.Me.SetCoins(itemSoldData.Coins);
            Debug.Log("Sold item ID #" + itemSoldData.ItemId + " type #" + itemSoldData.Type + "by " + itemSoldData.Coins);
            switch (itemSoldData.Type)
            {
                case GameItem.Type.UNIT:
                    Game.I.Me.Army.PlayerUnits.Remove(itemSoldData.ItemId);
                    Game.I.Me.ArenaWarband.UniqId.RemoveAll(x => x.UniqId.Equals(itemSoldData.ItemId));
                    Game.I.Me.PVEWarband.UniqId.RemoveAll(x => x.UniqId.Equals(itemSoldData.ItemId));
                    Game.I.Me.Warbands.Items.FindAll(x => x.UniqId.Any(k => k.UniqId == itemSoldData.ItemId)).ForEach(x => x.UniqId.RemoveAll(u => u.UniqId == itemSoldData.ItemId));

                    if (LobbyController.I != null)
                    {
                        LobbyController.I.CheckUnitDeck();
                    }

                    if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                    {
                        PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnits();
                        PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();
                    }
                    break;
                case GameItem.Type.CARD:
                    Game.I.Me.Army.PlayerCards.Remove(itemSoldData.ItemId);
                    Game.I.Me.ArenaWarband.Cards.RemoveAll(x => x.Equals(itemSoldData.ItemId));
                    Game.I.Me.PVEWarband.Cards.RemoveAll(x => x.Equals(itemSoldData.ItemId));
                    LobbyController.I.DeleteCardFromWarband(itemSoldData.ItemId);
                    Game.I.Me.Warbands.Items.FindAll(x => x.Cards.Contains(itemSoldData.ItemId)).ForEach(x => x.Cards.RemoveAll(c => c.Equals(itemSoldData.ItemId)));

                    if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                    {
                        PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty token is ignored. Otherwise it is stored in GameState and in the "token"
        /// preference for later launches, and a login is sent at once.
        /// </summary>
        public static void OnGetToken(SocketIOEvent e)
        {
            string token = Helper.GetData<string>(e.data);
            if (!Helper.EmptyString(token))
            {
                GameState.Instance.Token = token;
                PlayerPrefs.SetString("token", token);
                GameState.Instance.Emiter.LogIn();
            }
        }

        /// <summary>
        /// The error is shown under the email field only while the login panel is visible.
        /// </summary>
        public static void OnAccountNotExist(SocketIOEvent e)
        {
            if (AuthorizationController.I != null)
            {
                if (AuthorizationController.I.LoginPanel.activeSelf)
                {
                    InputFieldTextValidator.SetError(AuthorizationController.I.LoginEmailFieldDescription, Helper.GetLocalizationString("ui_account_not_exists"));
                }
            }
        }

        /// <summary>
        /// Hides the loader and returns the state to WaitingAnotherPlayer once the search has
        /// stopped.
        /// </summary>
        public static void OnStopSearchGame(SocketIOEvent e)
        {
            LoaderController.I.Hide();
            GameState.Instance.State = GameState.States.WaitingAnotherPlayer;
        }

        /// <summary>
        /// The saved token is deleted so that it is not reused, and the Menu scene is loaded for a
        /// fresh login.
        /// </summary>
        public static void OnIncorrectLogin(SocketIOEvent e)
        {
            if (PlayerPrefs.HasKey("token"))
            {
                PlayerPrefs.DeleteKey("token");
            }
            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Stores the selected warband id from the server and redraws the lobby warband if the
        /// lobby is open.
        /// </summary>
        public static void OnSwitchWarband(SocketIOEvent e)
        {
            int selWarbandId = Helper.GetData<int>(e.data);
            Game.I.Me.SelectedWarbandId = selWarbandId;
            if (LobbyController.I != null)
            {
                LobbyController.I.UpdateWarband();
            }
        }

        /// <summary>
        /// The target warband is chosen by the lobby's current SelectedWarbandType, not by the
        /// payload. Only Skirmish uses WarbandId, as a position in the Warbands.Items list.
        /// </summary>
        public static void OnSaveWarbandUnits(SocketIOEvent e)
        {
            GetterWarbandUnitData saveWarbandUnitData = Helper.GetData<GetterWarbandUnitData>(e.data);
            if (saveWarbandUnitData == null)
            {
                return;
            }

            switch (LobbyController.I.SelectedWarbandType)
            {
                case WarbandData.WarbandType.Campaign:
                    Game.I.Me.PVEWarband.UniqId = saveWarbandUnitData.Units;
                    break;
                case WarbandData.WarbandType.Arena:
                    Game.I.Me.ArenaWarband.UniqId = saveWarbandUnitData.Units;
                    break;
                case WarbandData.WarbandType.Skirmish:
                    Game.I.Me.Warbands.Items[saveWarbandUnitData.WarbandId].UniqId = saveWarbandUnitData.Units;
                    break;
            }

            // The controller is cast to MonoBehaviour to reach gameObject; the cast throws
            // InvalidCastException if the controller is not one.
            if (PlatformSelector.Instance.GetCurrentUnitListController() != null && ((MonoBehaviour)PlatformSelector.Instance.GetCurrentUnitListController()).gameObject.activeSelf)
            {
                PlatformSelector.Instance.GetCurrentUnitListController().Hide();
            }
        }

        /// <summary>
        /// Same routing as OnSaveWarbandUnits, but replaces the card list of the selected warband.
        /// </summary>
        public static void OnSaveWarbandCards(SocketIOEvent e)
        {
            GetterWarbandCardsData saveWarbandUnitData = Helper.GetData<GetterWarbandCardsData>(e.data);
            if (saveWarbandUnitData == null)
            {
                return;
            }
            switch (LobbyController.I.SelectedWarbandType)
            {
                case WarbandData.WarbandType.Campaign:
                    Game.I.Me.PVEWarband.Cards = saveWarbandUnitData.Cards;
                    break;
                case WarbandData.WarbandType.Arena:
                    Game.I.Me.ArenaWarband.Cards = saveWarbandUnitData.Cards;
                    break;
                case WarbandData.WarbandType.Skirmish:
                    Game.I.Me.Warbands.Items[saveWarbandUnitData.WarbandId].Cards = saveWarbandUnitData.Cards;
                    break;
            }
        }

        /// <summary>
        /// Same routing again for paints. The lobby then rebuilds units and paints, and the paint
        /// cards are updated if that view exists.
        /// </summary>
        public static void OnSaveWarbandPaint(SocketIOEvent e)
        {
            GetterWarbandPaitData saveWarbandPaintData = Helper.GetData<GetterWarbandPaitData>(e.data);
            if (saveWarbandPaintData == null)
            {
                return;
            }

            switch (LobbyController.I.SelectedWarbandType)
            {
                case WarbandData.WarbandType.Campaign:
                    Game.I.Me.PVEWarband.BasePaints = saveWarbandPaintData.Paints;
                    break;
                case WarbandData.WarbandType.Arena:
                    Game.I.Me.ArenaWarband.BasePaints = saveWarbandPaintData.Paints;
                    break;
                case WarbandData.WarbandType.Skirmish:
                    Game.I.Me.Warbands.Items[saveWarbandPaintData.WarbandId].BasePaints = saveWarbandPaintData.Paints;
                    break;
            }

            if (LobbyController.I != null)
            {
                LobbyController.I.InitWarbandUnits();
                LobbyController.I.InitWarbandPaints();

                if (LobbyPaintsController.I != null)
                {
                    LobbyPaintsController.I.UpdatePaintCards();
                }
            }
        }

        /// <summary>
        /// The cursor is made visible so the player can close the message, and closing the window
        /// quits the application.
        /// </summary>
        public static void OnAlreadyLogin(SocketIOEvent e)
        {
            LoaderController.I.Cursor.SetActive(true);
            WindowController.I.Show(Helper.GetLocalizationString("loc_auth_already_login_title"), Helper.GetLocalizationString("loc_auth_already_login_message"));
            WindowController.I.AddActionOnClose(() => Application.Quit());
        }

        /// <summary>
        /// Replaces the quest list and its replace date. If the quest window is open, it is shown
        /// again so that it displays the new list.
        /// </summary>
        public static void OnUpdateDailyQuests(SocketIOEvent e)
        {
            UpdateDailyQuestData updateQuestData = Helper.GetData<UpdateDailyQuestData>(e.data);
            Game.I.Me.LastDailyQuestReplaceDate = updateQuestData.ReplaceDate;
            Game.I.Me.Quests = updateQuestData.Quests;

            if (WindowManager.Instance.WindowIsActive(WindowManager.WindowName.DailyQuest))
            {
                DailyQuestWindowController.Instance.Show();
            }
        }

        /// <summary>
        /// The name field on the profile window is updated only if that window exists.
        /// </summary>
        public static void OnSetName(SocketIOEvent e)
        {
            Game.I.Me.UserName = Helper.GetData<string>(e.data);
            if (ProfileWindowController.I != null)
            {
                ProfileWindowController.I.UserNameField.text = Game.I.Me.UserName;
            }
        }

        /// <summary>
        /// Marks the first account action of the given type as done; a type with no matching action
        /// changes nothing.
        /// </summary>
        public static void OnActionDo(SocketIOEvent e)
        {
            AccountAction.Type actionType = Helper.GetData<AccountAction.Type>(e.data);
            AccountAction action = Game.I.Me.Actions.FirstOrDefault(x => x.ActionType == actionType);
            if (action != null)
            {
                action.IsDone = true;
            }
        }

        /// <summary>
        /// The "data" field holds pairs of language code and message. The message matching the
        /// player's localization is shown; for example, pairs ("en", …) and ("ru", …) with
        /// localization "ru" give the second. With no match, nothing is shown.
        /// </summary>
        public static void OnStopServerNotification(SocketIOEvent e)
        {
            List<KeyValuePair<string, string>> notifies = Utils.FromJson<List<KeyValuePair<string, string>>>(e.data.GetField("data").ToString());
            if (notifies == null || !notifies.Any(x => x.Key == Game.I.Me.GameSettings.Localization))
            {
                return;
            }

            WindowController.I.Show(Helper.GetLocalizationString("window_sytem_msg_title"), notifies.FirstOrDefault(x => x.Key == Game.I.Me.GameSettings.Localization).Value);
        }

        /// <summary>
        /// Applies any experience from the chest, adding only new chest ids, then hands the result
        /// to the chest controller and signals a collection update.
        /// </summary>
        public static void OnChestOpened(SocketIOEvent e)
        {
            OpenChestData data = Helper.GetData<OpenChestData>(e.data);
            if (data != null)
            {
                if (data.Experience != null)
                {
                    Game.I.Me.Level = data.Experience.Level;
                    Game.I.Me.Experience = data.Experience.Experience;
                    foreach (var c in data.Experience.Chests)
                    {
                        if (!Game.I.Me.Inventory.Chests.ContainsKey(c.Key))
                        {
                            Game.I.Me.Inventory.Chests.Add(c.Key, c.Value);
                        }
                    }
                    if (PlayerProfileController.I != null)
                    {
                        PlayerProfileController.I.UpdateControll();
                    }
                }

                ChestsController.Instance.OnChestOpened(data);
                GameEventHolder.Instance.AnyCollectionUpdate();
            }
        }

        /// <summary>
        /// The room id created by the server is handed to Steam friends as the lobby id.
        /// </summary>
        public static void OnRoomForSteamFriendPlayCreated(SocketIOEvent e)
        {
            string roomId = Helper.GetData<string>(e.data);
            SteamFriendsInstance.Instance.OnLobbyIdSet(roomId);

        }
        /// <summary>
        /// Search results are passed to the friends view as they are, null included, and only if
        /// the view exists.
        /// </summary>
        public static void OnFoundPlayerList(SocketIOEvent e)
        {
            List<FriendPlayerDataGetter> friendPlayerDataGetters = Helper.GetData<List<FriendPlayerDataGetter>>(e.data);
            if (SteamFriendsController.Instance != null)
            {
                SteamFriendsController.Instance.ShowSearchResult(friendPlayerDataGetters);
            }
        }

        /// <summary>
        /// The friend list is replaced only by a non-null payload, but the view is refreshed in
        /// either case.
        /// </summary>
        public static void OnSteamFriendListInfo(SocketIOEvent e)
        {
            List<FriendPlayerDataGetter> friendPlayerDataGetters = Helper.GetData<List<FriendPlayerDataGetter>>(e.data);
            if (friendPlayerDataGetters != null)
            {
                Game.I.Me.Friends = friendPlayerDataGetters;
            }
            if (SteamFriendsController.Instance != null)
            {
                SteamFriendsController.Instance.UpdateList();
            }
        }

        public static void OnSellExtraCards(SocketIOEvent e)
        {
            GetterSellExtraCards sellCardsData = Helper.GetData<GetterSellExtraCards>(e.data);
            if (sellCardsData != null)
            {
                // Dust is a gain here and is added to the balance; craft and broke instead take an
                // absolute total.
                Game.I.Me.SetDust(Game.I.Me.Dust + sellCardsData.Dust);

                foreach (string deletedCard in sellCardsData.CardsDeleted)
                {
                    if (Game.I.Me.Army.PlayerCards.ContainsKey(deletedCard))
                    {
                        Game.I.Me.Army.PlayerCards.Remove(deletedCard);
                        LobbyController.I.DeleteCardFromWarband(deletedCard);
                    }
                }

                // Warbands are replaced as a whole by the server's copies instead of being cleaned
                // card by card.
                Game.I.Me.Warbands.Items = sellCardsData.Warbands;
                Game.I.Me.PVEWarband = sellCardsData.PVEWarband;
                Game.I.Me.ArenaWarband = sellCardsData.ArenaWarband;

                if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                {
                    PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();
                }
            }
        }

        /// <summary>
        /// Entering the arena stores the new run, takes the coin balance after the entry fee,
        /// closes the buy window and fills the arena lobby.
        /// </summary>
        public static void OnEnterOnArena(SocketIOEvent e)
        {
            GetterArenaData arenaData = Helper.GetData<GetterArenaData>(e.data);
            if (arenaData != null)
            {
                Game.I.Me.Arena = arenaData.ArenaData;
                Game.I.Me.SetCoins(arenaData.Coins);

                ArenaBuyWindow.Instance.Hide();
                LobbyArenaController.Instance.Fill();
            }
        }

        /// <summary>
        /// Copies each replay's database id and rounded rating into its metadata before listing
        /// them. Mathf.RoundToInt rounds a .5 value to the even number, so 1500.5 becomes 1500.
        /// </summary>
        public static void OnGetReplays(SocketIOEvent e)
        {
            List<ReplayGetterData> replals = Helper.GetData<List<ReplayGetterData>>(e.data);
            if (replals != null)
            {
                List<ReplayMetaData> metaReplayData = new List<ReplayMetaData>();
                foreach (ReplayGetterData replayGetterData in replals)
                {
                    replayGetterData.MetaData.ReplayId = replayGetterData.DatabaseReplayId;
                    replayGetterData.MetaData.Raiting = Mathf.RoundToInt(replayGetterData.Rating);
                    metaReplayData.Add(replayGetterData.MetaData);
                }

                ReplayWindowController.Instance.ShowByList(metaReplayData);
            }
        }
        /// <summary>
        /// The replay arrives as compressed bytes. It is decompressed to a string, deserialized to
        /// ReplayData and started.
        /// </summary>
        public static void OnGetReplay(SocketIOEvent e)
        {
            byte[] replay = Helper.GetData<byte[]>(e.data);
            if (replay != null)
            {
                ReplayWindowController.Instance.SetReplayAndPlay(Utils.DeSerialize<ReplayData>(Helper.DecompressString(replay)));
            }
        }

        /// <summary>
        /// The total count is passed on so the replay window can work out its page count.
        /// </summary>
        public static void OnGetReplayCount(SocketIOEvent e)
        {
            int replayCount = Helper.GetData<int>(e.data);
            ReplayWindowController.Instance.SetPageCountByReplayCount(replayCount);
        }

        private static void OnPong(SocketIOEvent e)
        {
            SocketConnection.Ping = true;
        }

        private static void OnGCVerificationSuccessfully(SocketIOEvent e)
        {
            Debug.Log("auth successfully");
        }

        private static void OnGCVerificationFailed(SocketIOEvent e)
        {
            Debug.Log("auth failed");
        }

        /// <summary>
        /// Stores the new account's login data locally and then logs in with it.
        /// </summary>
        private static void OnCreatedAccountByUniqId(SocketIOEvent e)
        {
            LogInSavedData saveState = Helper.GetData<LogInSavedData>(e.data);
            if (saveState == null)
            {
                return;
            }

            Service.Instance.DataBase.SaveField("LogInSavedData", saveState, false);

            GameState.Instance.Emiter.LoginByUniqId(saveState);
        }


        /// <summary>
        /// Binds the user id and uuid from the payload in the key chain; a null payload does
        /// nothing.
        /// </summary>
        private static void OnChangeKeyChain(SocketIOEvent e)
        {
            LogInSavedData saveState = Helper.GetData<LogInSavedData>(e.data);
            if (saveState == null)
            {
                return;
            }

            KeyChain.BindSetKeyChainUser(saveState.userId, saveState.uuid);
        }

        /// <summary>
        /// Starts authentication through iOSTools again once the account exists.
        /// </summary>
        private static void OnCreatedAccountByGC(SocketIOEvent e)
        {
            iOSTools.Instance.Authenticate();
        }

        private static void OnAchievementProgressSaved(SocketIOEvent e)
        {
        }

        /// <summary>
        /// The saved login data is cleared before authenticating again, so the invalid data is not
        /// reused.
        /// </summary>
        private static void OnInvalidLogInByUniqueId(SocketIOEvent e)
        {
            iOSTools.ClearSavedLogInData();
            iOSTools.Instance.Authenticate();
        }

        /// <summary>
        /// Asks for confirmation using localization keys. Confirming binds the unique id to the
        /// account; cancelling does nothing.
        /// </summary>
        private static void OnWarningBindGameCenter(SocketIOEvent e)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.Confirmation);
            ConfirmationWindowController.Instance.Show(
                "gc_bind_reset_progress_title", "gc_bind_reset_progress_msg",
                () =>
                {
                    iOSTools.Instance.BindUniqIdToAccount();
                },
                () =>
                {
                }, "confirm_window_confirm", "confirm_window_cancel"
                );
        }
    }
}
