/*
 * Static level table with a max level, and the reward data for an account level.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class AccountStaticData
    {
        public int MaxLevel;
        public Dictionary<int, LevelInfo> Levels;

		public LevelInfo GetLevelInfo(int level)
		{
			// Clamps only from above, e.g. with 30 entries level 35 reads Levels[30], so it relies
			// on keys numbered up to Count.
			level = level <= Levels.Count ? level : Levels.Count;
			return Levels [level];
		}
    }

    public class AccountLevelRewardData
    {
        public int Coins;
        public int UnitSlots;
        public int Warpoints;
        public int Cards;
        public string ChestId;
    }
}
