/*
 * Holds the changing state of one battle map: its own copy of the cell list, the units split into
 * a live list and a dead list, and a dictionary from unit id to hex position. The static layout is
 * looked up by map id in Game.I.Maps on each access. Setup copies the cells, places random blocks
 * and map tokens on arena maps, and then places units through AddUnit or InitUnitOnMap. Queries
 * find occupants, neighbours, distances and shot lines by converting offset hexes to cube
 * coordinates. Only fields marked JsonProperty are serialized, so the hex cache starts empty after
 * loading or cloning and is rebuilt on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Map
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MapData
	{
		[JsonProperty] protected int _mapDataId;
		[JsonProperty] public List<CellData> Cells;
		/// <summary>
		/// Unit id to current hex; only units that have a position appear here, and the enemy, ally
		/// and winner queries iterate it rather than the unit lists.
		/// </summary>
		[JsonProperty] protected Dictionary<string, Hex> _unitPos;

		[JsonProperty] protected List<Unit> _units;
		/// <summary>
		/// Units taken off the board by RemoveUnit; lookups by id fall back to this list when the
		/// live list has no match.
		/// </summary>
		[JsonProperty] protected List<Unit> _deadUnits;

		[JsonProperty] public List<Hex> MapTokenPositions;

		public MapData(int mapId)
		{
			_units = new List<Unit>();
			_deadUnits = new List<Unit>();
			_unitPos = new Dictionary<string, Hex>();

			_mapDataId = mapId;
			// The JSON round trip gives this instance its own cell objects, so InitRandomObjects
			// can change Passability and ObjectId without touching the static map. Cells must be
			// set before the two Init calls, because both of them read it through GetCell.
			var json = _currentMap.Cells.ToJson();
			Cells = json.FromJson<List<CellData>>();

			InitRandomObjects();
			InitMapTokenPositions();
		}


		/// <summary>
		/// Creates only empty unit collections; Cells and _mapDataId stay unset until Clone or
		/// another caller fills them.
		/// </summary>
		public MapData()
		{
			_unitPos = new Dictionary<string, Hex>();
			_units = new List<Unit>();
			_deadUnits = new List<Unit>();
		}

		/// <summary>
		/// Not serialized and not cached: every access indexes Game.I.Maps.Maps with the current
		/// _mapDataId, so it reflects ReInitStaticMapDataPart immediately.
		/// </summary>
		private MapStatic _currentMap { get { return Game.I.Maps.Maps[_mapDataId]; } }

		public MapStatic CurrentMap
		{
			get { return _currentMap; }
		}

		/// <summary>
		/// The cell list, the position dictionary and the token list are rebuilt as new
		/// collections, so adding or removing entries on the clone leaves this instance's
		/// collections unchanged.
		/// </summary>
		public MapData Clone()
		{
			var mapData = new MapData();
			mapData._mapDataId = _mapDataId;

			mapData.Cells = new List<CellData>(Cells);
			mapData._unitPos = new Dictionary<string, Hex>(_unitPos);
			mapData._units = _units.Clone();
			mapData._deadUnits = _deadUnits.Clone();

			mapData.MapTokenPositions = MapTokenPositions != null ? new List<Hex>(MapTokenPositions) : null;

			return mapData;
		}

		/// <summary>
		/// Same cell copy and random placement as the id constructor, but units, dead units and
		/// positions are left as they are.
		/// </summary>
		public void ReInitStaticMapDataPart(int mapId)
		{
			_mapDataId = mapId;
			var json = _currentMap.Cells.ToJson();
			Cells = json.FromJson<List<CellData>>();

			InitRandomObjects();
			InitMapTokenPositions();
		}


		private ConfigData _config { get { return Game.I.Config; } }

		public bool AllUnitPlayerDie(string userId)
		{
			// Only live-list units count, so a player with no units at all also gets true.
			return !_units.Any(x => x.OwnerId.Equals(userId) && x.GetGameStat("Toughness") > 0);
		}



		public bool IsUnitDie(string unitId)
		{
			// An id found in neither list also counts as dead.
			return _units.All(x => !x.UniqId.Equals(unitId)) || _deadUnits.Any(x => x.UniqId.Equals(unitId));
		}

		public int MapDataId
		{
			get { return _mapDataId; }
		}

		public string GetMapHashString()
		{
			// Sorting by unit id makes the text independent of dictionary order; unit hash strings
			// are appended in live-list order.
			var json = _unitPos.OrderBy(x => x.Key).ToJson();
			return json + GetListUnitsJson(_units);
		}

		private string GetListUnitsJson(List<Unit> units)
		{
			var result = string.Empty;
			foreach (var unit in units)
			{
				result += unit.GetUnitHashString();

			}
			return result;
		}

		public void RemoveUnit(string unitId)
		{
			// Ids not in the live list are ignored. Otherwise the unit is marked Death, moved to
			// the end of the dead list and loses its position, so GetLastDeadUnit returns it next.
			var remUnit = _units.FirstOrDefault(x => x.UniqId == unitId);
			if (remUnit == null) return;
			remUnit.SetState(UnitState.Death);
			_units.Remove(remUnit);
			_deadUnits.Add(remUnit);
			_unitPos.Remove(unitId);
		}

		public void RemoveUnitPosition(string unitId)
		{
			_unitPos.Remove(unitId);
		}

		public void AddUnitPosition(string unitId, Hex hex)
		{
			// Dictionary.Add throws if the id already has a position.
			_unitPos.Add(unitId, hex);
		}

		public Unit GetUnitWithState(UnitState state)
		{
			// Current state wins; possible states, set only while GetPossibleEffects is running,
			// are checked second.
			var result = _units.FirstOrDefault(x => x.GetState() == state) ?? _units.FirstOrDefault(x => x.GetPossibleState() == state);

			return result;
		}

		public Unit GetLastDeadUnit()
		{
			// The last dead unit still in Death state, which is the most recently removed one when
			// RemoveUnit appended it.
			return _deadUnits.LastOrDefault(x => x.GetState() == UnitState.Death);
		}

		public Unit GetJustDeadUnit()
		{
			// The first, that is the earliest appended, dead unit still in Death state.
			return _deadUnits.FirstOrDefault(x => x.GetState() == UnitState.Death);
		}

		public Unit GetAttackUnit()
		{
			// A melee attacker takes precedence over a shooter.
			var unit = GetUnitWithState(UnitState.Kick);
			if (unit == null)
			{
				unit = GetUnitWithState(UnitState.Shoot);
			}

			return unit;
		}

		public List<Hex> GetEnemyUnitHexForUnit(Unit unit)
		{
			var result = new List<Hex>();
			// Every positioned id must resolve to a unit, because IsEnemy is called on the lookup
			// result.
			foreach (var keyValuePair in _unitPos)
			{
				if (GetUnitByUniqId(keyValuePair.Key).IsEnemy(unit))
				{
					result.Add(keyValuePair.Value);
				}
			}
			return result;
		}

		public List<Unit> GetEnemyUnitsInAttackSector(Unit attackUnit, Unit defUnit)
		{
			var result = new List<Unit>();
			var attackCell = GetUnitCell(attackUnit.UniqId);
			var targetCell = GetUnitCell(defUnit.UniqId);

			var attackNeighbours = GetNeighboursHexs(attackCell.Hex);
			var defNeighbours = GetNeighboursHexs(targetCell.Hex);

			// Hexes adjacent to both units, compared by coordinates rather than by reference.
			var intersectHexes = attackNeighbours.Where(x => defNeighbours.Any(y => (y.X == x.X && y.Y == x.Y))).ToList();

			foreach (var hex in intersectHexes)
			{
				// Occupants are read from GameState.Instance.DynamycMap, not from this instance.
				var neighbourUnit = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
				if (neighbourUnit != null && attackUnit.IsEnemy(neighbourUnit))
				{
					result.Add(neighbourUnit);
				}
			}

			// The defender is always appended last, after any flanking enemies.
			result.Add(defUnit);

			return result;
		}

		public bool IsNoShoot(CellData cell)
		{
			if (cell == null) return false;
			// Blocked either by the cell's own flag or by an occupant that has an UnderShield
			// ability.
			return cell.IsNoShoot || (IsUnitOnHex(cell.Hex) && GetUnitOnHex(cell.Hex).HaveAbilityWithType(AbilityType.UnderShield));
		}

		public List<Hex> GetAllyUnitHexForUnit(Unit unit)
		{
			var result = new List<Hex>();
			foreach (var keyValuePair in _unitPos)
			{
				if (!GetUnitByUniqId(keyValuePair.Key).IsEnemy(unit))
				{
					result.Add(keyValuePair.Value);
				}
			}
			return result;
		}

		public List<Hex> GetAllAllyUnitHex(string ownerId)
		{
			var result = new List<Hex>();
			foreach (var keyValuePair in _unitPos)
			{
				if (GetUnitByUniqId(keyValuePair.Key).OwnerId == ownerId)
				{
					result.Add(keyValuePair.Value);
				}
			}
			return result;
		}

		public List<Hex> GetAllHexes()
		{
			// Built once from Cells on first use. Callers get the cached list itself, so they must
			// not modify it.
			if (_allMapHexes.Count == 0)
			{
				foreach (var keyValuePair in Cells)
				{
					_allMapHexes.Add(keyValuePair.Hex);
				}
			}
			return _allMapHexes;
		}

		public List<Hex> GetAllUnitHex()
		{
			var result = new List<Hex>();
			foreach (var keyValuePair in _unitPos)
			{
				result.Add(keyValuePair.Value);
			}
			return result;
		}

		public List<Unit> GetAllyUnit(string userId)
		{
			var result = new List<Unit>();
			foreach (var keyValuePair in _unitPos)
			{
				// Unlike GetAllAllyUnit, this covers only positioned units and asks each unit
				// whether it is hostile to the user instead of comparing owners.
				if (!GetUnitByUniqId(keyValuePair.Key).IsUserEnemy(userId))
				{
					result.Add(GetUnitByUniqId(keyValuePair.Key));
				}
			}
			return result;
		}

		public List<Unit> GetAllAllyUnit(string userId)
		{
			var result = new List<Unit>();
			// Matched by owner id over live and dead units, whether or not they have a position.
			result.AddRange(_units.Where(x => x.OwnerId.Equals(userId)));
			result.AddRange(_deadUnits.Where(x => x.OwnerId.Equals(userId)));
			return result;
		}

		public List<Unit> GetAllEnemyUnit(string userId)
		{
			var result = new List<Unit>();
			result.AddRange(_units.Where(x => x.OwnerId.Equals(userId) == false));
			result.AddRange(_deadUnits.Where(x => x.OwnerId.Equals(userId) == false));
			return result;
		}

		public List<Unit> GetAllUnits()
		{
			var result = new List<Unit>();
			result.AddRange(_units);
			result.AddRange(_deadUnits);
			return result;
		}

		public List<string> GetWinnerUnits(string winnerId)
		{
			var winners = new List<string>();
			foreach (var keyValuePair in _unitPos)
			{
				// Returns the ids of positioned units that are not hostile to the winner.
				if (!GetUnitByUniqId(keyValuePair.Key).IsUserEnemy(winnerId))
				{
					winners.Add(keyValuePair.Key);
				}
			}
			return winners;
		}

		public List<Unit> GetEnemyUnit(string userId)
		{
			var result = new List<Unit>();
			foreach (var keyValuePair in _unitPos)
			{
				if (GetUnitByUniqId(keyValuePair.Key).IsUserEnemy(userId))
				{
					result.Add(GetUnitByUniqId(keyValuePair.Key));
				}
			}
			return result;
		}

		public void ResetPossibleStates()
		{
			// Dead-list units keep whatever possible state they had.
			_units.ForEach(x => x.SetPossibleState(UnitState.Idle));
		}

		public void MoveUnitTo(string unitId, Hex moveTo)
		{
			var cellData = GetCell(moveTo);
			// The target must be on the map, exist in Cells, be passable and be empty.
			if (!MapStatic.IsHexValid(moveTo) || cellData == null || !IsFullPassability(cellData))
			{
				return;
			}
			var oldPos = GetUnitHex(unitId);
			// Distance in hexes; for example, a move from (1,1) to (3,2) costs 2 move points.
			var dist = GetDistanceBetweenHex(oldPos, moveTo);
			if (!MapStatic.IsHexValid(oldPos))
			{
				return;
			}
			_unitPos[unitId] = moveTo;
			GameState.Instance.Logger.Log("Move", moveTo.ToString());
			// Move points are charged only when the moved unit is the room's currently selected
			// unit.
			if (GameState.Instance.CurrentRoom.SelectedUnit.Equals(unitId))
			{
				GetUnitByUniqId(unitId).MoveCountChange(dist);
			}
		}

		public List<Hex> GetHexesInRadius(Hex hex, int radius)
		{
			// Inclusive radius, so radius 0 returns just the hex itself when it lies on the map.
			return GetAllHexes().Where(x => { return GetDistanceBetweenHex(hex, x) <= radius; }).ToList();
		}

		public List<Hex> GetOutputLayerHexesInRadius(Hex hex, int radius)
		{
			// Only the ring at exactly that distance.
			return GetAllHexes().Where(x => { return GetDistanceBetweenHex(hex, x) == radius; }).ToList();
		}

		public bool IsFullPassability(CellData cell)
		{
			if (cell == null) return false;
			// Static terrain passability combined with the cell being unoccupied.
			return cell.IsFullPassability && !IsUnitOnCell(cell);
		}

		public bool IsFullPassability(Hex hex)
		{
			return IsFullPassability(GetCellByHex(hex));
		}


		public void ShuffleUnits()
		{
			// Keys are copied first so the dictionary can be written while looping. Each new
			// position is stored before the next draw, so later draws treat earlier picks as
			// occupied and no two units end up sharing a hex.
			var keys = new List<string>(_unitPos.Keys);
			foreach (var key in keys)
			{
				_unitPos[key] = GetRandomFreeHex(GameState.Instance.Random.GetRandom("random"));
			}
		}

		public Hex GetRandomFreeHex(IBushidoRandom random)
		{
			var result = Cells[random.Next(Cells.Count - 1)];

			// Redraws until it hits a passable, empty cell.
			while (!IsFullPassability(result))
			{
				result = Cells[random.Next(Cells.Count - 1)];
			}

			return result.Hex;
		}

		public Hex GetAvailableHexBySide(Side side)
		{
			Hex resultHex = null;
			var hexes = side != Side.Left
				? new List<Hex>(GameState.Instance.Map.DefaultRightPositions)
				: new List<Hex>(GameState.Instance.Map.DefaultLeftPositions);
			// Default side positions are tried in X-then-Y order; if none is free, a random free
			// hex is drawn from the "position" stream.
			var sortedHexes = hexes.OrderBy(x => x.X).ThenBy(y => y.Y);
			foreach (var hex in sortedHexes)
			{
				var cell = GetCell(hex);
				if (IsFullPassability(cell))
				{
					resultHex = hex;
					break;
				}
			}

			if (resultHex == null)
			{
				resultHex = GetRandomFreeHex(GameState.Instance.Random.GetRandom("position"));
			}

			return resultHex;
		}

		public CellData GetCellByDirection(CellData source, int direction)
		{
			var hex = source.GetHexByDirection(direction);
			return GetCellByHex(hex);
		}

		public CellData GetCellByHex(Hex hex)
		{
			if (hex == null) return null;
			// Linear search by coordinate values; returns null for a null hex or a hex that is not
			// on the map.
			return Cells.FirstOrDefault(x => x.Hex.X == hex.X && x.Hex.Y == hex.Y);
		}

		public CellData GetCell(Hex hex)
		{
			return GetCellByHex(hex);
		}

		public bool IsUnitOnCell(CellData cell)
		{
			return IsUnitOnHex(cell.Hex);
		}

		public bool IsUnitOnHex(Hex hex)
		{
			return _unitPos.Any(x => x.Value.X == hex.X && x.Value.Y == hex.Y);
		}

		bool IsNoUnitOnHex(Hex hex)
		{
			return !IsUnitOnHex(hex);
		}

		public Unit GetUnitOnCell(CellData cell)
		{
			return GetUnitByUniqId(GetUnitIdOnCell(cell));
		}

		public Unit GetUnitOnHex(Hex hex)
		{
			return GetUnitByUniqId(GetUnitIdOnHex(hex));
		}

		string GetUnitIdOnHex(Hex hex)
		{
			// For an empty hex the default pair has a null key, and GetUnitByUniqId then finds
			// nothing, so GetUnitOnHex returns null.
			return _unitPos.FirstOrDefault(x => x.Value.X == hex.X && x.Value.Y == hex.Y).Key;
		}

		string GetUnitIdOnCell(CellData cell)
		{
			return GetUnitIdOnHex(cell.Hex);
		}

		public List<Hex> GetNeighboursHexs(Hex hex)
		{
			// The hex must be on the map; otherwise GetCellByHex returns null.
			return GetCellByHex(hex).GetNeighboursHexs();
		}

		public void UpdateUnitsEffects()
		{
			foreach (var unit in _units)
			{
				if (!unit.IsLive)
				{
					continue;
				}

				var currentUnitPosition = GetUnitHex(unit.UniqId); //current position
				var cell = GetCell(currentUnitPosition);

				// Applies the current cell's environment effects first, then modifiers based on
				// adjacent live enemies.
				ApplyUnitMoveEffects(unit, cell);
			}
		}

		public void MoveUnitTo(Unit unit, Hex moveTo)
		{
			if (_units.Contains(unit))
			{
				MoveUnitTo(unit.UniqId, moveTo);
			}
		}

		public void SetUnitPosition(Unit unit, Hex position)
		{
			// Only replaces an existing position, and skips the passability check and move-point
			// charge done by MoveUnitTo.
			if (_units.Contains(unit) && _unitPos.ContainsKey(unit.UniqId))
			{
				_unitPos[unit.UniqId] = position;
			}
		}

		public string GetRandomLiveUnitId()
		{
			return GetRandomLiveUnit().UniqId;
		}

		public Unit GetRandomLiveUnit()
		{
			var liveUnits = _units.Where(x => x.IsLive).ToList();
			return liveUnits[GameState.Instance.Random.GetRandom(string.Empty).Next(liveUnits.Count - 1)];
		}

		public List<Unit> GetMyLiveUnits()
		{
			return _units.Where(x => x.OwnerId.Equals(GameState.Instance.MyId) && x.IsLive).ToList();
		}

		public List<Unit> GetEnemyLiveUnits()
		{
			return _units.Where(x => x.OwnerId.Equals(GameState.Instance.MyId) == false && x.IsLive).ToList();
		}


		public List<Unit> GetEnemyLiveUnitsForUser(string userId)
		{
			return _units.Where(x => x.OwnerId.Equals(userId) == false).ToList();
		}

		public List<Unit> GetEnemyDeadUnits()
		{
			return GetEnemyDeadUnitsForUser(GameState.Instance.MyId);
		}

		public List<Unit> GetEnemyDeadUnitsForUser(string userId)
		{
			var result = new List<Unit>();
			result.AddRange(_deadUnits.Where(x => x.OwnerId.Equals(userId) == false).ToList());
			// Also counts units that are still in the live list but flagged as not live.
			result.AddRange(_units.Where(x => x.OwnerId.Equals(userId) == false && x.IsLive == false).ToList());

			return result;
		}


		public List<Unit> GetMyDeadUnits()
		{
			return GetMyDeadUnitsForUser(GameState.Instance.MyId);
		}

		public List<Unit> GetMyDeadUnitsForUser(string userId)
		{
			var result = new List<Unit>();
			result.AddRange(_deadUnits.Where(x => x.OwnerId.Equals(userId)).ToList());
			result.AddRange(_units.Where(x => x.OwnerId.Equals(userId) && x.IsLive == false).ToList());
			return result;
		}

		public List<Unit> GetUserDeadUnits(string userId)
		{
			return _deadUnits.Where(x => x.OwnerId.Equals(userId)).ToList();
		}

		public int GetUserUnitCount(string ownerId)
		{
			var result = 0;
			foreach (var unit in _units)
			{
				if (unit.IsLive && unit.OwnerId == ownerId)
				{
					result++;
				}
			}
			return result;
		}

		void ApplyUnitMoveEffects(Unit unit, CellData cellData)
		{
			if (unit == null)
			{
				return;
			}

			if (cellData.Effects != null)
			{
				foreach (var effect in cellData.Effects)
				{
					unit.ApplyEnviromentEffect(effect);
				}
			}

			var neighbourUnit = GetNeighboursEnemy(unit, cellData);
			unit.TryApplyModificators(cellData, neighbourUnit);
		}

		public List<CellData> GetNeighboursEnemy(Unit unit, CellData cellData)
		{
			var hexes = cellData.GetNeighboursHexs();
			var result = new List<CellData>();
			foreach (var hex in hexes)
			{
				var cell = GetCellByHex(hex);
				// IsUnitOnHex is checked first so that GetUnitOnCell cannot return null here.
				if (IsUnitOnHex(hex) && GetUnitOnCell(cell).IsEnemy(unit) && GetUnitOnCell(cell).IsLive)
				{
					result.Add(GetCellByHex(hex));
				}
			}

			return result;
		}

		public List<CellData> GetNeighboursCovers(CellData cellData)
		{
			if (cellData == null)
			{
				return new List<CellData>();
			}
			var hexes = cellData.GetNeighboursHexs();
			var result = new List<CellData>();
			foreach (var hex in hexes)
			{
				var cell = GetCellByHex(hex);
				// Cover is terrain only: occupied but passable cells are not included.
				if (cell != null && !cell.IsFullPassability)
				{
					result.Add(GetCellByHex(hex));
				}
			}

			return result;
		}

		public List<Unit> GetNeighboursAllies(Unit unit, CellData cellData = null)
		{
			var result = new List<Unit>();
			if (unit == null)
			{
				return result;
			}

			if (cellData == null)
			{
				// Falls back to the unit's own cell and returns an empty list if the unit has no
				// position.
				cellData = GetUnitCell(unit.UniqId);
			}

			if (cellData == null)
			{
				return result;
			}


			var hexes = cellData.GetNeighboursHexs();
			foreach (var hex in hexes)
			{
				var cell = GetCellByHex(hex);
				if (IsUnitOnHex(hex))
				{
					var hexUnit = GetUnitOnCell(cell);
					// Checks whether the neighbour is alive.
					if (!hexUnit.IsEnemy(unit) && hexUnit.IsLive)
					{
						result.Add(hexUnit);
					}
				}
			}

			return result;
		}

		public Hex GetUnitHex(string unitId)
		{
			// Returns null when the unit has no position.
			return _unitPos.ContainsKey(unitId) == false ? null : _unitPos[unitId];
		}

		public Hex GetUnitHex(Unit unit)
		{
			return GetUnitHex(unit.UniqId);
		}

		public CellData GetUnitCell(string unitId)
		{
			var hex = GetUnitHex(unitId);
			return GetCellByHex(hex);
		}

		public Unit GetUnitByUniqId(string uniqId)
		{
			// Live units take priority over a dead unit with the same id.
			if (_units.Any(x => x.UniqId == uniqId))
			{
				return _units.FirstOrDefault(x => x.UniqId == uniqId);
			}
			return _deadUnits.FirstOrDefault(x => x.UniqId == uniqId);
		}

		public Unit GetUnitByUniqIdAbilityCalculate(string uniqId)
		{
			var unit = GetUnitByUniqId(uniqId);
			CalculateUnitAbilityEffects(unit);
			// Abilities are recalculated for a dead unit too, but the result comes only from the
			// live list, so the call returns null for a dead id.
			return _units.FirstOrDefault(x => x.UniqId == uniqId);
		}

		void CalculateUnitAbilityEffects(Unit unit)
		{
			if (unit != null)
			{
				unit.CheckAbilityesEffects();
			}
		}

		public void CalculateAllUnitAbilityes()
		{
			ResetPossibleStates();
			// Iterates a copy so that ability processing that adds or removes units cannot break
			// the loop.
			var knownAbilityes = new List<Unit>(_units);
			foreach (var unit in knownAbilityes)
			{
				if (unit.GetState() != UnitState.Death)
				{
					CalculateUnitAbilityEffects(unit);
				}
			}
		}

		public List<Pair<AbilityType, Effect>> GetPossibleEffects(Unit attackUnit, Unit targetUnit)
		{
			var result = new List<Pair<AbilityType, Effect>>();
			var distance = GetDistanceBetweenUnits(attackUnit, targetUnit);
			// Adjacent targets mark a melee preview; ranged units at more than one hex mark a
			// shot. Otherwise nothing is set and an empty list is returned.
			if (distance == 1)
			{
				attackUnit.SetPossibleState(UnitState.Kick);
				targetUnit.SetPossibleState(UnitState.Target);
			}
			else if (distance > 1 && attackUnit.IsRange)
			{
				attackUnit.SetPossibleState(UnitState.Shoot);
				targetUnit.SetPossibleState(UnitState.Target);
			}
			else
			{
				return result;
			}

			// The attacker's effects are read while the possible states are set;
			// ResetPossibleStates then clears the preview for all live units.
			result.AddRange(attackUnit.GetPossibleEffects());

			if (targetUnit.HaveAbilityWithType(AbilityType.BiggerTarget))
			{
				result.Add(new Pair<AbilityType, Effect>(AbilityType.BiggerTarget, Game.I.Config.Effects["sdb1"]));
			}

			ResetPossibleStates();

			return result;
		}

		public int GetDistanceBetweenUnits(Unit unit, Unit targetUnit)
		{
			var hex0 = GetUnitHex(unit.UniqId);
			var hex1 = GetUnitHex(targetUnit.UniqId);
			return GetDistanceBetweenHex(hex0, hex1);
		}

		public static int GetDistanceBetweenHex(Hex a, Hex b)
		{
			var aCube = Hex2Cube(a);
			var bCube = Hex2Cube(b);
			// Cube distance is half the sum of axis differences. For example, (3,2) becomes cube
			// (2,-4,2) and (1,1) becomes (1,-2,1), so the distance is (1+2+1)/2 = 2.
			return (int)Math.Round(((Math.Abs(aCube.X - bCube.X) + Math.Abs(aCube.Y - bCube.Y) + Math.Abs(aCube.Z - bCube.Z)) / 2.0f));
		}

		public void AddUnit(Unit unit, Hex position)
		{
			if (!MapStatic.IsHexValid(position) || unit == null)
			{
				return;
			}

			// Any older copy of the same id is dropped from both lists first, so re-adding a dead
			// unit revives it. The id must not already have a position, because Dictionary.Add
			// throws.
			_units.RemoveAll(x => x.UniqId.Equals(unit.UniqId));
			_deadUnits.RemoveAll(x => x.UniqId.Equals(unit.UniqId));

			_units.Add(unit);
			_unitPos.Add(unit.UniqId, position);
		}

		public void InitMapForGame(ConfigData config)
		{
		}

		public void InitUnitOnMap(List<Unit> ru, List<Unit> lu)
		{
			foreach (var unit in ru)
			{
				// StartPositionOnMap is one-based, so position 1 uses index 0 of the default list.
				var hex = _currentMap.DefaultRightPositions[unit.StartPositionOnMap - 1];
				AddUnit(unit, hex);
			}

			foreach (var unit in lu)
			{
				var hex = _currentMap.DefaultLeftPositions[unit.StartPositionOnMap - 1];
				AddUnit(unit, hex);
			}
		}

		public void InitUnitOnMap(Dictionary<Unit, Hex> ru)
		{
			foreach (var keyValuePair in ru)
			{
				AddUnit(keyValuePair.Key, keyValuePair.Value);
			}
		}

		public void InitSingleUnitOnMap(Unit unit, Hex position)
		{
			AddUnit(unit, position);
		}

		public void RemoveSingleUnitFromMap(string s)
		{
			// Unlike RemoveUnit, the unit is not moved to the dead list and its state is not
			// changed.
			_units.RemoveAll(x => x.UniqId.Equals(s));
			_unitPos.Remove(s);
		}

		public static List<Hex> Line(Hex from, Hex to)
		{
			var hexes = new List<Hex>();
			var N = GetDistanceBetweenHex(from, to);

			// Math.Max avoids division by zero when both ends match, which yields a single hex.
			// From (1,1) to (3,2), N = 2, so samples are taken at t = 0, 0.5 and 1.
			var step = 1.0f / Math.Max(N, 1);
			for (int i = 0; i <= N; i++)
			{
				hexes.Add(CubeToHex(CubeRound(CubeLerp(Hex2Cube(from), Hex2Cube(to), step * i))));
			}

			return hexes;
		}

		static Hex CubeToHex(Cube cube)
		{
			// Inverse of Hex2Cube: the row is z, and the column adds back half of z rounded down
			// to an even value.
			var col = (int)Math.Round((cube.X + (cube.Z - ((int)cube.Z & 1)) / 2f));
			var row = (int)Math.Round(cube.Z);
			return new Hex(col, row);
		}

		static Cube Hex2Cube(Hex h)
		{
			// Converts row-offset (column, row) to cube coordinates with x + y + z = 0; for
			// example, (1,1) becomes (1,-2,1).
			var x = h.X - (h.Y - (h.Y & 1)) / 2;
			var z = h.Y;
			var y = -x - z;
			return new Cube(x, y, z);
		}

		static Cube CubeLerp(Cube a, Cube b, float t)
		{
			return new Cube(a.X + (b.X - a.X) * t,
				a.Y + (b.Y - a.Y) * t,
				a.Z + (b.Z - a.Z) * t);
		}

		static Cube CubeRound(Cube h)
		{
			double xr = Math.Round(h.X);
			double yr = Math.Round(h.Y);
			double zr = Math.Round(h.Z);

			double x_diff = Math.Abs(xr - h.X);
			double y_diff = Math.Abs(yr - h.Y);
			double z_diff = Math.Abs(zr - h.Z);
			// The axis with the largest rounding error is recomputed from the other two, which
			// keeps x + y + z = 0 after rounding.
			if (x_diff > y_diff && x_diff > z_diff)
			{
				xr = -yr - zr;
			}
			else if (y_diff > z_diff)
			{
				yr = -xr - zr;
			}
			else
			{
				zr = -xr - yr;
			}
			return new Cube((float)xr, (float)yr, (float)zr);
		}

		public int GetDiceForRangeAttack(string unit, string target)
		{
			return GetDiceForRangeAttack(GetUnitByUniqId(unit), GetUnitByUniqId(target));
		}

		public int GetDiceForRangeAttack(Unit unit, Unit target)
		{
			var result = unit.GetDiceCount(0);
			var unitHex = GetUnitHex(unit.UniqId);
			var targetHex = GetUnitHex(target.UniqId);

			var dist = GetDistanceBetweenHex(unitHex, targetHex);
			int minusFromThrowRange;
			if (!unit.IsFireShoot)
			{
				// Beyond RangeHexesForMinusCube hexes, one die is lost per full multiple of that
				// distance. For example, with a range of 3 and a distance of 7, four dice become 4
				// - 2 = 2.
				minusFromThrowRange = dist <= _config.RangeHexesForMinusCube
					? 0
					: (dist) / _config.RangeHexesForMinusCube;
				result -= minusFromThrowRange;
			}

			// The remaining dice cap how far the line is inspected: 2 dice at range 3 give 6
			// hexes, counted from the shooter's own hex.
			var allCubesToQuit = result * _config.RangeHexesForMinusCube;

			var hexLine = Line(unitHex, targetHex);

			var allHexQuit = 0;
			foreach (var y in hexLine)
			{
				allHexQuit++;

				// Hexes within one step of the shooter never block.
				if (GetDistanceBetweenHex(unitHex, y) <= 1)
				{
					continue;
				}

				if (unit.IsFireShoot == false && allHexQuit > allCubesToQuit)
				{
					break;
				}

				var cell = GetCell(y);

				// The shooter and the target do not block their own line.
				if (IsUnitOnCell(cell) && (GetUnitOnCell(cell).UniqId == unit.UniqId || GetUnitOnCell(cell).UniqId == target.UniqId))
				{
					continue;
				}

				// Any other unit or any placed object on the line costs one die; the final result
				// is at least 1.
				if (IsUnitOnCell(cell) || string.IsNullOrEmpty(cell.ObjectId) == false)
				{
					result--;
				}
			}

			if (result < 1) result = 1;

			return result;
		}

		public void ResetUnitSkipTurn()
		{
			foreach (var unit in _units)
			{
				unit.IsSkipTurn = false;
			}
		}

		public void InitRandomObjects()
		{
			// Only arena maps with candidate positions get random objects.
			if (_currentMap.Type != MapTypes.Arena || _currentMap.RandomMapObjectsPositions == null || _currentMap.RandomMapObjectsPositions.Count <= 0) return;

			// Uses a fresh System.Random, not the game's named random streams.
			var random = new Random();
			for (int i = 0; i < 12; i++)
			{
				Hex hex = GetRandomFreeHexForRandomObjects(random, _currentMap.RandomMapObjectsPositions);
				if (hex == null)
				{
					continue;
				}

				var cell = GetCell(hex);
				// Each block makes its cell impassable, so later draws reject it and any candidate
				// next to it.
				cell.Passability = -1;
				cell.ObjectId = "block";
			}
		}

		void InitMapTokenPositions()
		{
			if (_currentMap.Type != MapTypes.Arena)
			{
				// Non-arena maps share the static map's list reference.
				MapTokenPositions = _currentMap.MapTokenPositions;
				return;
			}


			MapTokenPositions = new List<Hex>();
			if (_currentMap.RandomMapObjectsPositions == null || _currentMap.RandomMapObjectsPositions.Count <= 0) return;
			var random = new Random();
			// Tokens do not change cell passability, so the same hex can be drawn more than once.
			for (int i = 0; i < 3; i++)
			{
				Hex hex = GetRandomFreeHexForRandomObjects(random, _currentMap.RandomMapObjectsPositions);
				if (hex == null)
				{
					continue;
				}

				MapTokenPositions.Add(hex);
			}
		}

		private Hex GetRandomFreeHexForRandomObjects(Random random, List<Hex> hexes)
		{
			var result = false;
			Hex currentHex = null;
			var attemp = 0;
			// A candidate needs a passable, empty cell whose on-map neighbours are all passable
			// and empty. If 50 tries pass without a match, the last candidate drawn is returned
			// anyway, so callers may receive a hex that failed the check.
			while (!result && attemp < 50)
			{
				attemp++;
				currentHex = hexes[random.Next(hexes.Count - 1)];
				if (IsFullPassability(GetCell(currentHex)))
				{
					result = true;
					foreach (var hex in GetCell(currentHex).GetNeighboursHexs())
					{
						var cell = GetCell(hex);
						if (cell != null && !IsFullPassability(cell))
						{
							result = false;
						}
					}
				}
			}

			return currentHex;
		}

		/// <summary>
		/// Cache for GetAllHexes. It is not serialized and not copied by Clone, so it starts empty
		/// after loading or cloning.
		/// </summary>
		private List<Hex> _allMapHexes = new List<Hex>();
	}
}
