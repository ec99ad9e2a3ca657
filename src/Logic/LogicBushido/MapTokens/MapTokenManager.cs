/*
 * Spawns and resolves map tokens on each CheckNewToken call. Each call first tries every stored
 * token and drops the ones that were applied. Then it may place one new token of random type on a
 * random map token position. That happens only if the manager is not turned off, no win flag has
 * spawned, and the round is a multiple of the period. Positions with no unit within two steps are
 * preferred, and random draws use the "MapToken" stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.MapTokens
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MapTokenManager : IMapTokenManager
	{
		[JsonProperty]
		private List<MapTokenApplyer> _tokens = new List<MapTokenApplyer>();

		/// <summary>
		/// A new token may appear only on rounds that are multiples of this value, e.g. rounds 4, 8
		/// and 12 with the default of 4.
		/// </summary>
		[JsonProperty]
		private int _tokenPeriod = 4;
		/// <summary>
		/// From this round on, every spawned token is a win flag.
		/// </summary>
		[JsonProperty]
		private int _flagRound = 20;
		[JsonProperty]
		private bool _off;
		/// <summary>
		/// Set once a win flag spawns. It stops further spawning, while stored tokens keep
		/// resolving.
		/// </summary>
		[JsonProperty]
		private bool _flag;

		public MapTokenManager()
		{
			
		}

		/// <summary>
		/// The list is copied, but the MapTokenApplyer objects inside it are shared. A change to a
		/// token's state is therefore seen by both managers.
		/// </summary>
		public MapTokenManager Clone()
		{
			var res = new MapTokenManager();
			res._tokens = new List<MapTokenApplyer>(_tokens);
			res._tokenPeriod = _tokenPeriod;
			res._flagRound = _flagRound;
			res._off = _off;
			res._flag = _flag;
			return res;
		}

		public void CheckNewToken()
		{
			// When turned off with no tokens left, there is nothing to do. While tokens remain,
			// they keep resolving even when off.
			if (_off && _tokens.Count == 0)
			{
				return;
			}
			ApplyAllAndDelete();
			if (_flag || _off)
			{
				return;
			}
			// Example: with period 4, round 6 leaves remainder 2, so nothing spawns, while round 8
			// spawns a token.
			if (GameState.Instance.CurrentRoom.RoundNow % _tokenPeriod != 0)
			{
				return;
			}
			Hex freeHex = GetRandomFreeHex();
			if (freeHex == null) return;
			MapTokenType type = GetRandomType();
			ApplyNewToken(freeHex, type);
			if (type == MapTokenType.WinFlag)
			{
				_flag = true;
			}
		}

		public void ApplyNewToken(Hex hex, MapTokenType tokenType, bool activate = false)
		{
			_tokens.Add(new MapTokenApplyer(hex, tokenType, activate));
		}

		public void TurnOff()
		{
			_off = true;
		}

		public void ReInitTokenViews()
		{
			foreach (var token in _tokens)
			{
				token.ReInitView();
			}
		}

		private void ApplyAllAndDelete()
		{
			var toDelete = new List<MapTokenApplyer>();
			foreach (var mapTokenApplyer in _tokens)
			{
				if (mapTokenApplyer.TryToApplyToken())
				{
					toDelete.Add(mapTokenApplyer);
				}
			}
			// Removal happens after the loop, because removing from _tokens while enumerating it
			// would throw.
			foreach (var mapTokenApplyer in toDelete)
			{
				_tokens.Remove(mapTokenApplyer);
			}
		}

		private Hex GetRandomFreeHex()
		{
			if (GameState.Instance.DynamycMap.MapTokenPositions == null)
			{
				return null;
			}
			var freeHexes = new List<Hex>();
			foreach (Hex bjMapTokenPosition in GameState.Instance.DynamycMap.MapTokenPositions)
			{
				if (FreeFromToken(bjMapTokenPosition))
				{
					freeHexes.Add(bjMapTokenPosition);
				}
			}
			// Prefers positions with no unit nearby. If every candidate is near a unit, it falls
			// back to any position free of tokens.
			List<Hex> newList = GetFreeHexesFromUnits(freeHexes);
			if (newList.Count == 0)
			{
				newList = freeHexes;
			}
			if (newList.Count > 0)
			{
				return newList[GameState.Instance.Random.GetRandom("MapToken").Next(newList.Count)];
			}
			else
			{
				return null;
			}
		}

		public bool FreeFromToken(Hex hex)
		{
			return _tokens.All(x => x.GetHex() != hex);
		}

		/// <summary>
		/// Drops each hex that has a unit on it or within two neighbour steps. The second ring is
		/// gathered by adding each neighbour's neighbours to the set.
		/// </summary>
		private List<Hex> GetFreeHexesFromUnits(List<Hex> freeFromTokenHexes)
		{
			var toDel = new List<Hex>();
			var result = new List<Hex>(freeFromTokenHexes);
			foreach (Hex hex in result)
			{
				var freeHexes = new List<Hex>();
				freeHexes.AddRange(GameState.Instance.DynamycMap.GetCellByHex(hex).GetNeighboursHexs());
				foreach (var freeHex in new List<Hex>(freeHexes))
				{
					foreach (Hex neighboursHex in GameState.Instance.DynamycMap.GetCellByHex(freeHex).GetNeighboursHexs())
					{
						if (!freeHexes.Contains(neighboursHex))
						{
							freeHexes.Add(neighboursHex);
						}
					}
				}
				if (freeHexes.Any(x => GameState.Instance.DynamycMap.IsUnitOnHex(x)) || GameState.Instance.DynamycMap.IsUnitOnHex(hex))
				{
					toDel.Add(hex);
				}
			}
			foreach (var hex in toDel)
			{
				result.Remove(hex);
			}
			return result;
		}

		/// <summary>
		/// From _flagRound on, this always returns WinFlag. Before that round, it picks uniformly
		/// among all types except None and WinFlag.
		/// </summary>
		private MapTokenType GetRandomType()
		{
			if (GameState.Instance.CurrentRoom.RoundNow >= _flagRound)
			{
				return MapTokenType.WinFlag;
			}
			List<MapTokenType> tokenList = new List<MapTokenType>();
			foreach (MapTokenType tokenType in Enum.GetValues(typeof(MapTokenType)))
			{
				if (tokenType == MapTokenType.None)
				{
					continue;
				}
				if (GameState.Instance.CurrentRoom.RoundNow < _flagRound && tokenType == MapTokenType.WinFlag)
				{
					continue;
				}
				tokenList.Add(tokenType);
			}
			return tokenList[GameState.Instance.Random.GetRandom("MapToken").Next(tokenList.Count)];
		}

		
	}

}
