/*
 * Provides an EmitController in which every method has an empty body. Each call returns at once,
 * whatever its arguments, without reading them, changing state or raising an error. No member
 * keeps or shares data, so the methods can be called in any order, any number of times, wherever
 * an EmitController is expected.
 */
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using static Assets.Scripts.Apple.iOSTools;
using Assets.Scripts.Tools;
using System;
using System.Collections.Generic;

namespace Assets.Bot
{
	/// <summary>
	/// Holds no fields, so separate instances behave identically and need no setup or teardown.
	/// </summary>
	public class EmptyEmitter : EmitController
	{
		public EmptyEmitter()
		{
		}

		/// <summary>
		/// The account binding and login calls below do nothing, so no session, account or callback
		/// results from them, and a null LogInSavedData or VerificationPlayerData is accepted.
		/// </summary>
		public void BindUniqueIdToGameCenter(LogInSavedData logInData, VerificationPlayerData verificationData)
		{
		}

		public void LoginByUniqId(LogInSavedData savedData)
		{
		}

		public void CreateAccountByUniqId()
		{

		}

		public void LoginByGameCenter(VerificationPlayerData verificationData)
		{
		}

		public void BindGameCenterAccount(LogInSavedData logInData, VerificationPlayerData verificationData)
		{
		}

		public void GetStaticData()
		{
		}

		public void LogIn()
		{
		}

		/// <summary>
		/// The token is neither checked nor stored, so an empty or null string behaves the same as
		/// any other.
		/// </summary>
		public void LogInBySteamId(string token)
		{
		}

		/// <summary>
		/// No search is queued, so CancelFindGame and StopSearchGame called afterwards also have
		/// nothing to undo.
		/// </summary>
		public void FindGame(BattleType battleType)
		{
		}

		/// <summary>
		/// Passing null or an empty list is harmless, since the list is never enumerated.
		/// </summary>
		public void SendExceptions(List<string> exceptions)
		{
		}

		public void CancelFindGame()
		{
		}

		public void JoinedToRoom()
		{
		}

		public void FinishBattle()
		{
		}

		public void SaveWarbandPaints(WarbandData.WarbandType warbandType, PaintSetData paints)
		{
		}

		public void UserCheckQuestConditions(QuestConditionType conditionType, int counter)
		{
		}

		public void SaveWarbandCards(WarbandData.WarbandType warbandType, List<string> cards)
		{
		}

		public void SaveGameSettings(GameSettings settings)
		{
		}

		public void SwitchWarband(int warbandId)
		{
		}

		public void SaveCampaignProgress(RoomBushido.SingleGameData roomData)
		{
		}

		public void ResetCampaignProgress(int campaignId)
		{
		}

		public void SaveSelectedCampaign(int selectedCampaign)
		{
		}

		/// <summary>
		/// Purchase, sale, crafting and chest calls change no inventory or currency, and the
		/// TypePurchase and GameItem.Type values are ignored.
		/// </summary>
		public void BuyBooster(string boosterId, TypePurchase typePurchase)
		{
		}
		public void BuyPack(string boosterId, TypePurchase typePurchase)
		{
		}

		public void ActivateBooster(string boosterId)
		{
		}

		public void SellItem(string itemId, GameItem.Type type)
		{
		}

		public void BreakItem(string itemId, GameItem.Type type)
		{
		}

		public void GetToken(string email, string password)
		{
		}

		public void StopSearchGame()
		{
		}

		public void LogOut()
		{
		}

		public void SendReview(string subject, string message)
		{
		}

		public void SetKamon()
		{
		}

		public void ViewUnits(List<string> unitList)
		{
		}

		public void Visit()
		{
		}

		public void SellCollection(List<string> preorderedUnits, GameItem.Type unit)
		{
		}

		public void ReplaceQuest(string QuestId)
		{
		}

		public void SaveWarbandUnits(WarbandData.WarbandType warbandType, List<WarbandData.WarbandUnit> unitsUniqId)
		{
		}

		public void SetName(string userName)
		{
		}

		public void DoAccountAction(AccountAction.Type actionType)
		{
		}

		public void OpenChest(string chestId)
		{
		}

		public void SteamLobbyReady()
		{
		}

		public void SearchSteamFriendByNick(string nickname)
		{
		}

		public void GetSteamFriendListInfo(List<string> steamIds)
		{
		}

		public void SellExtraCards(List<string> sellCardsIds)
		{
		}

		public void CraftUnit(string unitCode, int quality)
		{
		}

		public void CraftCard(string cardCode)
		{
		}

		public void CreateAccount(string email, string password)
		{
		}

		public void UnlockAchievement(List<int> achievement)
		{
		}

		public void BuyArena()
		{
		}

		public void SaveCampaignState(int CampaignId, int MissionId, CampaignSaveStruct State)
		{
		}

		public void RemoveCampaignState(int CampaignId)
		{
		}

		/// <summary>
		/// Replay queries produce nothing, so the sort type and page number may take any value,
		/// including negatives.
		/// </summary>
		public void GetReplayList(ReplayMetaData.SortType sortType, int page)
		{
		}

		public void VoteOn(string resourceId, VoteData.ResourceType resourceType, VoteData.Values value)
		{
		}

		public void SendReplay(ReplayMetaData replayMetaDatam, ReplayData replayData)
		{
		}

		public void GetReplay(string replayId)
		{
		}

		public void GetReplayCount(ReplayMetaData.SortType sortType)
		{
		}

		public void ChangeAchievementStat(AchievementStats stats)
		{
		}

		/// <summary>
		/// Returns immediately, so timing this call measures no round trip.
		/// </summary>
		public void Ping()
		{
		}

		public void BuyBoosterForReal(string boosterName, string receipt)
		{
		}

        /// <summary>
        /// The Google Play idToken is ignored here as in the other login methods, so repeated calls
        /// leave nothing bound.
        /// </summary>
        public void BindUniqueIdToGooglePlay(LogInSavedData logInData, string idToken)
        {
        }

        public void BindGooglePlayAccount(LogInSavedData logInData, string idToken)
        {
        }

        public void LoginByGooglePlayAccount(string idToken)
        {
        }
    }
}
