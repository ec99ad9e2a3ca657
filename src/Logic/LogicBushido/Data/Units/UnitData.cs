/*
 * Static definition of a unit type: name, description, flags, string-keyed stats, tier,
 * durability, class, base abilities and cards, and level-keyed upgrade entries. The constructor
 * guarantees non-null ability and card lists and a seeded stat table. Clone produces an instance
 * that shares nothing mutable except Stats.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Data.Units
{
    public class UnitData : ICloneable
    {
        public string Name;
        public string Description;
        public string UnitCode;
        public bool IgnoreForBooster;
        public bool IsRange;

        /// <summary>
        /// Keys are UnitStatE constants; the constructor seeds Toughness, Armor, Agility and
        /// WarPoints at 0, while Mastery and Reload are not seeded.
        /// </summary>
        public Dictionary<string, int> Stats;
        public int Tier;
        public int MaxDurability;
        public UnitClasses UnitClass;

        public int Durability;

        public List<AbilityType> AbilityId;
        public List<string> CardsId;

        //для апгрейда юнита
        public Dictionary<int, AbilityType> UpgradeAbilityId;
        /// <summary>
        /// Keyed by level; UnitDynamicData includes an entry once its key is at or below the unit's
        /// level. The constructor leaves both upgrade maps null, and Clone keeps null as null.
        /// </summary>
        public Dictionary<int, string> UpgradeCardsId;

        public UnitData()
        {
            AbilityId = new List<AbilityType>();
            CardsId = new List<string>();
            Stats = new Dictionary<string, int>()
            {
                {UnitStatE.Toughness, 0},
                {UnitStatE.Armor, 0},
                {UnitStatE.Agility, 0},
                {UnitStatE.WarPoints, 0}
            };
        }

        public object Clone()
        {
            // Stats is assigned by reference, so the clone and the original share one dictionary
            // and a stat edit on either shows in both; the upgrade maps are copied.
            var newUnit = new UnitData()
            {
                UnitCode = UnitCode,
                Name = Name,
                Durability = Durability,
                MaxDurability = MaxDurability,
                Description = Description,
                Tier = Tier,
                Stats = Stats,
                IsRange = IsRange,
                IgnoreForBooster = IgnoreForBooster,
                UnitClass = UnitClass,
                UpgradeAbilityId = UpgradeAbilityId != null ? new Dictionary<int, AbilityType>(UpgradeAbilityId) : null,
                UpgradeCardsId = UpgradeCardsId != null ? new Dictionary<int, string>(UpgradeCardsId) : null,
            };
            // The new instance's constructor already made empty lists, so AddRange copies entries
            // instead of sharing the source lists.
            newUnit.AbilityId.AddRange(AbilityId);
            newUnit.CardsId.AddRange(CardsId);
            return newUnit;
        }

        /// <summary>
        /// String keys used both for UnitData.Stats and for the extra-stat tables read by
        /// UnitDynamicData.
        /// </summary>
        public static class UnitStatE
        {
            public const string Toughness = "Toughness";
            public const string WarPoints = "WarPoints";
            public const string Armor = "Armor";
            public const string Agility = "Agility";
            public const string Mastery = "Mastery";
            public const string Reload = "Reload";
        }
    }
}
