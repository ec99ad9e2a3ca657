/*
 * Picks melee positions next to enemies by trying the unit on each one and comparing the result
 * with its situation at its current hex. Candidates are the available hexes that neighbour any
 * enemy's cell. CheckSituation moves the unit onto the hex on the room's map and recalculates all
 * abilities before scoring, so every evaluation changes map state and the unit stays on the last
 * hex tried. A situation is the unit's own penalties minus the sum of its enemies' penalties, so
 * penalties on enemies raise it.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public class TacticalPositionComponent : PositionComponent
    {
        public TacticalPositionComponent()
        {
        }

        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            Dictionary<Hex, int> resultHexes = new Dictionary<Hex, int>();

            var enemyList = _room.GetEnemyListForUnit(_unitId);

            var frendlyCells = new List<Hex>();
            // Enemies without a cell are skipped, and each neighbour hex is added once and only if
            // it is in _availableHexs.
            foreach (var e in enemyList)
            {
                var enemyCell = _currentMap.GetUnitCell(e);
            
                if (enemyCell != null)
                {
                    foreach (var z in _currentMap.GetUnitCell(e).GetNeighboursHexs())
                    {
                        if (_availableHexs.Any(x => x == z) && frendlyCells.All(x => x != z))
                        {
                            frendlyCells.Add(z);
                        }
                    }
                }
            }


            Hex originHex = _room.GetMap().GetUnitHex(_unitId);
            // This runs before the candidate loop, so the baseline is measured with the unit at
            // its origin. The origin itself is stored with 0, not with this value.
            int originSit = CheckSituation(originHex, enemyList);
            resultHexes.Add(originHex, 0);


            foreach (var z in frendlyCells)
            {
                int zSit = CheckSituation(z, enemyList);

                
                // Only hexes that beat the origin are kept, and the stored value simplifies to
                // zSit: an originSit of -4 and a zSit of -2 store -2.
                if (zSit - originSit > 0 && !resultHexes.ContainsKey(z))
                {
                    resultHexes.Add(z, originSit + (zSit - originSit));
                }

            }

            return SortAndExp(resultHexes);
        }

        private int CheckSituation(Hex hex, List<string> enemyList)
        {
            _currentMap.MoveUnitTo(curUnit, hex);
            _currentMap.CalculateAllUnitAbilityes();
            int res = 0;
            

            res += GetUnitResult(curUnit);

            foreach (var e in enemyList)
            {
                res -= GetUnitResult(_currentMap.GetUnitByUniqId(e));
            }
            return res;
        }

        /// <summary>
        /// Penalties are -2 when surrounded and -2 when outnumbered. A ranged unit with an enemy on
        /// a neighbouring hex also loses twice its Toughness stat. A surrounded, engaged ranged
        /// unit with Toughness 3 scores -2 - 6 = -8.
        /// </summary>
        private int GetUnitResult(Unit unit)
        {
            int res = 0;
            if (IsSurrounded(unit))
            {
                res -= 2;
            }
            if (IsOutNumbered(unit))
            {
                res -= 2;
            }
            if (unit.IsRange && _currentMap.GetUnitCell(unit.UniqId)?.GetNeighboursHexs().Any(x => _currentMap.IsUnitOnHex(x) && _currentMap.GetUnitOnHex(x).IsEnemy(unit)) == true)
            {
                res -= unit.GetGameStat("Toughness") * 2;
            }
            return res;
        }

        /// <summary>
        /// Outnumbered means three or more enemies are reported adjacent to the unit's cell. A null
        /// unit, or a unit without a cell, is never outnumbered.
        /// </summary>
        public bool IsOutNumbered(Unit unit)
        {
            if (unit == null)
                return false;

            var cell = _currentMap.GetUnitCell(unit.UniqId);
            if (cell == null)
                return false;


            var neigborsData = _currentMap.GetNeighboursEnemy(unit, cell);

            if (neigborsData.Count >= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Surrounded needs at least two adjacent enemies, two of them on opposite sides of the
        /// unit. For each enemy neighbour, the mirror cell across the unit is found and matched by
        /// X and Y against the other neighbours. A null unit, a missing cell or a missing mirror
        /// cell counts as not surrounded.
        /// </summary>
        public bool IsSurrounded(Unit unit)
        {
            if (unit == null)
                return false;
            var cell = _currentMap.GetUnitCell(unit.UniqId);
            if (cell == null)
                return false;
            var neigbors = _currentMap.GetNeighboursEnemy(unit, cell);
            if (neigbors.Count >= 2)
            {
                foreach (var n in neigbors)
                {
                    var mirrorCell = cell.GetMirrorCell(n);
                    if (mirrorCell == null)
                        continue;

                    if (neigbors.FirstOrDefault(x => x.Hex.X == mirrorCell.Hex.X && x.Hex.Y == mirrorCell.Hex.Y) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
