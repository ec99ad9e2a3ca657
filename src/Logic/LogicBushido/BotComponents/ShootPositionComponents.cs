/*
 * Ranks shooting positions for a unit by how obstructed its lines to the enemies are.
 * GetPositionSituation gives each hex a penalty, where lower is better, and the current hex is
 * included. The penalties are then inverted and scaled, so the clearest hex gets 1 and the most
 * obstructed gets 0.
 */
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public class ShootPositionComponents : PositionComponent
    {

        public ShootPositionComponents()
        { }

        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {

            Dictionary<Hex, int> resultHexes = new Dictionary<Hex, int>();



            var enemyList = _room.GetEnemyListForUnit(_unitId);
            Hex originHex = _room.GetMap().GetUnitHex(_unitId);
            int originSit = GetPositionSituation(originHex, enemyList);
            resultHexes.Add(originHex, originSit);


            foreach (var z in _availableHexs)
            {
                int zSit = GetPositionSituation(z, enemyList);

                if (!resultHexes.ContainsKey(z))
                {
                    resultHexes.Add(z, zSit);
                }

            }

            // The dictionary always holds at least the current hex, so Invert has a maximum to
            // take. Penalties {0, 3, 5} become {5, 2, 0} and then {1, 0.4, 0}.
            return SortAndExp(Invert(resultHexes));
        }

        /// <summary>
        /// If an enemy is adjacent to attackHex, the penalty is five per enemy, the same as every
        /// line being blocked. Otherwise each enemy adds 5 when any hex on the line to it is a
        /// no-shoot cell. If no such cell is on the line, the enemy adds 1 for each map hex on the
        /// line that is more than one step from attackHex and not fully passable.
        /// </summary>
        private int GetPositionSituation(Hex attackHex, List<string> enemyList)
        {
            int res = 0;

            if (_currentMap.GetNeighboursEnemy(_room.GetMap().GetUnitByUniqId(_unitId), _room.GetMap().GetCellByHex(attackHex)).Count > 0)
            {
                return enemyList.Count * 5;
            }

            foreach (var e in enemyList)
            {
                int distance = 0;
                var line = MapData.Line(attackHex, _currentMap.GetUnitHex(e));
                if (line.Any(x => _currentMap.GetCellByHex(x) != null && _currentMap.IsNoShoot(_currentMap.GetCellByHex(x))))
                {
                    res += 5;
                    continue;
                }
                foreach (var l in line)
                {
                    if ((MapData.GetDistanceBetweenHex(attackHex, l)) <= 1)
                        continue;

                    if (_currentMap.GetCellByHex(l) != null && !_currentMap.IsFullPassability(l))
                    {
                        res++;
                    }
                }
            }
            return res;
        }

    }
}
