/*
 * Holds a player's account state: currencies, level, army, deck, warbands, campaigns, quests and
 * achievement data. Coins go through SetCoins, which also reports gains to the achievement system.
 * Money is checked by CanBuy and spent by Buy. Warpoints, UnitSlots and CardsCount are summed from
 * level rewards in Game.I.Config. The unit lookups search Army.PlayerUnits by UniqId.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.DailyQuests;
using System;

#pragma warning disable 109
namespace Assets.Logic.LogicBushido.Data
{
	public class PlayerData
	{
        /// <summary>
        /// Creates most sub-objects and lists, but Quests, Friends, GameSettings and Arena stay
        /// null until assigned.
        /// </summary>
        public PlayerData()
        {
            Inventory = new InventoryData();
            Army = new ArmyData();
            Warbands = new WarbandsData();
            Deck = new OrderDeck();
            FightsWinLooseHistrory = new List<int>();
            Campaigns = new List<PlayerCampaignData>();
            Kamon = new PlayerKamonData();
            Actions = new List<AccountAction>();
            ArenaWarband = new WarbandData();
            PVEWarband = new WarbandData();
            AchievementsStats = new AchievementStats();
            AchievementReward = new List<int>();
        }

        public string GameCenterPlayerId = string.Empty;
        public string UserId;
        public int Level;
        public int Experience;
        /// <summary>
        /// The private setter with JsonProperty lets JSON restore the value while other code can
        /// change it only through SetCoins.
        /// </summary>
        [JsonProperty]
        public int Coins { get; private set; }
        [JsonProperty]
        public int Dust { get; private set; }
        public GameSettings GameSettings;
        public List<int> AchievementReward;
        public ArenaDataDynamic Arena;

        /// <summary>
        /// Only increases are reported to achievements. Going from 100 to 150 records 50 under
        /// _coinsGet, and going from 150 to 100 records nothing.
        /// </summary>
        public void SetCoins(int newValue)
        {
            int rez = newValue - Coins;

            if (rez > 0)
            {
                GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._coinsGet, rez);
            }

            Coins = newValue;
        }
        public void SetDust(int newValue)
        {
            Dust = newValue;
        }



        public string UserName;
        public DateTime RegisterTime;
        public DateTime LastLoginTime;
        public TimeSpan TimeInGame;
        public List<PlayerQuests> Quests;


        /// <summary>
        /// A balance separate from Coins; CanBuy and Buy read and spend only this field.
        /// </summary>
        public int Money;
        public InventoryData Inventory;
        public ArmyData Army;

        /// <summary>
        /// Колода
        /// </summary>
        public OrderDeck Deck;

        /// <summary>
        /// Войнства
        /// </summary>
        public WarbandsData Warbands;

        /// <summary>
        /// Арена
        /// </summary>
        public WarbandData ArenaWarband;
        //Выбранный для арены отряд

        public WarbandData PVEWarband;

        /// <summary>
        /// Кампания
        /// </summary>
        public Dificulty CampaignDificulty;

        public int Rating;
        public List<int> FightsWinLooseHistrory;
        public int SelectedWarbandId;
        public int SelectedCampaignId;
        public DateTime LastDailyQuestReplaceDate;
        public DateTime LastDailyQuestUpdateDate;
        public int RatingPoints;
        public List<PlayerCampaignData> Campaigns;
        public PlayerKamonData Kamon;
        public List<FriendPlayerDataGetter> Friends;
        public List<AccountAction> Actions;

        public int WinCountStreak;
        public int WinCount;
        public DateTime LastBattleTime;
        public AchievementStats AchievementsStats;

        /// <summary>
        /// Whole days between registration and last login, with any part day dropped; 1.9 days
        /// gives 1.
        /// </summary>
        public long DaysInGame
        {
            get { return (LastLoginTime - RegisterTime).Days; }
        }

        public bool CanBuy(int price)
        {

            return price <= Money;
        }

        /// <summary>
        /// Does nothing when price exceeds Money, and gives no sign of whether the purchase
        /// happened.
        /// </summary>
        public void Buy(int price)
        {
            if (CanBuy(price))
            {
                Money -= price;
            }
        }

        /// <summary>
        /// Moves to the next enum value by its int, and wraps to Normal when the next int would
        /// reach the count of values. With 3 values and the current at 2, 3 &gt; 3 is false, so the
        /// result is Normal.
        /// </summary>
        public Dificulty NextDificulty()
        {
            if (Enum.GetValues(typeof(Dificulty)).Length > (int)CampaignDificulty + 1)
                CampaignDificulty = CampaignDificulty + 1;
            else
                CampaignDificulty = Dificulty.Normal;
            return CampaignDificulty;
        }

        /// <summary>
        /// Finds the unit by UniqId with First, which throws InvalidOperationException when no unit
        /// matches; the other unit lookups below work the same way.
        /// </summary>
        public int GetStatForUnit(string uniqId, string stat)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).GetStat(stat);
        }

        public int GetMaxStatForUnit(string uniqId, string stat)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).GetMaxStat(stat);
        }

        public List<string> GetUnitCardIds(string uniqId)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).AvailableCardIds;
        }

        public List<string> GetAllUnitCards(string uniqId)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).AllCardsId;
        }

        public List<AbilityType> GetUnitAbilities(string uniqId)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).AvailableAbilityIds;
        }

        public List<AbilityType> GetAllUnitAbilities(string uniqId)
        {
            return Army.PlayerUnits.Values.First(x => x.UniqId.Equals(uniqId)).AllAbilitiesId;
        }

        /// <summary>
        /// Sums the Warpoints reward of every configured level at or below Game.I.Me.Level, which
        /// is not necessarily this object's Level. At level 3, levels 1 to 3 that are in the config
        /// all count.
        /// </summary>
        public int Warpoints
        {
            get
            {
                return Game.I.Config.Account.Levels.Where(x => x.Key <= Game.I.Me.Level).Sum(x => x.Value.Reward.Warpoints);
            }
        }

        public int UnitSlots
        {
            get
            {
                return Game.I.Config.Account.Levels.Where(x => x.Key <= Game.I.Me.Level).Sum(x => x.Value.Reward.UnitSlots);
            }
        }

        public int CardsCount
        {
            get
            {
                return Game.I.Config.Account.Levels.Where(x => x.Key <= Game.I.Me.Level).Sum(x => x.Value.Reward.Cards);
            }
        }

        /// <summary>
        /// Adds one campaign entry with id 0, so a new offline player starts with a single campaign
        /// record.
        /// </summary>
        public static PlayerData CreateOfflinePlayer()
        {
            var player = new PlayerData();
            var classicCampaign = new PlayerCampaignData ();
            classicCampaign.CampaignId = 0;
            player.Campaigns.Add (classicCampaign);
            return player;
        }

    }
}
#pragma warning restore 109
