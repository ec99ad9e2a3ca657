/*
 * Builds the client's outgoing server messages for login and account binding, matchmaking, battle
 * results, warbands, quests, shop, campaign and replays. Each public method packs its arguments,
 * and sometimes state read from GameState.Instance or Game.I, into a JSONObject and passes it to
 * ServiceState.Instance.Socket through SendAction or Emit. Some methods also change local state:
 * SaveWarbandCards rewrites the chosen warband's cards, ViewUnits marks units viewed, GetToken
 * stores the email and LogOut clears the player and loads the menu. FinishBattle and the warband
 * savers feed achievement and quest counters through the private checks. The LogIn and
 * LogInBySteamId methods reset the logger, the instance helper and Service fields before they
 * validate credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.GameItem;
using Assets.Logic.LogicBushido.Data.GameReplay;
using static Assets.Logic.LogicBushido.Data.Rooms.RoomBushido;
using Assets.Logic.LogicBushido.Data.Units;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using static Assets.Scripts.Apple.iOSTools;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Debugger;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using LogInSavedData = Assets.Scripts.Tools.LogInSavedData;
using Game = Assets.Logic.LogicBushido.Data.Game;

namespace Assets.Scripts
{
    /// <summary>
    /// Has no fields of its own, so every call reads the shared singletons at the moment it sends,
    /// and the payload reflects whatever state exists then.
    /// </summary>
    public class EmitControllerSocketIO : EmitController
    {
        public EmitControllerSocketIO()
        {
        }

        /// <summary>
        /// Serializes the saved login data and adds the current LogInHash under "hash". A null
        /// argument sends nothing.
        /// </summary>
        public void LoginByUniqId(LogInSavedData savedData)
        {
            if (savedData == null)
            {
                return;
            }
            var json = new JSONObject(Utils.ToJson(savedData));
            json.AddField("hash", GameState.Instance.LogInHash);
            ServiceState.Instance.Socket.SendAction("LogInByUniqID", json);
        }

        /// <summary>
        /// Creates an account keyed by DeviceIdentifier.DeviceId and sends the same "hash" field
        /// that the uniq-id login carries.
        /// </summary>
        public void CreateAccountByUniqId()
        {
            var json = new JSONObject();
            json.AddField("uniqueId", DeviceIdentifier.DeviceId);
            json.AddField("hash", GameState.Instance.LogInHash);
            ServiceState.Instance.Socket.SendAction("CreateAccountByUniqId", json);
        }

        /// <summary>
        /// Sends the verification data as it is, with no hash field, unlike the uniq-id login and
        /// binding paths.
        /// </summary>
        public void LoginByGameCenter(VerificationPlayerData verificationData)
        {
            if (verificationData == null)
            {
                return;
            }
            ServiceState.Instance.Socket.SendAction("LogInByGameCenter",
                new JSONObject(Utils.ToJson(verificationData)));
        }

        /// <summary>
        /// The payload nests two objects: LogInData, which is the saved login plus "hash", and
        /// GameCenterData. If either argument is null, nothing is sent.
        /// </summary>
        public void BindGameCenterAccount(LogInSavedData logInData, VerificationPlayerData verificationData)
        {
            if (logInData == null || verificationData == null)
            {
                return;
            }
            var json = new JSONObject();
            var logIn = new JSONObject(Utils.ToJson(logInData));
            logIn.AddField("hash", GameState.Instance.LogInHash);
            json.AddField("LogInData", logIn);
            json.AddField("GameCenterData", new JSONObject(Utils.ToJson(verificationData)));
            ServiceState.Instance.Socket.SendAction("BindGameCenterAccount", json);
        }

        /// <summary>
        /// Builds exactly the same payload as BindGameCenterAccount. Only the action name differs.
        /// </summary>
        public void BindUniqueIdToGameCenter(LogInSavedData logInData, VerificationPlayerData verificationData)
        {
            if (logInData == null || verificationData == null)
            {
                return;
            }
            var json = new JSONObject();
            var logIn = new JSONObject(Utils.ToJson(logInData));
            logIn.AddField("hash", GameState.Instance.LogInHash);
            json.AddField("LogInData", logIn);
            json.AddField("GameCenterData", new JSONObject(Utils.ToJson(verificationData)));
            ServiceState.Instance.Socket.SendAction("BindUniqueIdToGameCenter", json);
        }

        /// <summary>
        /// Sends an MD5 fingerprint of the cached static data, serialized as a bare JSON string
        /// rather than an object. When no static data is cached yet, the string stays string.Empty.
        /// </summary>
        public void GetStaticData()
        {
            string staticDataHash = string.Empty;
            if (SavedData.Instance.StaticData != null)
            {
                staticDataHash = Helper.GetMD5Hash(Utils.ToJson(SavedData.Instance.StaticData));
            }
            ServiceState.Instance.Socket.SendAction("GetStaticData", new JSONObject(Utils.ToJson(staticDataHash)), false);
        }

        /// <summary>
        /// Static, unlike the other senders, so callers can use it without an instance. Sends the
        /// unit's uniqId and the coin amount.
        /// </summary>
        public static void UpgradeUnit(string uniqId, int coin)
        {
            var json = new JSONObject();
            json.AddField("uniqId", uniqId);
            json.AddField("Coins", coin);
            Debug.Log("Upgrade unit emit");
            ServiceState.Instance.Socket.SendAction("UpgradeUnit", json);
        }

        /// <summary>
        /// The logger, the instance helper and Service fields are reset before the token check.
        /// This setup therefore runs even when Token is null and nothing is sent.
        /// </summary>
        public void LogIn()
        {
            GameState.Instance.Logger = new ClientLogger();
            GameState.Instance.InstanceHelper = new GameInstanceHelper();
            Service.Instance.InitFields();
            if (GameState.Instance.Token == null)
            {
                return;
            }
            var json = new JSONObject();
            // The email comes from GameState.Instance.Email, which GetToken sets, so the email
            // from that call travels with the token.
            json.AddField("token", GameState.Instance.Token);
            json.AddField("email", GameState.Instance.Email);
            ServiceState.Instance.Socket.SendAction("LogIn", json);
        }

        /// <summary>
        /// Runs the same reset as LogIn, then sends the value under "Ticket". A null or empty value
        /// stops the call after the reset.
        /// </summary>
        public void LogInBySteamId(string token)
        {
            GameState.Instance.Logger = new ClientLogger();
            GameState.Instance.InstanceHelper = new GameInstanceHelper();
            Service.Instance.InitFields();
            if (string.IsNullOrEmpty(token))
                return;
            var json = new JSONObject();
            json.AddField("Ticket", token);
            ServiceState.Instance.Socket.SendAction("LogInSteam", json);
        }

        /// <summary>
        /// Uses Emit rather than SendAction. The payload is just the serialized battle type.
        /// </summary>
        public void FindGame(BattleType battleType)
        {
            ServiceState.Instance.Socket.Emit("FindGame", new JSONObject(Utils.ToJson(battleType)));
        }

        /// <summary>
        /// The list must be non-null because its Count is read for the log line before sending.
        /// </summary>
        public void SendExceptions(List<string> exceptions)
        {
            Debug.Log("Exception sended - " + exceptions.Count);
            ServiceState.Instance.Socket.Emit("SendException", new JSONObject(Utils.ToJson(exceptions)));
        }

        public void CancelFindGame()
        {
        }

        public void JoinedToRoom()
        {
            ServiceState.Instance.Socket.Emit("JoinedToRoom");
        }

        /// <summary>
        /// Reports the result of GameState.Instance.CurrentRoom, which must be set because every
        /// field dereferences it. It sends an MD5 of the whole room, the room id, the draw flag,
        /// the winner id, unit lists, statistics, and the counted quest conditions of every user in
        /// the room.
        /// </summary>
        public void FinishBattle()
        {
            var json = new JSONObject();
            json.AddField("LogHash", Utils.GetMD5Hash(GameState.Instance.CurrentRoom));
            json.AddField("RoomId", GameState.Instance.CurrentRoom.GetRoomUniqId());
            json.AddField("IsDraw", GameState.Instance.CurrentRoom.IsDraw());
            json.AddField("WinnerPlayerId", GameState.Instance.CurrentRoom.GetWinnerId());
            json.AddField("UnitInBattle", new JSONObject(Utils.ToJson(GameState.Instance.CurrentRoom.GetUnitsList())));
            json.AddField("BattleUnits", new JSONObject(Utils.ToJson(GameState.Instance.CurrentRoom.GetBattleUnit())));
            json.AddField("GameStatistic",
                new JSONObject(Utils.ToJson(GameState.Instance.CurrentRoom.GetStatistic())));

            // QUESTS
            var conditionDict = new Dictionary<string, List<QuestConditionStruct>>();
            // Keys each user's counted conditions by user id. Dictionary.Add throws if UsersIds
            // contains the same id twice.
            foreach (var id in GameState.Instance.CurrentRoom.UsersIds)
                conditionDict.Add(id, QuestConditionCounter.GetConditionList(id));
            // Local achievement stats are bumped before the result goes out, and the conditions
            // were already collected above.
            FinishBattleAchievementsCheck();
            json.AddField("QuestConditions", new JSONObject(Utils.ToJson(conditionDict)));
            
            
            Debug.Log(json.GetField("LogHash"));
            ServiceState.Instance.Socket.SendAction("FinishBattle", json);
        }

        /// <summary>
        /// The win bonuses apply only when the local player is the winner. A win with no dead own
        /// units counts as a flawless victory, and a win with exactly one surviving own unit counts
        /// as lone tiger. The kill tiers then apply to every allied unit whether the player won or
        /// lost.
        /// </summary>
        private void FinishBattleAchievementsCheck()
        {
            if (GameState.Instance.CurrentRoom.GetWinnerId().Equals(GameState.Instance.MyId))
            {
                if (GameState.Instance.DynamycMap.GetMyDeadUnits().Count == 0)
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._flawlessVictoryCount, 1);
                if (GameState.Instance.DynamycMap.GetMyLiveUnits().Count == 1)
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._loneTigerCount, 1);
            }
            List<Unit> allUnitsInBattle = GameState.Instance.DynamycMap.GetAllAllyUnit(GameState.Instance.MyId);
            // The three thresholds are not exclusive. A unit with 8 kills passes 3, 5 and 8 and
            // adds one to all three stats, while a unit with 4 kills adds only to _1vs3.
            foreach (var unit in allUnitsInBattle)
            {
                if (unit.GetKilledCount() >= 3)
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._1vs3, 1);
                if (unit.GetKilledCount() >= 5)
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._1vs5, 1);
                if (unit.GetKilledCount() >= 8)
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._1vs8, 1);
            }
        }



        public void ValidateBattle(JSONObject data)
        {
            ServiceState.Instance.Socket.Emit("ValidateBattle", data);
        }

        /// <summary>
        /// The warband id comes from Game.I.Me.SelectedWarbandId rather than a parameter, and the
        /// type is sent as its int value. The green warband quest is re-checked afterwards.
        /// </summary>
        public void SaveWarbandUnits(WarbandType warbandType, List<WarbandUnit> units)
        {
            var json = new JSONObject();
            var unitJson = new JSONObject(Utils.ToJson(units));
            json.AddField("Units", unitJson);
            json.AddField("WarbandType", (int)warbandType);
            json.AddField("WarbandId", Game.I.Me.SelectedWarbandId);
            ServiceState.Instance.Socket.SendAction("SaveWarbandUnits", json);
            CheckGreenWarbandQuest();
        }

        /// <summary>
        /// After sending, each active quest whose definition has a ChangeColor condition reports
        /// one step through GameState.Instance.Emiter. With two such quests active, two reports go
        /// out.
        /// </summary>
        public void SaveWarbandPaints(WarbandType warbandType, PaintSetData paints)
        {
            var json = new JSONObject();
            var paintJson = new JSONObject(Utils.ToJson(paints));
            json.AddField("WarbandId", Game.I.Me.SelectedWarbandId);
            json.AddField("WarbandType", (int) warbandType);
            json.AddField("Paints", paintJson);
            ServiceState.Instance.Socket.SendAction("SaveWarbandPaints", json);

            foreach (var quest in Game.I.Me.Quests)
            {
                // A quest with no Current entry, or whose QuestId is absent from
                // QuestData.QuestsList, is skipped.
                if (quest.Current == null)
                    continue;
                var curQuest = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.Current.QuestId);
                if (curQuest == null)
                    continue;
                if (curQuest.ConditionType == QuestConditionType.ChangeColor)
                    GameState.Instance.Emiter.UserCheckQuestConditions(QuestConditionType.ChangeColor, 1);
            }
        }

        public void SaveWarbandCards(WarbandType warbandType, List<string> cardsC)
        {
            // Removes duplicate codes so that the payload and the local copy hold each code once.
            // For example, [a, b, a] becomes [a, b].
            var distinctCards = cardsC.Distinct().ToList();
            var json = new JSONObject();
            var cardsJson = new JSONObject(Utils.ToJson(distinctCards));
            json.AddField("WarbandId", Game.I.Me.SelectedWarbandId);
            json.AddField("WarbandType", (int)warbandType);
            json.AddField("Cards", cardsJson);
            // Mirrors the list locally by clearing and refilling the existing Cards list. Skirmish
            // writes to the selected entry of Warbands.Items, Arena writes to ArenaWarband and
            // Campaign writes to PVEWarband. Any other type is only sent.
            switch (warbandType)
            {
                case WarbandType.Skirmish:
                    // Warbands.Items must have an entry at SelectedWarbandId, or this lookup
                    // fails.
                    Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId].Cards.Clear();
                    Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId].Cards.AddRange(distinctCards);
                    break;
                case WarbandType.Arena:
                    Game.I.Me.ArenaWarband.Cards.Clear();
                    Game.I.Me.ArenaWarband.Cards.AddRange(distinctCards);
                    break;
                case WarbandType.Campaign:
                    Game.I.Me.PVEWarband.Cards.Clear();
                    Game.I.Me.PVEWarband.Cards.AddRange(distinctCards);
                    break;
            }
            // The local copy is updated before CheckGreenWarbandQuest runs, so the quest check
            // sees the new cards.
            ServiceState.Instance.Socket.SendAction("SaveWarbandCards", json);
            CheckGreenWarbandQuest();
        }

        /// <summary>
        /// Acts only while SelectedWarbandId equals 1. It reports one CompleteGreenWarband step for
        /// each active quest of that type, provided the selected warband has at least one card and
        /// at least one UniqId entry.
        /// </summary>
        private void CheckGreenWarbandQuest()
        {
            if (Game.I.Me.SelectedWarbandId == 1)
                foreach (var quest in Game.I.Me.Quests)
                {
                    if (quest.Current == null)
                        continue;
                    var curQuest = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.Current.QuestId);
                    if (curQuest == null)
                        continue;
                    if (curQuest.ConditionType == QuestConditionType.CompleteGreenWarband
                        && Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId].Cards.Count != 0
                        && Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId].UniqId.Count != 0)
                        GameState.Instance.Emiter.UserCheckQuestConditions(QuestConditionType.CompleteGreenWarband, 1);
                }
        }

        public void SaveGameSettings(GameSettings settings)
        {
            var json = new JSONObject(Utils.ToJson(settings));
            ServiceState.Instance.Socket.SendAction("SaveGameSettings", json);
        }

        /// <summary>
        /// Pairs the player's UserId with the campaign number in a Tuple and serializes that pair
        /// as the whole payload.
        /// </summary>
        public void SaveSelectedCampaign(int selectedCampaign)
        {
            var finishedCampaign = new Tuple<string, int>(Game.I.Me.UserId, selectedCampaign);
            var json = new JSONObject(Utils.ToJson(finishedCampaign));
            ServiceState.Instance.Socket.SendAction("SaveSelectedCampaign", json);
        }

        /// <summary>
        /// Wraps a single condition and counter in a one-element list under "QuestConditions", the
        /// same list shape FinishBattle sends for each user.
        /// </summary>
        public void UserCheckQuestConditions(QuestConditionType conditionType, int counter)
        {
            var conditions = new List<QuestConditionStruct>();
            conditions.Add(new QuestConditionStruct(conditionType, counter));
            var json = new JSONObject();
            json.AddField("QuestConditions", new JSONObject(Utils.ToJson(conditions)));
            ServiceState.Instance.Socket.SendAction("UserCheckQuestConditions", json);
        }

        /// <summary>
        /// The payload is a bare JSON number. The int is cast to float for the JSONObject
        /// constructor, which stays exact for ids up to 16,777,216.
        /// </summary>
        public void SwitchWarband(int warbandId)
        {
            var json = new JSONObject((float)warbandId);
            ServiceState.Instance.Socket.SendAction("SwitchWarband", json);
        }

        public void SaveCampaignProgress(SingleGameData roomData)
        {
            var json = new JSONObject(Utils.ToJson(roomData));
            ServiceState.Instance.Socket.SendAction("SaveCampaignProgress", json);
        }

        public void ResetCampaignProgress(int campaignId)
        {
            // Sends the campaign id as a bare number, using the same float conversion as
            // SwitchWarband.
            ServiceState.Instance.Socket.SendAction("ResetCampaignProgress", new JSONObject((float)campaignId));
        }

        /// <summary>
        /// The purchase type goes out as its int value next to the booster id.
        /// </summary>
        public void BuyBooster(string boosterId, TypePurchase typePurchase)
        {
            var json = new JSONObject();
            json.AddField("BoosterId", boosterId);
            json.AddField("TypePurchase", (int) typePurchase);
            ServiceState.Instance.Socket.SendAction("BuyBooster", json);
        }

        public void ActivateBooster(string boosterId)
        {
            // The booster id is serialized on its own as a JSON string.
            ServiceState.Instance.Socket.SendAction("ActivateBooster", new JSONObject(Utils.ToJson(boosterId)));
        }

        /// <summary>
        /// Goes out under the action name "SellGameItem", with the item type sent as its int value.
        /// </summary>
        public void SellItem(string itemId, global::Assets.Logic.LogicBushido.Data.GameItem.Type type)
        {
            var json = new JSONObject();
            json.AddField("ItemId", itemId);
            json.AddField("Type", (int)type);
            ServiceState.Instance.Socket.SendAction("SellGameItem", json);
        }

        /// <summary>
        /// Builds the same payload as SellItem under the action name "BreakGameItem".
        /// </summary>
        public void BreakItem(string itemId, global::Assets.Logic.LogicBushido.Data.GameItem.Type type)
        {
            var json = new JSONObject();
            json.AddField("ItemId", itemId);
            json.AddField("Type", (int)type);
            ServiceState.Instance.Socket.SendAction("BreakGameItem", json);
        }

        /// <summary>
        /// A single Type value applies to every id in the "ItemIds" array.
        /// </summary>
        public void SellCollection(List<string> itemId, global::Assets.Logic.LogicBushido.Data.GameItem.Type type)
        {
            var json = new JSONObject();
            var items = new JSONObject(Utils.ToJson(itemId));
            json.AddField("ItemIds", items);
            json.AddField("Type", (int)type);
            ServiceState.Instance.Socket.SendAction("SellCollection", json);
        }

        /// <summary>
        /// Stores the email in PlayerPrefs and in GameState.Instance.Email before sending, so a
        /// later LogIn sends it with the token. The password appears only in the payload.
        /// </summary>
        public void GetToken(string email, string password)
        {
            var json = new JSONObject();
            json.AddField("email", email);
            PlayerPrefs.SetString("email", email);
            GameState.Instance.Email = email;
            json.AddField("password", password);
            ServiceState.Instance.Socket.SendAction("GetToken", json);
        }

        public void StopSearchGame()
        {
            // Has no payload.
            ServiceState.Instance.Socket.SendAction("StopSearchGame", null, false);
        }

        /// <summary>
        /// Clears the local player first, then starts loading the Menu scene asynchronously and
        /// shows the START loader, and only then sends LogOut. Game.I.Me is therefore already null
        /// while the scene loads.
        /// </summary>
        public void LogOut()
        {
            Game.I.Me = null;
            SceneManager.LoadSceneAsync("Menu");
            LoaderController.I.StartLoad(LoaderController.TypeLoad.START);
            ServiceState.Instance.Socket.SendAction("LogOut", null, false);
        }

        /// <summary>
        /// Attaches the serialized SystemInfoData.Instance under "system" next to the subject and
        /// message.
        /// </summary>
        public void SendReview(string subject, string message)
        {
            var json = new JSONObject();
            json.AddField("subject", subject);
            json.AddField("message", message);
            json.AddField("system", new JSONObject(Utils.ToJson(SystemInfoData.Instance)));
            ServiceState.Instance.Socket.SendAction("SendReview", json);
        }

        /// <summary>
        /// Sends whatever Kamon is currently on Game.I.Me, so the caller sets it before calling.
        /// </summary>
        public void SetKamon()
        {
            ServiceState.Instance.Socket.SendAction("SetKamon", new JSONObject(Utils.ToJson(Game.I.Me.Kamon)));
        }

        /// <summary>
        /// Marks matching owned units as viewed locally, then sends the full list. For example,
        /// with ids [u1, u9] and only u1 in PlayerUnits, u1 is marked and both ids are still sent.
        /// </summary>
        public void ViewUnits(List<string> unitList)
        {
            Game.I.Me.Army.PlayerUnits.Where(x => unitList.Contains(x.Key)).Select(x => x.Value).ToList()
                .ForEach(x => x.Viewed = true);
            ServiceState.Instance.Socket.SendAction("ViewUnits", new JSONObject(Utils.ToJson(unitList)));
        }

        /// <summary>
        /// Sends Unity's SystemInfo.deviceUniqueIdentifier, which is a different source from the
        /// DeviceIdentifier.DeviceId used by CreateAccountByUniqId.
        /// </summary>
        public void Visit()
        {
            ServiceState.Instance.Socket.SendAction("Visit",
                new JSONObject(Utils.ToJson(SystemInfo.deviceUniqueIdentifier)));
        }

        /// <summary>
        /// Sends the quest id under "QuestId".
        /// </summary>
        public void ReplaceQuest(string QuestId)
        {
            var json = new JSONObject();
            json.AddField("QuestId", QuestId);
            ServiceState.Instance.Socket.SendAction("ReplaceQuest", json);
        }

        /// <summary>
        /// The name is serialized on its own as a JSON string.
        /// </summary>
        public void SetName(string userName)
        {
            ServiceState.Instance.Socket.SendAction("SetName", new JSONObject(Utils.ToJson(userName)));
        }

        /// <summary>
        /// The action type is serialized through Utils.ToJson rather than cast to int as the other
        /// enums are.
        /// </summary>
        public void DoAccountAction(AccountAction.Type actionType)
        {
            Debug.Log("send action " + actionType);
            ServiceState.Instance.Socket.SendAction("DoAccountAction", new JSONObject(Utils.ToJson(actionType)));
        }

        public void OpenChest(string chestId)
        {
            // The chest id is serialized on its own as a JSON string.
            ServiceState.Instance.Socket.SendAction("OpenChest", new JSONObject(Utils.ToJson(chestId)));
        }

        public void SteamLobbyReady()
        {
            // Emits with no payload.
            ServiceState.Instance.Socket.Emit("SteamLobbyReady");
        }

        public void SearchSteamFriendByNick(string nickname)
        {
            // Goes out under the action name "FindPlayersByNickname".
            ServiceState.Instance.Socket.SendAction("FindPlayersByNickname", new JSONObject(Utils.ToJson(nickname)));
        }

        public void GetSteamFriendListInfo(List<string> steamIds)
        {
            // The id list is serialized as a JSON array.
            ServiceState.Instance.Socket.SendAction("GetSteamFriendListInfo", new JSONObject(Utils.ToJson(steamIds)));
        }

        /// <summary>
        /// The card ids go under "CardsForSell".
        /// </summary>
        public void SellExtraCards(List<string> sellCardsIds)
        {
            var json = new JSONObject();
            json.AddField("CardsForSell", new JSONObject(Utils.ToJson(sellCardsIds)));
            ServiceState.Instance.Socket.SendAction("SellExtraCards", json);
        }

        /// <summary>
        /// Sends the unit code and the quality number.
        /// </summary>
        public void CraftUnit(string unitCode, int quality)
        {
            var json = new JSONObject();
            json.AddField("UnitCode", unitCode);
            json.AddField("Quality", quality);
            ServiceState.Instance.Socket.SendAction("CraftUnit", json);
        }

        /// <summary>
        /// Sends only the card code.
        /// </summary>
        public void CraftCard(string cardCode)
        {
            var json = new JSONObject();
            json.AddField("CardCode", cardCode);
            ServiceState.Instance.Socket.SendAction("CraftCard", json);
        }

        /// <summary>
        /// Unlike GetToken, stores nothing locally and leaves GameState.Instance.Email unchanged.
        /// </summary>
        public void CreateAccount(string email, string password)
        {
            var json = new JSONObject();
            json.AddField("email", email);
            json.AddField("password", password);
            ServiceState.Instance.Socket.SendAction("CreateAccount", json);
        }

        /// <summary>
        /// The ids are wrapped under "AchievementIds".
        /// </summary>
        public void UnlockAchievement(List<int> achievement)
        {
            var json = new JSONObject();
            var jsonArray = new JSONObject(Utils.ToJson(achievement));
            json.AddField("AchievementIds", jsonArray);
            ServiceState.Instance.Socket.SendAction("UnlockAchievement", json);
        }

        public void BuyArena()
        {
            // Emits with no payload.
            ServiceState.Instance.Socket.Emit("BuyArena");
        }

        /// <summary>
        /// The saved state is keyed by both campaign and mission, with the state object serialized
        /// under "State".
        /// </summary>
        public void SaveCampaignState(int campaignId, int missionId, CampaignSaveStruct state)
        {
            var json = new JSONObject();
            json.AddField("CampaignId", campaignId);
            json.AddField("MissionId", missionId);
            json.AddField("State", new JSONObject(Utils.ToJson(state)));
            ServiceState.Instance.Socket.SendAction("SaveCampaignState", json);
        }

        /// <summary>
        /// Only the campaign id is sent, without a mission id.
        /// </summary>
        public void RemoveCampaignState(int CampaignId)
        {
            var json = new JSONObject();
            json.AddField("CampaignId", CampaignId);
            ServiceState.Instance.Socket.SendAction("RemoveCampaignState", json);
        }

        /// <summary>
        /// Goes out under the action name "GetReplay", with the sort type as an int plus the page
        /// number.
        /// </summary>
        public void GetReplayList(ReplayMetaData.SortType sortType, int page)
        {
            var json = new JSONObject();
            json.AddField("SortType", (int) sortType);
            json.AddField("Page", page);
            ServiceState.Instance.Socket.SendAction("GetReplay", json);
        }

        /// <summary>
        /// Both enums are sent as their int values.
        /// </summary>
        public void VoteOn(string resourceId, VoteData.ResourceType resourceType, VoteData.Values value)
        {
            var json = new JSONObject();
            json.AddField("ResourceId", resourceId);
            json.AddField("ResourceType", (int) resourceType);
            json.AddField("Value", (int) value);
            ServiceState.Instance.Socket.SendAction("VoteOn", json);
        }

        /// <summary>
        /// ReplayData is serialized to JSON, compressed by Helper.CompressString, and the result is
        /// serialized again, so it arrives as one JSON string rather than an object. The metadata
        /// stays a plain object.
        /// </summary>
        public void SendReplay(ReplayMetaData replayMetaData, ReplayData replayData)
        {
            var json = new JSONObject();
            json.AddField("MetaData", new JSONObject(Utils.ToJson(replayMetaData)));
            json.AddField("ReplayData", new JSONObject(Utils.ToJson(Helper.CompressString(Utils.ToJson(replayData)))));
            ServiceState.Instance.Socket.SendAction("SaveReplay", json);
        }

        public void GetReplay(string replayId)
        {
            // Goes out under the action name "GetReplayById", with the id as a JSON string.
            ServiceState.Instance.Socket.SendAction("GetReplayById", new JSONObject(Utils.ToJson(replayId)));
        }

        public void GetReplayCount(ReplayMetaData.SortType sortType)
        {
            // Emits with no payload.
            ServiceState.Instance.Socket.Emit("GetReplayCount");
        }

        /// <summary>
        /// Serializes the whole stats object.
        /// </summary>
        public void ChangeAchievementStat(AchievementStats stats)
        {
            Debug.Log("Send achievement stats");
            ServiceState.Instance.Socket.SendAction("ChangeAchievementStats",
                new JSONObject(Utils.ToJson(stats)), false);
        }

        public void Ping()
        {
            // Clears the static SocketConnection.Ping flag before emitting, so the flag reads
            // false until something else sets it again.
            SocketConnection.Ping = false;
            ServiceState.Instance.Socket.Emit("ping");
        }

        /// <summary>
        /// The receipt string is parsed into a JSONObject, so it is embedded as JSON structure
        /// rather than as a quoted string like BoosterName.
        /// </summary>
        public void BuyBoosterForReal(string boosterName, string receipt)
        {
            var json = new JSONObject();
            json.AddField("BoosterName", boosterName);
            json.AddField("Receipt", new JSONObject(receipt));
            ServiceState.Instance.Socket.SendAction("BuyBoosterForReal", json);
        }

        public void BindUniqueIdToGooglePlay(LogInSavedData logInData, string idToken)
        {
        }

        /// <summary>
        /// Mirrors the Game Center binding: LogInData carries the saved login plus "hash", but the
        /// token goes in as a plain string under "TokenId". If either argument is null, nothing is
        /// sent.
        /// </summary>
        public void BindGooglePlayAccount(LogInSavedData logInData, string idToken)
        {
            if (logInData == null || idToken == null)
            {
                return;
            }
            var json = new JSONObject();
            var logIn = new JSONObject(Utils.ToJson(logInData));
            logIn.AddField("hash", GameState.Instance.LogInHash);
            json.AddField("LogInData", logIn);
            json.AddField("TokenId", idToken);

            ServiceState.Instance.Socket.SendAction("BindGooglePlayAccount", json);
        }

        /// <summary>
        /// Serializes the token alone, with no hash field and no null check.
        /// </summary>
        public void LoginByGooglePlayAccount(string idToken)
        {
            ServiceState.Instance.Socket.SendAction("LogInByGooglePlay",
                new JSONObject(Utils.ToJson(idToken)));
        }
    }
}
