/*
 * Holds game configuration: limits, prices, colors and catalogs of units, cards, effects, map
 * objects and other static data keyed by name or number. The constructor sets a few defaults and
 * creates some collections, while the rest stay null until assigned. InitConfig runs lazily on the
 * first GetColor, GetModificator or GetMapObjectByName call and copies each dictionary key into
 * its value's name field. The unit card and ability helpers combine lists from a unit entry, its
 * upgrades and its class, and do not trigger InitConfig.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Data.Cards;
    using Assets.Logic.LogicBushido.Data.Shop;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Interfaces;
    using Assets.Logic.LogicBushido.Map;

    public class ConfigData
    {
        public int PlayerStartMoney;
        public int MaxWarbandsCount;

        public int ROffset;

        public int DefaultWarbandSlotCount;
        public int MaxWarbandCardsCount;

        public int MaxWarPoints;

        public int MaxWarbandUnitsCount;

        public int WarpointExperienceRatio;

        public Dictionary<string, PaintData> Paints;

        public Dictionary<string, UnitModificatorData> UnitsModificators;
        public Dictionary<string, UnitData> Units;

        public List<AbilityType> GlobalAbilities;
        public List<AbilityType> AbilitiesNotAttack;
        public Dictionary<string, CardStatic> Cards;

        public Dictionary<string, Effect> Effects;

        public Dictionary<int, AchievementData> Achievements;

        public int RatingFightsCount;
        public RatingData RatingSettings;

        public LocalizationData Localization;

        public Dictionary<string, int> DefaultPlayerArmy;

        public Dictionary<int, int> UnitCardCount;

        public Dictionary<string, int> UnitExtraStats;

        public Dictionary<int, string> UnitQualityColors;

        public Dictionary<int, string> QualityTextColors;

        public Dictionary<Quality, Dictionary<int, int>> UnitSellPrice;
        public Dictionary<Quality, int> CardSellPrice;

        public Dictionary<int, Dictionary<Quality, int>> UnitBreakPrice;
        public Dictionary<Quality, int> UnitBreakLevelCoef;
        public Dictionary<Quality, int> CardBreakPrice;

        public Dictionary<Quality, int> CardCraftPrice;
        public Dictionary<int, Dictionary<Quality, int>> UnitCraftPrice;

        public Dictionary<string, int> CampaignShopPrices;

        public Dictionary<UnitClasses, UnitClassData> ClassDatas;
        public List<BoosterData> Boosters;
        public AccountStaticData Account;

        public Dictionary<string, MapObject> MapObjects;

        public Dictionary<int, LevelingInfo> UnitLevelingInfo;

        public List<KamonData> Kamons;
        public int MaxUniqWarbandCards;

        public int MaxLengthUserName;

        public List<WarbandSlotInfo> WarbandSlotsInfo;

        public int MinCardsCount;

        public List<Emotion> Emotions;

        public List<LeagueData> Leagues;

        public int EmotionTimeout;

        public int MaxCoinsRewarCountOnDay;

        public int WinStreakCount;

        public StaticValidData ValidDataInfo;

        public int TutorialCampaignId;

        public int RoundTimeout = 130;

        public int RangeHexesForMinusCube = 5;

        /// <summary>
        /// Set by InitConfig, so the lazy getters below run it only on their first use; a new
        /// instance starts with false.
        /// </summary>
        private bool _isConfigInit;

        /// <summary>
        /// Sets start money to 100, three warbands and 15 rating fights, and creates the listed
        /// collections; Cards, Effects, ClassDatas and the price tables are not created here.
        /// </summary>
        public ConfigData()
        {
            this._isConfigInit = false;
            this.Paints = new Dictionary<string, PaintData>();
            this.PlayerStartMoney = 100;
            this.MaxWarbandsCount = 3;
            this.Units = new Dictionary<string, UnitData>();
            this.RatingFightsCount = 15;
            this.RatingSettings = new RatingData();
            this.Localization = new LocalizationData();
            this.DefaultPlayerArmy = new Dictionary<string, int>();
            this.UnitsModificators = new Dictionary<string, UnitModificatorData>();
            this.MapObjects = new Dictionary<string, MapObject>();
            this.Boosters = new List<BoosterData>();
            this.Kamons = new List<KamonData>();
            this.QualityTextColors = new Dictionary<int, string>();
            this.Leagues = new List<LeagueData>();
        }

        /// <summary>
        /// Looks up a paint by name, falling back to the first entry in the dictionary's
        /// enumeration order when the name is absent. An empty Paints makes First throw
        /// InvalidOperationException.
        /// </summary>
        public PaintData GetColor(string name)
        {
            if (!this._isConfigInit)
            {
                this.InitConfig();
            }

            if (!this.Paints.ContainsKey(name))
            {
                return this.Paints.First().Value;
            }

            return this.Paints[name];
        }

        /// <summary>
        /// Writes each dictionary key into its value, so every UnitModificatorData.Name and
        /// UnitData.UnitCode equals the key it is stored under; running it again rewrites the same
        /// values. Entries added after the first lazy run are not named unless this is called
        /// again.
        /// </summary>
        public void InitConfig()
        {
            this._isConfigInit = true;
            foreach (KeyValuePair<string, UnitModificatorData> pair in this.UnitsModificators)
            {
                pair.Value.Name = pair.Key;
            }

            foreach (KeyValuePair<string, UnitData> pair in this.Units)
            {
                pair.Value.UnitCode = pair.Key;
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public UnitModificatorData GetModificator(string modificatorName)
        {
            if (!this._isConfigInit)
            {
                this.InitConfig();
            }
            return !UnitsModificators.ContainsKey(modificatorName) ? null : UnitsModificators[modificatorName];
        }

        public MapObject GetMapObjectByName(string name)
        {
            if (!this._isConfigInit)
            {
                this.InitConfig();
            }
            return !MapObjects.ContainsKey(name) ? null : MapObjects[name];
        }

        /// <summary>
        /// Starts from the CardsId list of the unit entry read through Game.I.Config, then appends
        /// this instance's upgrade card ids and the card ids of the unit's class. Duplicates are
        /// kept, and an unknown unit code or class throws KeyNotFoundException.
        /// </summary>
        public List<string> GetUnitCardIds(string UnitCode)
        {
            List<string> result = new List<string>(Game.I.Config.Units[UnitCode].CardsId);
            result.AddRange(Units[UnitCode].UpgradeCardsId.Values);
            result.AddRange(ClassDatas[Units[UnitCode].UnitClass].CardsId);
            return result;
        }

        /// <summary>
        /// Like GetUnitCardIds but with only the unit's own and upgrade cards, leaving out its
        /// class cards.
        /// </summary>
        public IEnumerable<string> GetAllUnitCards(string UnitCode)
        {
            List<string> result = new List<string>();
            result.AddRange(Units[UnitCode].CardsId);
            result.AddRange(Units[UnitCode].UpgradeCardsId.Values);
            return result;
        }

        /// <summary>
        /// Same shape as GetUnitCardIds for abilities: the unit's abilities, then its upgrade
        /// abilities, then its class abilities, with duplicates kept.
        /// </summary>
        public List<AbilityType> GetUnitAbilities(string UnitCode)
        {
            List<AbilityType> result = new List<AbilityType>(Game.I.Config.Units[UnitCode].AbilityId);
            result.AddRange(Units[UnitCode].UpgradeAbilityId.Values);
            result.AddRange(ClassDatas[Units[UnitCode].UnitClass].AbilityId);
            return result;
        }

        /// <summary>
        /// Unit and upgrade abilities only, without class abilities.
        /// </summary>
        public List<AbilityType> GetAllUnitAbilities(string UnitCode)
        {
            List<AbilityType> result = new List<AbilityType>();
            result.AddRange(Units[UnitCode].AbilityId);
            result.AddRange(Units[UnitCode].UpgradeAbilityId.Values);
            return result;
        }
    }
}
