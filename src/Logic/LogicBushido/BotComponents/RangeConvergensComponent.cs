/*
 * Ranks hexes by how much closer they bring the unit to its enemies, measured as the sum of hex
 * distances to every enemy. The current hex is kept with score 0, and only hexes that cut that sum
 * are added.
 */
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public class RangeConvergensComponent : PositionComponent
    {


        public RangeConvergensComponent()
        { 

        }


        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            Dictionary<Hex, int> resultHexes = new Dictionary<Hex, int>();


            var enemyList = _room.GetEnemyListForUnit(_unitId);
            Hex originHex = _room.GetMap().GetUnitHex(_unitId);
            int originDistance = GetDistanceCalc(originHex, enemyList);
            resultHexes.Add(originHex, 0);
            foreach (var z in _availableHexs)
            {
                int newDistance = GetDistanceCalc(z, enemyList);
                // A hex scores the drop in total distance: an origin total of 12 and a hex total
                // of 9 give 3. Hexes that tie or move away are left out, and a repeated hex keeps
                // its first score.
                if (originDistance - newDistance > 0 && !resultHexes.ContainsKey(z))
                {
                    resultHexes.Add(z, originDistance - newDistance);
                }
            }

            return SortAndExp(resultHexes);
        }

        /// <summary>
        /// Sums the distances from the hex to each enemy's current hex; with no enemies the result
        /// is 0.
        /// </summary>
        private int GetDistanceCalc(Hex hex, List<string> enemyList)
        {
            int res = 0;
            foreach(var z in enemyList)
            {
                res += MapData.GetDistanceBetweenHex(_currentMap.GetUnitHex(z), hex);
            }

            return res;
        }
    }
}
