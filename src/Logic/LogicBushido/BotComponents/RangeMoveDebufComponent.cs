/*
 * Scores candidate hexes for a unit. A hex next to an enemy scores 10, and the current hex
 * otherwise scores 0. Other hexes score 4 for units whose code contains "6", or else their
 * distance from the current hex. After SortAndExp, hexes bordering enemies rank highest, then the
 * farthest ones.
 */
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public class RangeMoveDebufComponent : PositionComponent
    {
        public RangeMoveDebufComponent()
        {
        }

        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            Dictionary<Hex, int> resultHexes = new Dictionary<Hex, int>();


            var enemyList = _room.GetEnemyListForUnit(_unitId);
            Hex originHex = _room.GetMap().GetUnitHex(_unitId);
            int originDelta = 0;
            if (_currentMap.GetNeighboursEnemy(_room.GetMap().GetUnitByUniqId(_unitId), _room.GetMap().GetCellByHex(originHex)).Count > 0)
            {
                originDelta = 10;
            }
            // The origin is entered first, so if it also appears in _availableHexs it keeps this
            // score.
            resultHexes.Add(originHex, originDelta);
            foreach (var z in _availableHexs)
            {

                int debufCalc = GetDebufCalc(originHex, z);
                if ( !resultHexes.ContainsKey(z))
                {
                    resultHexes.Add(z, debufCalc);
                }
            }

            return SortAndExp(resultHexes);
        }


        /// <summary>
        /// Checked in order: 10 when the map reports an enemy neighbouring the cell at newHex for
        /// this unit; otherwise 4 for a unit whose UnitCode contains "6"; otherwise the hex
        /// distance from attackHex, which is the unit's current hex. For example, a free hex three
        /// steps away scores 3, below an enemy-adjacent hex at 10.
        /// </summary>
        private int GetDebufCalc(Hex attackHex, Hex newHex)
        {
            if (_currentMap.GetNeighboursEnemy(_room.GetMap().GetUnitByUniqId(_unitId), _room.GetMap().GetCellByHex(newHex)).Count > 0)
            {
                return 10;
            }
            if (_room.GetMap().GetUnitByUniqId(_unitId).UnitCode.Contains("6"))
            {
                return 4;
            }
            int res = 0;

            res += (MapData.GetDistanceBetweenHex(newHex, attackHex));

            return res;
        }
    }

}
