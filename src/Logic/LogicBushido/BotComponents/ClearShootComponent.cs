/*
 * Rates the unit's current hex and each reachable hex 1 if some enemy can be shot along a line
 * with no obstruction, else 0, and passes every score, zeros included, to SortAndExp. Unlike
 * CanMakeResultShootComponent, it has no passability or adjacent-enemy check and allows no
 * obstructing hex at all.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    // CREATE CLEAR SHOOOT
    public class ClearShootComponent : PositionComponent
    {
        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            var shootPriorityDictionary = new Dictionary<Hex, int>();

            var enemyList = _room.GetEnemyListForUnit(_unitId);

            var curHex = _room.GetMap().GetUnitHex(_unitId);
            int curHescectorPriority = GetPositionSituation(curHex, enemyList);
            // The current hex is always added, even with a score of 0, so it is in the result and
            // keeps its score over a duplicate from _availableHexs.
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
            foreach (var enemy in enemyList)
            {
                var free = 0;
                
                var hexs = MapData.Line(attackHex,  _currentMap.GetUnitHex(enemy));
                foreach (var hex in hexs)
                {
                    // Cells at distance 0 or 1 from the shooter are skipped, as in the other shot
                    // components.
                    if (MapData.GetDistanceBetweenHex(attackHex, hex) <= 1)
                    {
                        continue;
                    }
                    if (_currentMap.GetCellByHex(hex) != null &&
                        !_currentMap.IsFullPassability(hex))
                    {
                        free++;
                    }
                }
                // Example: one partly blocking hex two steps out makes free 1 and fails this
                // enemy. A line where every hex has a cell, none is no-shoot and none past the
                // first step is blocked returns 1 at once.
                if (free==0 && hexs.All(x =>  _currentMap.GetCellByHex(x)!=null
                 && !_currentMap.IsNoShoot(_currentMap.GetCellByHex(x)) ))
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
