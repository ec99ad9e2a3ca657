/*
 * Builds an approach score for a unit. It finds A* routes to the nearest living enemies, keeps the
 * shortest route found, and scores the reachable hexes of that route, with the score rising by 2
 * per step along the route. Hexes off the route get no entry, so an empty result means no route
 * was found.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.PathTools;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    # region *CONVERGENS POSITION COMPONENT
    public class ConvergensComponent: PositionComponent
    {

        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            var HextPriorityDictionary = new Dictionary<Hex, int>();
            var enemyList = _room.GetEnemyListForUnit(_unitId);
            var units = new List<Unit>();
            foreach (var enemy in enemyList)
            {
                if (_currentMap.GetUnitByUniqId(enemy).IsLive)                
                    units.Add(_currentMap.GetUnitByUniqId(enemy));
            }

            // Nearest enemies come first, and ties go to lower Toughness.
            units =
                units.OrderBy(x => _currentMap.GetDistanceBetweenUnits(curUnit, x))
                    .ThenBy(x => x.GetGameStat("Toughness"))
                    .ToList();
            var goodRoute = new List<CellData>();
            int targets = 0;
            foreach (Unit unit in units)
            {
                // The loop stops once three enemies have been reached. Unreachable enemies do not
                // count, so more than three searches can run.
                if (targets > 2)
                    break;
                var aStarSearch = new AStarSearch(_currentMap.GetUnitCell(_unitId),
                    _currentMap.GetUnitCell(unit.UniqId), true, false);
                var route = aStarSearch.ReconstructPath(30);
                if (route.Count != 0)
                    targets++;
                // An empty route can only replace an empty best. A non-empty route replaces the
                // best when the best is empty or longer, so the first shortest route found wins
                // ties.
                if (goodRoute.Count == 0 || 
                    route.Count != 0 && route.Count < goodRoute.Count)
                {                  
                    goodRoute = route;
                }
            }

            if (goodRoute.Count != 0)
            {
                // Example: a four-cell route, all reachable, scores 2, 4, 6 and 8 in route order.
                // Cells not in _availableHexs still advance the counter.
                int i = 2;
                foreach (var hex in goodRoute)
                {
                    if (_availableHexs.Any(x => x==hex.Hex))
                    {
                        HextPriorityDictionary.Add(hex.Hex, i);
                    }
                    i += 2;
                }

               
            }

            return SortAndExp(HextPriorityDictionary);
        }
    }

    #endregion
}
