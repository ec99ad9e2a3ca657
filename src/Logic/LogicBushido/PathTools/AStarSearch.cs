/*
 * The constructor runs a lowest-cost-first search over map cells from the start cell, filling
 * CameFrom and CostSoFar. The Reconstruct methods then walk CameFrom back from the goal to build a
 * path. A neighbour is skipped when it is invalid, missing, impassable (negative Passability), or
 * holds a unit while not being the goal. Priority is accumulated cost from Cost, and the search
 * stops after 200 expansions.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.PathTools
{
	public class AStarSearch
	{
		public Dictionary<CellData, CellData> CameFrom = new Dictionary<CellData, CellData>();
		public Dictionary<CellData, int> CostSoFar = new Dictionary<CellData, int>();
		private int _count;
		private CellData _start;
		private CellData _goal;
		private bool _ignoreAll;

		public AStarSearch(CellData start, CellData goal, bool ignoreAll = false, bool tryToLast = false)
		{
			_start = start;
			_goal = goal;
			_ignoreAll = ignoreAll;
			var frontier = new PriorityQueue<CellData>();
			frontier.Enqueue(start, 0);

			CameFrom[start] = start;
			CostSoFar[start] = 0;

			// If the cap is hit before the goal is dequeued, CameFrom may lack the goal, and
			// reconstruction then returns an empty list.
			while (frontier.Count > 0 && _count < 200)
			{
				CellData current = frontier.Dequeue();
				if (current.Equals(goal))
				{
					break;
				}
				foreach (Hex cell in current.GetNeighboursHexs())
				{
					if (!MapStatic.IsHexValid(cell))
					{
						continue;
					}
					CellData next = GameState.Instance.CurrentRoom.GetMap().GetCellByHex(cell);
					if (next == null)
					{
						continue;
					}
					if (next.Passability < 0)
					{
						continue;
					}
					// Occupied cells block the route, but the goal itself may be occupied, so a
					// path up to a unit's hex can still be found.
					if (GameState.Instance.CurrentRoom.GetMap().IsUnitOnCell(next) && !next.Equals(goal))
					{
						continue;
					}
					int newCost = CostSoFar[current] + Cost(current, next, goal, tryToLast);
					// Only a strictly cheaper route updates a cell, so an equal-cost route keeps
					// the first parent found.
					if (CostSoFar.ContainsKey(next) && newCost >= CostSoFar[next])
					{
						continue;
					}
					CostSoFar[next] = newCost;
					int priority = newCost;
					frontier.Enqueue(next, priority);
					CameFrom[next] = current;
				}
				_count++;
			}
		}

		/// <summary>
		/// Sum of the X and Y differences. For example, (2,1) to (5,-1) gives 3 + 2 = 5.
		/// </summary>
		public static int Heuristic(CellData a, CellData b)
		{
			return System.Math.Abs(a.Hex.X - b.Hex.X) + System.Math.Abs(a.Hex.Y - b.Hex.Y);
		}

		/// <summary>
		/// Example: with _ignoreAll, every step costs 1. A step between two control-zone cells
		/// costs 6, or 3 when tryToLast is set and b is the goal. Entering a control zone from
		/// outside costs Passability + 3, otherwise Passability + 2. With Passability 1, that gives
		/// 4 or 3.
		/// </summary>
		public int Cost(CellData a, CellData b, CellData goal, bool tryToLast)
		{
			if (_ignoreAll)
			{
				return 1;
			}
			if (b.IsControlZone && a.IsControlZone)
			{
				if (tryToLast && b.Hex == goal.Hex)
				{
					return 3;
				}
			}
			if (b.IsControlZone && a.IsControlZone)
			{
				return 6;
			}
			if (b.IsControlZone)
			{
				return b.Passability + 3;
			}
			return b.Passability + 2;
		}

		/// <summary>
		/// Walks parents from the goal back to the start and returns the cells in start-to-goal
		/// order. The list is empty if the goal was never reached or the walk exceeds max steps.
		/// Example: with max 2, start,A,goal takes 2 steps and is kept, but a 3-step path is
		/// cleared.
		/// </summary>
		public List<CellData> ReconstructPath(int max)
		{
			CellData current = _goal;
			var path = new List<CellData> { current };
			var step = 0;
			while (!current.Equals(_start))
			{
				if (!CameFrom.ContainsKey(current))
				{
					path.Clear();
					break;
				}
				current = CameFrom[current];
				path.Add(current);
				step++;
				if (step > max)
				{
					path.Clear();
					break;
				}
			}
			path.Reverse();
			return path;
		}

        /// <summary>
        /// Performs the same walk with no step limit, then trims the start-to-goal list to max + 1
        /// cells. For example, max 2 on a 5-cell path keeps the start and the next two cells.
        /// </summary>
        public List<CellData> ReconstructPathUpdated(int max)
        {
            CellData current = _goal;
            var path = new List<CellData> { current };
            var step = 0;

            while (!current.Equals(_start))
            {
                if (!CameFrom.ContainsKey(current))
                {
                    path.Clear();
                    break;
                }
                current = CameFrom[current];
                path.Add(current);
                step++;
            }
            path.Reverse();
            if (path.Count > max + 1)
            {
                path.RemoveRange(max + 1, path.Count - (max + 1));
            }
            return path;
        }
    }
}
