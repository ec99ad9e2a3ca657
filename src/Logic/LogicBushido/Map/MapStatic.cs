/*
 * Holds a map's static layout (cells, default side positions, token positions and image names) and
 * answers cell lookups. A lookup first rejects hexes outside the fixed board shape through
 * IsHexValid. It then scans Cells for matching X and Y, returning null when either step finds
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Map
{
	public class MapStatic
	{
		public string Name;
		public string ImageName;
		public string MapBackground;
		public string MapBorderName;
		public List<CellData> Cells;
		public bool Skirmish;
		public MapTypes Type;
		public List<Hex> RandomMapObjectsPositions;
		public List<Hex> DefaultLeftPositions;
		public List<Hex> DefaultRightPositions;
		public List<Hex> MapTokenPositions;
		public Dictionary<int, string> BordersImage;

		public MapStatic()
		{
			Cells = new List<CellData>();
			DefaultLeftPositions = new List<Hex>();
			DefaultRightPositions = new List<Hex>();
			MapTokenPositions = new List<Hex>();
		}

		/// <summary>
		/// Returns null for a hex off the board. Otherwise it returns the first cell with these
		/// coordinates, or null when Cells has none.
		/// </summary>
		public CellData GetCell(int x, int y)
		{
			if (!IsHexValid(new Hex(x, y)))
			{
				return null;
			}
			return Cells.FirstOrDefault(c => c.Hex.X == x && c.Hex.Y == y);
		}

		/// <summary>
		/// Works like the x/y overload, and also yields null for a null hex, because IsHexValid
		/// rejects null.
		/// </summary>
		public CellData GetCell(Hex h)
		{
			if (!IsHexValid(h))
			{
				return null;
			}
			return Cells.FirstOrDefault(c => c.Hex.X == h.X && c.Hex.Y == h.Y);
		}

		private static Dictionary<int, Pair<int, int>> _validHexes;

		private static void InitValidMapHexes(Hex Size)
		{
			_validHexes = new Dictionary<int, Pair<int, int>>();
			var start = (int)System.Math.Floor(Size.X / 2f);
			for (int y = 0; y <= 10; y++)
			{
				var shift = (int)System.Math.Floor(y / 2f);
				_validHexes.Add(y, new Pair<int, int>(-start + shift, start + shift));
				if (y == 0)
				{
					continue;
				}
				shift = (int)System.Math.Floor(-y / 2f);
				_validHexes.Add(-y, new Pair<int, int>(-start + shift, start + shift));
				start -= (int)System.Math.Floor(y / 2f);
			}
		}

		/// <summary>
		/// A hex is valid when its row Y is a key in the table and X lies within that row's
		/// inclusive range. Example: (5,0) uses row 0's range -8..8, so it is valid. (9,0) is not
		/// valid, and a hex in row 12 is rejected because that key is absent.
		/// </summary>
		public static bool IsHexValid(Hex hex)
		{
			// The table is rebuilt on every call. Its keys are rows -11 through 11, and each Pair
			// holds the lowest and highest allowed X.
			var _validHexes = new Dictionary<int, Pair<int, int>>
			{
				{-11, new Pair<int, int>(1,2)}, 

				{-10, new Pair<int, int>(0,3)}, 

				{-9, new Pair<int, int>(-2,3)}, 

				{-8, new Pair<int, int>(-3,4)}, 

				{-7, new Pair<int, int>(-5,4)}, 

				{-6, new Pair<int, int>(-6,5)}, 

				{-5, new Pair<int, int>(-8,5)}, 

				{-4, new Pair<int, int>(-9,6)}, 

				{-3, new Pair<int, int>(-10,6)}, 

				{-2, new Pair<int, int>(-9,7)}, 

				{-1, new Pair<int, int>(-9,7)}, 

				{0, new Pair<int, int>(-8,8)}, 

				{1, new Pair<int, int>(-8,8)}, 

				{2, new Pair<int, int>(-7,9)}, 

				{3, new Pair<int, int>(-7,9)}, 

				{4, new Pair<int, int>(-6,9)}, 

				{5, new Pair<int, int>(-6,7)}, 

				{6, new Pair<int, int>(-5,6)}, 

				{7, new Pair<int, int>(-5,4)}, 

				{8, new Pair<int, int>(-4,3)}, 

				{9, new Pair<int, int>(-4,1)}, 

				{10, new Pair<int, int>(-3,0)}, 

				{11, new Pair<int, int>(-3,-2)}, 
			};
			// The order matters: the null check guards the Y access, and ContainsKey guards the
			// indexer, which would throw for a missing row.
			return hex != null && _validHexes.ContainsKey(hex.Y) && _validHexes[hex.Y].Item1 <= hex.X && hex.X <= _validHexes[hex.Y].Item2;
		}
	}
}
