/*
 * Arena settings: a battle limit, a coin entrance fee, chest rewards keyed by win count, and
 * warband limits on units, quality, cards and warpoints. HaveLegendUnitToArena checks the player's
 * army against the config unit table.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Data
{
	public class ArenaData
	{
		public int MaxBattleCount;
		public Cost EntranceFee;
		public List<Reward> VictoryRewards;
		public WarbandConditions BattleConditions;

		public class WarbandConditions
		{
			public int MaxUnitCount;
			public int MinUnitQuality;
			public int MaxCardCount;
			public int MaxWarpointsCount;
		}

		public class Cost
		{
			public int Coins;
		}

		public class Reward
		{
			public int WinCount;
			public string ChestId;
		}

        /// <summary>
        /// Sums the config Tier of each Legend-quality unit in the player's army and is true only
        /// above 9: tiers 4+3+3=10 pass, 3+3+3=9 fail.
        /// </summary>
        public static bool HaveLegendUnitToArena()
        {
            int countTier = 0;
            foreach (UnitDynamicData unit in Game.I.Me.Army.PlayerUnits.Values)
            {
                if (unit.Quality == Quality.Legend)
                {
                    countTier += Game.I.Config.Units[unit.UnitCode].Tier;
                }
            }
            if (countTier > 9)
            {
                return true;
            }
            return false;
        }
	}
}
