/*
 * A placeable map object whose zones are stored as hex offsets relative to a central hex.
 * GetObjectHexes and GetShadowHexes turn those offsets into absolute hexes by adding the center's
 * X and Y to each offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Map
{
	public class MapObject
	{
		public string Name;
		public List<Hex> BlockZone;
		public List<Hex> NoShootZone;
		public int DiceDown;
		public bool IsInteractive;
		public List<Hex> InteractiveHexes;
		public List<Hex> ShadowHexes;
		public bool IsAnimated;
		public bool UseMiniHide;
		public bool IsWall;
		public MapObjectType Type;

		public MapObject()
		{
			BlockZone = new List<Hex>();
			DiceDown = 0;
			InteractiveHexes = new List<Hex>();
			ShadowHexes = new List<Hex>();
			IsInteractive = false;
			Type = MapObjectType.Common;
		}

		/// <summary>
		/// Example: center (3,-2) with offset (1,0) gives hex (4,-2). The result has
		/// BlockZone.Count entries, so it is empty when no offsets exist.
		/// </summary>
		public Hex[] GetObjectHexes(Hex centralHex)
		{
			Hex[] CentredHex = new Hex[BlockZone.Count];
			for (int i = 0; i < BlockZone.Count; i++)
			{
				CentredHex[i] = new Hex(centralHex.X + BlockZone[i].X, centralHex.Y + BlockZone[i].Y);
			}
			return CentredHex;
		}

		/// <summary>
		/// Applies the same offset-to-absolute mapping as GetObjectHexes, but to ShadowHexes.
		/// </summary>
		public Hex[] GetShadowHexes(Hex centralHex)
		{
			Hex[] CentredHex = new Hex[ShadowHexes.Count];
			for (int i = 0; i < ShadowHexes.Count; i++)
			{
				CentredHex[i] = new Hex(centralHex.X + ShadowHexes[i].X, centralHex.Y + ShadowHexes[i].Y);
			}
			return CentredHex;
		}

		public enum MapObjectType
		{
			Common,
			Roof
		}
	}
}
