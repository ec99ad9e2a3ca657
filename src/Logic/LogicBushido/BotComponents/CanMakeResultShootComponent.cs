/*
 * Rates the unit's current hex and each reachable hex by whether a shot from there can reach at
 * least one enemy, giving 1 to those that can and leaving the rest out before the scores go to
 * SortAndExp. GetHexesPriorityEmp gathers the hexes, and GetPositionSituation judges each one
 * against the enemy list, which is fetched once per call.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    //CAN MAKE SHOOT POSITION 
    public class CanMakeResultShootComponent : PositionComponent
    {
        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            var shootPriorityDictionary = new Dictionary<Hex, int>();

            var enemyList = _room.GetEnemyListForUnit(_unitId);

            var curHex = _room.GetMap().GetUnitHex(_unitId);
            int curHescectorPriority = GetPositionSituation(curHex, enemyList);
            // Zero-scored hexes are not stored, so the result can be empty; MoveActionMaker reads
            // an empty result as no result shot being possible anywhere.
            if (curHescectorPriority>0)
            {
                shootPriorityDictionary.Add(curHex,curHescectorPriority);
            }

            foreach (var availableHex in _availableHexs)
            {
                int hectorPriority = GetPositionSituation(availableHex, enemyList);
                // The unit's own hex can also appear among the available hexes; the key check
                // keeps its first score and avoids a duplicate-key exception from Add.
                if (!shootPriorityDictionary.ContainsKey(availableHex)&&hectorPriority>0)
                {
                    shootPriorityDictionary.Add(availableHex, hectorPriority);
                }
            }

            return SortAndExp(shootPriorityDictionary);
        }

        private int GetPositionSituation(Hex attackHex, List<string> enemyList)
        {
            // Hexes that are not fully passable are rejected, except the hex the unit already
            // stands on.
            if (!_currentMap.IsFullPassability(attackHex) && _room.GetMap().GetUnitHex(_unitId) != attackHex)
            {
                return 0;
            }

            // A hex with an enemy next to it is rejected outright.
            if (
                _currentMap.GetNeighboursEnemy(curUnit, _currentMap.GetCellByHex(attackHex))
                    .Count > 0)
            {
                return 0;
            }

            foreach (var enemy in enemyList)
            {
                var free = 0;

                var hexs = MapData.Line(attackHex,  _currentMap.GetUnitHex(enemy));
                foreach (var hex in hexs)
                {
                    // Hexes within one step of the shooter are ignored when counting obstruction,
                    // so cover right beside the shooter does not count against the shot.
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
               
                // Example: with Agility 3 and two partly blocking hexes on the line, 2 < 3 passes.
                // Unlike the count, the no-shoot test covers every hex on the line, and a hex with
                // no cell also fails it. The first enemy that passes ends the search.
                if (free < curUnit.GetGameStat("Agility") && hexs.All(x =>  _currentMap.GetCellByHex(x)!=null
                 && !_currentMap.IsNoShoot(_currentMap.GetCellByHex(x)) ))
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
