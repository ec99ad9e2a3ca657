using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Tools;
using Newtonsoft.Json;

namespace Assets.Logic.LogicBushido.Map
{
	/// <summary>
	/// One cell of a map. Passability below 0 blocks movement (-1 impassable, -2 no shooting,
	/// -3 a block object that stops both); 0 and up is passable terrain whose value is added to the
	/// path cost. Directions run 0=NE, 1=E, 2=SE, 3=SW, 4=W, 5=NW as Utils.GetNewDirection gives
	/// them, on the odd-row offset layout of MapData.Hex2Cube.
	/// </summary>
	[Serializable]
	public class CellData
	{
		public Hex Hex;
		public int Passability;
		public string ObjectId;
		public List<CellEffectsData> Effects;

		/// <summary>
		/// Set by path search for the unit being moved: an enemy stands next to this cell.
		/// </summary>
		[JsonIgnore] public bool IsControlZone;

		/// <summary>
		/// Step count written by the wave search (WaveTools, MapViewHelper).
		/// </summary>
		[JsonIgnore] public int WaveNum;

		/// <summary>
		/// Terrain only: units standing here are not considered (see MapData.IsFullPassability).
		/// </summary>
		[JsonIgnore]
		public bool IsFullPassability
		{
			get { return Passability >= 0; }
		}

		/// <summary>
		/// Terrain only: shots cannot cross this cell.
		/// </summary>
		[JsonIgnore]
		public bool IsNoShoot
		{
			get { return Passability == -2 || Passability == -3; }
		}

		// Column offsets of the six neighbours, by direction, for even and odd rows.
		private static readonly int[] EvenRowDx = { 0, 1, 0, -1, -1, -1 };
		private static readonly int[] OddRowDx = { 1, 1, 1, 0, -1, 0 };
		private static readonly int[] RowDy = { -1, 0, 1, 1, 0, -1 };

		/// <summary>
		/// The neighbouring hex in the given direction (0-5, wrapped); it may lie off the board.
		/// </summary>
		public Hex GetHexByDirection(int direction)
		{
			direction = ((direction % 6) + 6) % 6;
			var dx = (Hex.Y & 1) == 0 ? EvenRowDx[direction] : OddRowDx[direction];
			return new Hex(Hex.X + dx, Hex.Y + RowDy[direction]);
		}

		/// <summary>
		/// The six neighbouring hexes in direction order, on the board or not.
		/// </summary>
		public List<Hex> GetNeighboursHexs()
		{
			var result = new List<Hex>();
			for (int i = 0; i < 6; i++)
			{
				result.Add(GetHexByDirection(i));
			}
			return result;
		}

		/// <summary>
		/// Offsets of the three neighbours on the left side (SW, W, NW) and on the right side (NE,
		/// E, SE), for even and for odd rows.
		/// </summary>
		public static readonly List<Hex> EvenLeftNeighbours = new List<Hex> { new Hex(-1, 1), new Hex(-1, 0), new Hex(-1, -1) };
		public static readonly List<Hex> OddLeftNeighbours = new List<Hex> { new Hex(0, 1), new Hex(-1, 0), new Hex(0, -1) };
		public static readonly List<Hex> EvenRightNeighbours = new List<Hex> { new Hex(0, -1), new Hex(1, 0), new Hex(0, 1) };
		public static readonly List<Hex> OddRightNeighbours = new List<Hex> { new Hex(1, -1), new Hex(1, 0), new Hex(1, 1) };

		/// <summary>
		/// The three neighbouring hexes on the left side (SW, W, NW).
		/// </summary>
		public List<Hex> GetLeftNeighboursHexs()
		{
			return OffsetHexes((Hex.Y & 1) == 0 ? EvenLeftNeighbours : OddLeftNeighbours);
		}

		/// <summary>
		/// The three neighbouring hexes on the right side (NE, E, SE).
		/// </summary>
		public List<Hex> GetRightNeighboursHexs()
		{
			return OffsetHexes((Hex.Y & 1) == 0 ? EvenRightNeighbours : OddRightNeighbours);
		}

		private List<Hex> OffsetHexes(List<Hex> offsets)
		{
			var result = new List<Hex>();
			foreach (var offset in offsets)
			{
				result.Add(new Hex(Hex.X + offset.X, Hex.Y + offset.Y));
			}
			return result;
		}

		/// <summary>
		/// The cells of the current map next to this one.
		/// </summary>
		public List<CellData> AllNeighbours()
		{
			var map = GameState.Instance.DynamycMap;
			var result = new List<CellData>();
			foreach (var hex in GetNeighboursHexs())
			{
				var cell = map.GetCellByHex(hex);
				if (cell != null)
				{
					result.Add(cell);
				}
			}
			return result;
		}

		/// <summary>
		/// The cell next to this one on the side away from other (the continuation of the line
		/// from other through this cell); null off the map.
		/// </summary>
		public CellData GetMirrorCell(CellData other)
		{
			var direction = Utils.GetNewDirection(other.Hex, Hex);
			return GameState.Instance.DynamycMap.GetCellByHex(GetHexByDirection(direction));
		}
	}
}
