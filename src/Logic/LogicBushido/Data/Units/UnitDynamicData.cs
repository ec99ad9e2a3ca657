/*
 * Per-instance state of one owned unit (experience, quality, extra stats, added cards) that is
 * combined with the static UnitData found in Game.I.Config under UnitCode. Level is derived from
 * Experience and the tier's leveling table and capped by Quality; card, ability and stat getters
 * build on Level or Quality. Getters that need config throw NoConfigException when it is null,
 * except AllCardsId and AllAbilitiesId, which return an empty list. Only members marked
 * JsonProperty are serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Newtonsoft.Json;

namespace Assets.Logic.LogicBushido.Data.Units
{
    /// <summary>
    /// OptIn means derived properties such as Level are never written, while the private added-card
    /// list is.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UnitDynamicData : ICloneable
    {
        [JsonProperty] public Dictionary<string, int> UnitExtraStats = new Dictionary<string, int>();
        /// <summary>
        /// Card ids attached to this unit alone; duplicates are allowed and they are appended last
        /// in AvailableCardIds.
        /// </summary>
        [JsonProperty] private List<string> _addedUnitAbilities = new List<string>();

        [JsonProperty] public int Experience;

        /// <summary>
        /// Its integer value serves as the level cap throughout this class.
        /// </summary>
        [JsonProperty] public Quality Quality;

        [JsonProperty] public string UniqId;

        [JsonProperty] public string UnitCode;

        [JsonProperty] public bool Viewed;

        [JsonProperty] public int Position;

        public object Clone()
        {
            // Viewed and Position are not copied, so the clone has false and 0; the dictionary and
            // list are copied, not shared.
            var dynamicData = new UnitDynamicData
            {
                Experience = Experience,
                Quality = Quality,
                UniqId = UniqId,
                UnitCode = UnitCode,
                UnitExtraStats = new Dictionary<string, int>(UnitExtraStats),
                _addedUnitAbilities = new List<string>(_addedUnitAbilities)
            };
            return dynamicData;
        }

        public int Level
        {
            get
            {
                if (Game.I.Config != null)
                {
                    // Takes the last threshold, in enumeration order, that Experience reaches;
                    // with thresholds {1:0, 2:100, 3:250} and Experience 180, levels 1 and 2 match
                    // and 2 is chosen. Last throws if Experience is below every threshold.
                    var level = Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[UnitCode].Tier].ExpNeedForLevel
                        .Last(x => x.Value <= Experience)
                        .Key;
                    // Returns the smaller of the computed level and Quality, so with Quality 1 the
                    // example above yields 1.
                    return (int) (level <= (int) Quality ? (Quality) level : Quality);
                }
                else
                {
                    var exception = new NoConfigException();
                    throw exception;
                }
            }
        }

        public List<string> AvailableCardIds
        {
            get
            {
                if (Game.I.Config != null)
                {
                    var cardIds = new List<string>(Game.I.Config.Units[UnitCode].CardsId);
                    // Order is base cards, upgrade cards whose level key is at or below Level,
                    // class cards, then added cards; duplicates are kept. The config entry's
                    // UpgradeCardsId must not be null here.
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].UpgradeCardsId
                        .Where(x => x.Key <= Level)
                        .Select(x => x.Value));
                    cardIds.AddRange(Game.I.Config.ClassDatas[Game.I.Config.Units[UnitCode].UnitClass].CardsId);
                    cardIds.AddRange(_addedUnitAbilities);
                    return cardIds;
                }
                else
                {
                    var exception = new NoConfigException();
                    throw exception;
                }
            }
        }

        public void AddExtraStat(string stat, int value)
        {
            if (UnitExtraStats.ContainsKey(stat))
            {
                // Values accumulate, so a negative value lowers an existing extra stat.
                UnitExtraStats[stat] += value;
            }
            else
            {
                UnitExtraStats.Add(stat, value);
            }
        }

        public void AddUnitCard(string cardId)
        {
            // GetTokenCount counts these entries, duplicates included.
            _addedUnitAbilities.Add(cardId);
        }

        public int GetTokenCount()
        {
            return _addedUnitAbilities.Count;
        }

        public void RemoveUnitCard(string cardId)
        {
            // Removes only the first matching occurrence; an absent id leaves the list unchanged.
            _addedUnitAbilities.Remove(cardId);
        }

        public int ExpNeedForNextLevel
        {
            get
            {
                // At the cap there is no next level, so 0 is returned; reading Level also throws
                // NoConfigException before config is touched below.
                if (Level == (int) Quality)
                {
                    return 0;
                }
                // With thresholds 100 for level 2 and 250 for level 3, a level-2 unit needs 150;
                // First throws if the table has no entry for Level + 1.
                var nextExp = Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[UnitCode].Tier].ExpNeedForLevel
                    .First(x => x.Key == Level + 1)
                    .Value;
                var currentExp = Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[UnitCode].Tier].ExpNeedForLevel
                    .First(x => x.Key == Level)
                    .Value;
                return nextExp - currentExp;
            }
        }

        public int ExpOnCurrentLevel
        {
            get
            {
                if (Level == (int) Quality)
                {
                    return 0;
                }
                var currentExp = Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[UnitCode].Tier].ExpNeedForLevel
                    .First(x => x.Key == Level)
                    .Value;
                // With Experience 180 at a level whose threshold is 100, this gives 80; a negative
                // difference falls back to the full span to the next level.
                return Experience - currentExp >= 0 ? Experience - currentExp : ExpNeedForNextLevel;
            }
        }

        public List<string> AllCardsId
        {
            get
            {
                // Uses Quality instead of Level, so it lists every base and upgrade card reachable
                // at the unit's cap, excluding class and added cards.
                var cardIds = new List<string>();
                if (Game.I.Config != null)
                {
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].CardsId);
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].UpgradeCardsId
                        .Where(x => x.Key <= (int) Quality)
                        .Select(x => x.Value));
                }
                return cardIds;
            }
        }

        public List<AbilityType> AvailableAbilityIds
        {
            get
            {
                if (Game.I.Config != null)
                {
                    // Same order as AvailableCardIds (base, level-unlocked upgrades, class
                    // entries) but with no per-unit additions.
                    var cardIds = new List<AbilityType>(Game.I.Config.Units[UnitCode].AbilityId);
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].UpgradeAbilityId
                        .Where(x => x.Key <= Level)
                        .Select(x => x.Value));
                    cardIds.AddRange(Game.I.Config.ClassDatas[Game.I.Config.Units[UnitCode].UnitClass].AbilityId);
                    return cardIds;
                }
                else
                {
                    var exception = new NoConfigException();
                    throw exception;
                }
            }
        }

        public List<AbilityType> AllAbilitiesId
        {
            get
            {
                // Mirrors AllCardsId for abilities: base plus every upgrade up to Quality, empty
                // when config is null.
                var cardIds = new List<AbilityType>();
                if (Game.I.Config != null)
                {
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].AbilityId);
                    cardIds.AddRange(Game.I.Config.Units[UnitCode].UpgradeAbilityId
                        .Where(x => x.Key <= (int) Quality)
                        .Select(x => x.Value));
                }
                return cardIds;
            }
        }

        public int GetStat(string stat)
        {
            if (Game.I.Config != null)
            {
                // Sums base stat, a config bonus keyed by stat name plus level (Armor at level 3
                // reads "Armor3") and this unit's own extra; base 2 + bonus 1 + extra 1 gives 4.
                // The base lookup throws if the stat is absent.
                return Game.I.Config.Units[UnitCode].Stats[stat] +
                       (!Game.I.Config.UnitExtraStats.ContainsKey(stat + Level)
                           ? 0
                           : Game.I.Config.UnitExtraStats[stat + Level]) +
                       (!UnitExtraStats.ContainsKey(stat) ? 0 : UnitExtraStats[stat]);
            }
            else
            {
                var exception = new NoConfigException();
                throw exception;
            }
        }

        public int GetMaxStat(string stat)
        {
            if (Game.I.Config != null)
            {
                // Like GetStat but keyed by Quality instead of Level and without this unit's own
                // extras.
                return Game.I.Config.Units[UnitCode].Stats[stat] +
                       (!Game.I.Config.UnitExtraStats.ContainsKey(stat + (int) Quality)
                           ? 0
                           : Game.I.Config.UnitExtraStats[stat + (int) Quality]);
            }
            else
            {
                var exception = new NoConfigException();
                throw exception;
            }
        }
    }
}
