/*
 * Scores the unit's current hex and each candidate hex by how covered it is from ranged enemies.
 * For each enemy it adds the blocking hexes on the line from the hex to that enemy, or 3 if the
 * line crosses a no-shoot cell. Melee enemies are dropped first, and every hex is kept, zeros
 * included, before SortAndExp.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Map;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    // CREATE SHOOT SUITATIONS
    public class EnemyShootPositionComponent : PositionComponent
    {
        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            var shootPriorityDictionary = new Dictionary<Hex, int>();

            var enemyList = _room.GetEnemyListForUnit(_unitId);
            // Only enemies with IsRange remain; when there are none, every hex scores 0.
            enemyList.RemoveAll(x => !_currentMap.GetUnitByUniqId(x).IsRange);

            var curHex = _room.GetMap().GetUnitHex(_unitId);
            int curHescectorPriority = GetPositionSituation(curHex, enemyList);
            shootPriorityDictionary.Add(curHex, curHescectorPriority);

            foreach (var availableHex in _availableHexs)
            {
                int hectorPriority = GetPositionSituation(availableHex, enemyList);
                if (!shootPriorityDictionary.ContainsKey(availableHex))
                {
                    shootPriorityDictionary.Add(availableHex, hectorPriority);
                }
            }
            return SortAndExp(shootPriorityDictionary);
        }

        private int GetPositionSituation(Hex attackHex, List<string> enemyList)
        {
            var result = 0;
            foreach (var enemy in enemyList)
            {
                var free = 0;
                
                var hexs = MapData.Line(attackHex,  _currentMap.GetUnitHex(enemy));
                // A no-shoot cell anywhere on the line is worth a flat 3 for this enemy, and
                // obstructions are then not counted.
                if (hexs.Any(x => _currentMap.GetCellByHex(x) != null && _currentMap.IsNoShoot(_currentMap.GetCellByHex(x))))
                {
                      result += 3;           
                      continue;
                }

                foreach (var hex in hexs)
                {
                    // Blocking hexes next to the candidate hex are not counted, matching the shot
                    // components.
                    if (MapData.GetDistanceBetweenHex(attackHex, hex) <= 1)
                    {
                        continue;
                    }
                    if (_currentMap.GetCellByHex(hex) != null &&
                        !_currentMap.GetCellByHex(hex).IsFullPassability)
                    {
                        free++;
                    }
                }
                // Example: one enemy whose line crosses a no-shoot cell adds 3, and a second with
                // two blockers past the first step adds 2, giving 5.
                result += free;
            }
            return result;
        }
    }
}
