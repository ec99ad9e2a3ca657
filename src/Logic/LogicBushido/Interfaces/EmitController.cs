/*
 * Outbound request contract. Every member returns void, so no call hands a result back to its
 * caller. It covers login and account binding, matchmaking, warband saving, the shop and crafting,
 * campaign state, quests, achievements and replays. Several login and bind calls take
 * LogInSavedData together with either a Game Center verification record or a Google Play id token
 * string.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Shop;
using static Assets.Scripts.Apple.iOSTools;
using Assets.Scripts.Tools;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface EmitController
    {
        void GetStaticData();
        void LogIn();
        /// <summary>
        /// Steam login sends a token string, whereas LogIn takes no arguments.
        /// </summary>
        void LogInBySteamId(string token);
        /// <summary>
        /// The BattleType chooses the mode to search; CancelFindGame and StopSearchGame are
        /// separate parameterless calls.
        /// </summary>
        void FindGame(BattleType battleType);
        void SendExceptions(List<string> exceptions);
        void CancelFindGame();
        void JoinedToRoom();
        void FinishBattle();
        /// <summary>
        /// Units, paints and cards are each saved per WarbandData.WarbandType through their own
        /// call.
        /// </summary>
        void SaveWarbandUnits(WarbandData.WarbandType warbandType, List<WarbandData.WarbandUnit> unitsUniqId);
        void SaveWarbandPaints(WarbandData.WarbandType warbandType, PaintSetData paints);
        void UserCheckQuestConditions(QuestConditionType conditionType, int counter);
        void SaveWarbandCards(WarbandData.WarbandType warbandType, List<string> cards);
        void SaveGameSettings(GameSettings settings);
        void SwitchWarband(int warbandId);
        void SaveCampaignProgress(RoomBushido.SingleGameData roomData);
        void ResetCampaignProgress(int campaignId);
        void SaveSelectedCampaign(int selectedCampaign);
        /// <summary>
        /// TypePurchase chooses coins or real money; BuyBoosterForReal instead sends the booster
        /// name and a receipt string.
        /// </summary>
        void BuyBooster(string boosterId, TypePurchase typePurchase);
        void BuyBoosterForReal(string boosterName, string receipt);
        void ActivateBooster(string boosterId);
        /// <summary>
        /// Selling and breaking both identify the item by its id string plus its GameItem.Type.
        /// </summary>
        void SellItem(string itemId, GameItem.Type type);
        void BreakItem(string itemId, GameItem.Type type);
        void GetToken(string email, string password);
        void StopSearchGame();
        void LogOut();
        void SendReview(string subject, string message);
        void SetKamon();
        void ViewUnits(List<string> unitList);
        void Visit();
        void SellCollection(List<string> preorderedUnits, GameItem.Type unit);
        void ReplaceQuest(string QuestId);
        void SetName(string userName);
        void DoAccountAction(AccountAction.Type actionType);
        void OpenChest(string chestId);
        void SteamLobbyReady();
        void SearchSteamFriendByNick(string nickname);
        void GetSteamFriendListInfo(List<string> steamIds);
        void SellExtraCards(List<string> sellCardsIds);
        void CraftUnit(string unitCode, int quality);
        void CraftCard(string cardCode);
        /// <summary>
        /// Achievements are sent as a list of ints, not as Achievement enum values.
        /// </summary>
        void UnlockAchievement(List<int> achievement);
        void BuyArena();
        void CreateAccount(string email, string password);
        /// <summary>
        /// Campaign state is saved per campaign and mission id, but RemoveCampaignState takes the
        /// campaign id alone.
        /// </summary>
        void SaveCampaignState(int CampaignId, int MissionId, CampaignSaveStruct State);
        void RemoveCampaignState(int CampaignId);
        /// <summary>
        /// Replay listing is paged by page number within a sort type; GetReplayCount takes the same
        /// sort type.
        /// </summary>
        void GetReplayList(ReplayMetaData.SortType sortType, int page);
        void VoteOn(string resourceId, VoteData.ResourceType resourceType, VoteData.Values value);
        void SendReplay(ReplayMetaData replayMetaDatam, ReplayData replayData);
        void GetReplay(string replayId);
        void GetReplayCount(ReplayMetaData.SortType sortType);
        void LoginByUniqId(LogInSavedData savedData);
        void ChangeAchievementStat(AchievementStats stats);
        void CreateAccountByUniqId();
        void Ping();
        /// <summary>
        /// The Game Center calls pass a VerificationPlayerData, while the Google Play calls pass an
        /// id token string instead.
        /// </summary>
        void LoginByGameCenter(VerificationPlayerData verificationData);
        void BindGameCenterAccount(LogInSavedData logInData, VerificationPlayerData verificationData);
        void BindUniqueIdToGameCenter(LogInSavedData logInData, VerificationPlayerData verificationData);
        void BindUniqueIdToGooglePlay(LogInSavedData logInData, string idToken);
        void BindGooglePlayAccount(LogInSavedData logInData, string idToken);
        void LoginByGooglePlayAccount(string idToken);
    }
}
