/*
 * Scores each candidate hex by how exposed the A* route to it is: every enemy-occupied neighbour
 * of every cell on the route adds 2. The unit's current hex is fixed at 0 and entered first, and
 * MoveActionMaker subtracts this score as a penalty.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.PathTools;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    // CREATE DEBUF FROM MOVEMENT
    public class MovementDebufComponent : PositionComponent
    {
      

        protected override Dictionary<Hex, float> GetHexesPriorityEmp()
        {
            var HextPriorityDictionary = new Dictionary<Hex, int>();

          
            // Entered first, the current hex keeps its 0 even if it also appears among the
            // available hexes.
            HextPriorityDictionary.Add(_currentMap.GetUnitHex(_unitId), 0);


            foreach (var availableHex in _availableHexs)
            {
                int hectorPriority = GetPathCost(availableHex);
                if (!HextPriorityDictionary.ContainsKey(availableHex))
                {
                    HextPriorityDictionary.Add(availableHex, hectorPriority);
                }
            }

            return SortAndExp(HextPriorityDictionary);
        }


        private int GetPathCost(Hex hex)
        {
            var pathCost = 0;
            var aStarSearch = new AStarSearch(_currentMap.GetUnitCell(curUnit.UniqId), _currentMap.GetCellByHex(hex), true, false);

            var path = aStarSearch.ReconstructPath(30);
            foreach (var cell in path)
            {
                foreach (var neighbor in cell.GetNeighboursHexs())
                {
                    if (_currentMap.IsUnitOnHex(neighbor) && _currentMap.GetUnitOnHex(neighbor).IsEnemy(curUnit))
                    {
                        // An enemy beside several route cells is counted once per cell. Example: a
                        // route whose two cells both touch the same enemy costs 4, and an empty
                        // route costs 0.
                        pathCost += 2;
                    }
                }
            }
            return pathCost;
        }
    }
}
