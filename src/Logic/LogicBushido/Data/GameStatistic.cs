/*
 * Counts what happened in a match: turns, rounds, morale generated and used, orders and unit cards
 * used, and per-card and per-unit tallies. AddCard and AddUnits increment the tallies, keyed by
 * card StaticId and unit UnitCode.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Data
{
    public class GameStatistic
    {
        public int CountTurn;
        public int CountRound;
        public int CountMoralGenerated;
        public int CountMoralUsed;
        public int CountOrderUsed;
        public int CountUnitCardUsed;


        public Dictionary<string, int> CardUsed;
        public Dictionary<string, int> UnitUsed;

        public GameStatistic()
        {
            CardUsed = new Dictionary<string, int>();
            UnitUsed = new Dictionary<string, int>();
        }

        /// <summary>
        /// Copies the counters and builds new dictionaries, so changing the copy's tallies does not
        /// change the original's.
        /// </summary>
        public GameStatistic Clone()
        {
            var stats = new GameStatistic();
            stats.CountTurn = this.CountTurn;
            stats.CountRound = this.CountRound;

            stats.CountMoralGenerated = this.CountMoralGenerated;
            stats.CountMoralUsed = this.CountMoralUsed;
            stats.CountOrderUsed = this.CountOrderUsed;
            stats.CountUnitCardUsed = this.CountUnitCardUsed;

            stats.CardUsed = new Dictionary<string, int>(this.CardUsed);
            stats.UnitUsed = new Dictionary<string, int>(this.UnitUsed);

            return stats;
        }

        /// <summary>
        /// The first use of a StaticId adds it with a count of 1, and later uses increment it.
        /// Adding the same card twice leaves its entry at 2.
        /// </summary>
        public void AddCard(Card card)
        {
            if (CardUsed.ContainsKey(card.StaticId))
            {
                CardUsed[card.StaticId]++;
            }
            else
            {
                CardUsed.Add(card.StaticId, 1);
            }
        }
        /// <summary>
        /// Both sides go into one tally, so a unit code fielded once by each player counts 2. A
        /// second call adds to the existing counts rather than replacing them.
        /// </summary>
        public void AddUnits(List<UnitDynamicData> leftPlayerUnit, List<UnitDynamicData> rightPlayerUnit)
        {
            foreach (var unitDynamicData in leftPlayerUnit)
            {
                if (UnitUsed.ContainsKey(unitDynamicData.UnitCode))
                {
                    UnitUsed[unitDynamicData.UnitCode]++;
                }
                else
                {
                    UnitUsed.Add(unitDynamicData.UnitCode, 1);
                }
            }

            foreach (var unitDynamicData in rightPlayerUnit)
            {
                if (UnitUsed.ContainsKey(unitDynamicData.UnitCode))
                {
                    UnitUsed[unitDynamicData.UnitCode]++;
                }
                else
                {
                    UnitUsed.Add(unitDynamicData.UnitCode, 1);
                }
            }
        }
    }
}
