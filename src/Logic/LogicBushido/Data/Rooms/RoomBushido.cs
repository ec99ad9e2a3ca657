/*
 * Holds the state of one two-player battle and runs its turn flow. That state covers a turn queue
 * of unit ids with an end-of-round marker, each player's deck, morale and surrender flag, the map,
 * per-unit dynamic data, room-wide abilities with their effects, statistics and the turn timer.
 * StartNewRound drives each turn: it rotates the queue through UpdateQueue, which removes dead
 * units and calls NewRound when the marker reaches the front, then reloads the hand, recalculates
 * abilities and room effects and refills the cached reachable hexes. Card play goes through
 * UseCard, which checks cost and conditions, applies the ability, charges morale and then rechecks
 * room effects. Movement and melee queries share the cached lists _hexs and _sideHexs, several AI
 * helpers score a unit's situation, and much of the work goes through the GameState singleton for
 * its DynamycMap, view animations and logging.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.MapTokens;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Data.Units;
using System;
using Assets.Logic.LogicBushido.PathTools;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Data.Rooms
{
    /// <summary>
    /// Only members marked JsonProperty are serialized. Fields without it, such as _roomEffects,
    /// _sideHexs, _gamePaused, _iWantSurrender and the ready and finish flags, come back at their
    /// initializer or constructor values after a round trip.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class RoomBushido
    {
        /// <summary>
        /// Sentinel id kept in _unitsQueue among the unit ids. Units before it act in the current
        /// round and units after it act in the next. When UpdateQueue finds it at the front, the
        /// round ends and the marker moves to the back.
        /// </summary>
        protected const string EndRound = "EndRound";
        protected const int StartMoralCount = 10;
        /// <summary>
        /// Upper bound enforced by AddMoral; morale has no lower bound in this class.
        /// </summary>
        private int _maxMoral = GlobalConstants.MAX_MORAL;

        [JsonProperty]
        protected int _roundNow;
        [JsonProperty]
        protected bool _isGameStarted;
        [JsonProperty]
        protected int _roundTimeOut;
        [JsonProperty]
        protected string _uniqRoomId;
        /// <summary>
        /// Counts turns. StartNewRound raises it once per call and skips the queue rotation while
        /// it is still 0, so the unit at the front when the game begins keeps the first turn.
        /// </summary>
        [JsonProperty]
        protected int _turnNo;
        [JsonProperty]
        public MapTokenManager MapTokenManager;
        [JsonProperty]
        public BattleType GameMode;
        /// <summary>
        /// Turn order. Index 0 is the acting unit unless it holds the EndRound marker, and a unit
        /// that skipped may appear twice. Many readers index [0] or [1] directly, so the list must
        /// not be empty while a battle runs.
        /// </summary>
        [JsonProperty]
        protected List<string> _unitsQueue;
        /// <summary>
        /// Effect entries keyed by room ability Id, with a key into Game.I.Config.Effects as the
        /// value. CheckRoomAbilityesEffects keeps this in step with _roomAbilityesApplyed, and
        /// CalcNewMoral reads the values. Not serialized.
        /// </summary>
        protected Dictionary<string, string> _roomEffects;
        [JsonProperty]
        protected List<Ability> _roomAbilityesApplyed;
        [JsonProperty]
        protected MapData _currentMap;
        [JsonProperty]
        protected bool _isRoundStarted;
        [JsonProperty]
        protected bool _isUsedOrders;
        /// <summary>
        /// Per-unit data found by UniqId with First, which throws when no entry matches. Every
        /// accessor that reads it therefore needs the id registered here, for example through
        /// InvokeUnit or AddUnitToMap.
        /// </summary>
        [JsonProperty]
        protected List<UnitDynamicData> _UnitDynamicDatas;
        [JsonProperty]
        protected GameStatistic _Statistic;
        [JsonProperty]
        protected int _roundTime;

        /// <summary>
        /// Cards each player has played, in play order. UseCard creates a player's list on first
        /// use, GetLastUsedOrder and GetPrevUsedOrder read orders from its end, and IsAbilityUsed
        /// scans it.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, List<Card>> UsedCards;

        [JsonProperty]
        public Dictionary<string, DiceDropHelper> UserDropHelpers;

        /// <summary>
        /// Running total of positive morale each player has gained; only AddMoral writes it.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> AddedMoral;

        /// <summary>
        /// Maps a unit id to the last round number in which it started a turn. StartNewRound
        /// updates only ids already present, and the delete methods drop ids as units leave.
        /// </summary>
        [JsonProperty]
        protected Dictionary<string, int> _staticUnitsQueue;

        [JsonProperty]
        protected Dictionary<string, InGamePlayerData> _playersDatas;

        /// <summary>
        /// Damage keyed by the player credited with dealing it, which is the opponent of the player
        /// whose unit took it (see DamageRecieve).
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> DamageDealed;

        /// <summary>
        /// Id inserted by AddUnitToNextTurn for one extra turn. UpdateQueue does not re-append it
        /// after that turn and then clears it. Only one id is held at a time.
        /// </summary>
        [JsonProperty]
        protected string _tempUnitInQueue;

        [JsonProperty]
        protected bool _casual;

        /// <summary>
        /// Whole seconds since the Unix epoch, in UTC, when the current turn began; InitTimer
        /// subtracts it from the current time.
        /// </summary>
        [JsonProperty]
        protected int _startRoundTimeStamp;

        public bool AllReady;

        public bool ResponseFinishBattle;

        public bool BattleFinished;

        /// <summary>
        /// Json.NET calls this constructor before populating the properties. It creates the
        /// internal lists and dictionaries empty. UsedCards, UserDropHelpers, AddedMoral,
        /// DamageDealed, MapTokenManager and _currentMap are left null by this constructor.
        /// </summary>
        [JsonConstructor]
        protected RoomBushido()
        {
            _unitsQueue = new List<string>();
            _staticUnitsQueue = new Dictionary<string, int>();
            _roomEffects = new Dictionary<string, string>();
            _roomAbilityesApplyed = new List<Ability>();
            _playersDatas = new Dictionary<string, InGamePlayerData>();
            _UnitDynamicDatas = new List<UnitDynamicData>();
            _Statistic = new GameStatistic();
        }

        /// <summary>
        /// A room counts as full at exactly two players, the count that two-player lookups such as
        /// GetAnotherUserId work with.
        /// </summary>
        public bool IsFull
        {
            get
            {
                return _playersDatas.Count == 2;
            }
        }

        public bool IsGameStarted
        {
            get
            {
                return _isGameStarted;
            }
        }

        /// <summary>
        /// The deck handles the reroll and receives the player's side as its enum name string.
        /// </summary>
        public void ReRollCard(string playerId, List<Card> cards)
        {
            _playersDatas[playerId].Deck.ReRoll(cards, _playersDatas[playerId].Side.ToString());
        }

        /// <summary>
        /// Builds a separate RoomBushido and always returns the base type, even when called on a
        /// subclass. Id lists and dictionaries get new containers, while the map, tokens,
        /// abilities, unit data, statistics, drop helpers and player datas go through their own
        /// Clone methods. The card lists inside UsedCards are the same list objects as in the
        /// original. _sideHexs, _iWantSurrender, AllReady, ResponseFinishBattle and BattleFinished
        /// are left at their defaults.
        /// </summary>
        public virtual RoomBushido Clone()
        {
            RoomBushido room = new RoomBushido();
            room._roundNow = _roundNow;
            room._isGameStarted = _isGameStarted;
            room._roundTimeOut = _roundTimeOut;
            room._uniqRoomId = _uniqRoomId;
            room._gamePaused = _gamePaused;
            room._turnNo = _turnNo;

            room.MapTokenManager = MapTokenManager.Clone();

            room.GameMode = GameMode;
            room._unitsQueue = new List<string>(_unitsQueue);
            room._roomEffects = new Dictionary<string, string>(_roomEffects);
            room._roomAbilityesApplyed = Utils.Clone(_roomAbilityesApplyed);
            room._currentMap = _currentMap.Clone();
            room._isRoundStarted = _isRoundStarted;

            room._isUsedOrders = _isUsedOrders;
            room._UnitDynamicDatas = Utils.Clone(_UnitDynamicDatas);
            room._Statistic = _Statistic.Clone();

            room.UserDropHelpers = new Dictionary<string, DiceDropHelper>();

            foreach (KeyValuePair<string, DiceDropHelper> pair in UserDropHelpers)
            {
                room.UserDropHelpers.Add(pair.Key, (DiceDropHelper)pair.Value.Clone());
            }

            room._roundTime = _roundTime;

            room.UsedCards = new Dictionary<string, List<Card>>(UsedCards);
            room.AddedMoral = new Dictionary<string, int>(AddedMoral);
            room._staticUnitsQueue = new Dictionary<string, int>(_staticUnitsQueue);

            room._playersDatas = new Dictionary<string, InGamePlayerData>();
            foreach (KeyValuePair<string, InGamePlayerData> pair in _playersDatas)
            {
                room._playersDatas.Add(pair.Key, pair.Value.Clone());
            }

            room.DamageDealed = new Dictionary<string, int>(DamageDealed);
            room._tempUnitInQueue = _tempUnitInQueue;
            room._casual = _casual;
            room._startRoundTimeStamp = _startRoundTimeStamp;

            room.SingleRoomData = SingleRoomData.Clone();

            // new List<Hex>(null) throws, so this needs _hexs to have been created by a move-hex
            // getter or restored from JSON.
            room._hexs = new List<Hex>(_hexs);

            return room;
        }

        /// <summary>
        /// True when the queue holds fewer than two entries; with the EndRound marker present, that
        /// means at most one unit is left.
        /// </summary>
        public bool IsQueueEmpty()
        {
            return _unitsQueue.Count < 2;
        }

        /// <summary>
        /// Cache from the last GetAvailableMoveHexes: every hex the acting unit can reach or
        /// attack. It is serialized, so it survives a save and load.
        /// </summary>
        [JsonProperty]
        protected List<Hex> _hexs;
        /// <summary>
        /// Subset of the cache holding the hexes first reached on the final agility step.
        /// GetEndHexes returns it; it is not serialized.
        /// </summary>
        protected List<Hex> _sideHexs;

        /// <summary>
        /// Recomputes the cache for the unit at queue index 0, using its current Agility as the
        /// step count. Both lists are cleared first, so a missing or invalid start hex, for which
        /// GetMoveHexesFrom returns null, leaves them empty rather than holding the previous unit's
        /// hexes. On success the fields are replaced by the new lists.
        /// </summary>
        public List<Hex> GetAvailableMoveHexes()
        {
            if (_hexs == null)
            {
                _hexs = new List<Hex>();
            }
            if (_sideHexs == null)
            {
                _sideHexs = new List<Hex>();
            }
            _sideHexs.Clear();
            _hexs.Clear();
            // Reads index 0 directly, so this expects the front entry to be a unit id and not the
            // EndRound marker.
            int length = _currentMap.GetUnitByUniqId(_unitsQueue[0]).GetGameStat("Agility");
            Hex startHex = _currentMap.GetUnitHex(_unitsQueue[0]);

            Pair<List<Hex>, List<Hex>> pair = GetMoveHexesFrom(startHex, length);
            if (pair != null)
            {
                _hexs = pair.Item1;
                _sideHexs = pair.Item2;
            }
            return _hexs;
        }

        /// <summary>
        /// Runs the same search as GetAvailableMoveHexes but returns only the reachable list and
        /// leaves _hexs and _sideHexs untouched. ignoreControlZone lifts the control-zone stop even
        /// when the unit has no ControlZoneIgnore effect.
        /// </summary>
        public List<Hex> GetAvailableMoveHexesWithoutFill(bool ignoreControlZone = false)
        {
            int length = _currentMap.GetUnitByUniqId(_unitsQueue[0]).GetGameStat("Agility");
            Hex startHex = _currentMap.GetUnitHex(_unitsQueue[0]);

            Pair<List<Hex>, List<Hex>> pair = GetMoveHexesFrom(startHex, length, ignoreControlZone);

            return pair.Item1; ;
        }

        /// <summary>
        /// Returns the cache as last computed, without running the search, and creates an empty
        /// list if none exists yet. The melee helpers below read this, so their answers match
        /// whatever unit the cache was last computed for.
        /// </summary>
        public List<Hex> GetAvailableMoveHexesNoCalculate()
        {
            if (_hexs == null)
            {
                _hexs = new List<Hex>();
            }
            return _hexs;
        }

        /// <summary>
        /// True only when the marker is at the front; an empty queue gives false.
        /// </summary>
        public bool IsEndRound()
        {
            return _unitsQueue.Count > 0 && _unitsQueue[0].Equals(EndRound);
        }

        public List<string> GetUserIds()
        {
            return _playersDatas.Keys.ToList();
        }

        /// <summary>
        /// Writes the round and turn counts before returning the live object. AddMoral adds spent
        /// morale as negative numbers, so Abs reports the total as positive: spending 3 and then 2
        /// leaves -5, which is reported as 5.
        /// </summary>
        public GameStatistic GetStatistic()
        {
            _Statistic.CountRound = _roundNow;
            _Statistic.CountTurn = _turnNo;
            _Statistic.CountMoralUsed = Mathf.Abs(_Statistic.CountMoralUsed);
            return _Statistic;
        }

        /// <summary>
        /// This and the per-unit lookups that follow take the first UnitDynamicData with the given
        /// UniqId; First throws if none matches.
        /// </summary>
        public int GetStatForUnit(string uniqId, string stat)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).GetStat(stat);
        }

        public void AddExtraStat(string uniqId, string stat, int value)
        {
            _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AddExtraStat(stat, value);
        }

        public List<string> GetUnitCardIds(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AvailableCardIds;
        }

        public List<string> GetAllPossibleUnitCardIds(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AllCardsId;
        }

        /// <summary>
        /// The card goes to the hand of the unit's owner, with a fresh GUID in "N" format (32 hex
        /// digits, no dashes) as its instance id. UpdateHand then reloads the unit cards and raises
        /// the hand-changed event.
        /// </summary>
        public void AddUnitCardToUnit(string uniqId, string card)
        {
            _playersDatas[_currentMap.GetUnitByUniqId(uniqId).OwnerId].Deck.AddToHand(new Card(card, Guid.NewGuid().ToString("N")));
            UpdateHand(uniqId);
        }

        /// <summary>
        /// Adds to the card list in the unit's own dynamic data, whereas AddUnitCardToUnit puts the
        /// card in the owner's hand.
        /// </summary>
        public void AddTokenCardToUnit(string uniqId, string card)
        {
            _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AddUnitCard(card);
        }

        public int GetUnitTokenCount(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).GetTokenCount();
        }

        public void AddUnitCardToUser(string userId, string card)
        {
            _playersDatas[userId].Deck.AddToHand(new Card(card, Guid.NewGuid().ToString("N")));
        }

        public void RemoveUnitCardFromUnit(string uniqId, string card)
        {
            _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).RemoveUnitCard(card);
        }

        public int GetUnitLevel(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).Level;
        }

        public Quality GetUnitQuality(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).Quality;
        }

        /// <summary>
        /// Queues the HailMany and FinishBattle animations only when the winner still has units,
        /// then sets BattleFinished, which makes BattleIsFinished and SendStartNewRound stop
        /// acting. Single mode returns at that point. Other modes also close all open history and
        /// call the emitter's FinishBattle.
        /// </summary>
        public void FinishBattle()
        {
            GameState.Instance.Logger.Log("FinishBattle - ", GameState.Instance.CurrentRoom.GetWinnerId());
            List<string> units = GameState.Instance.DynamycMap.GetWinnerUnits(GameState.Instance.CurrentRoom.GetWinnerId());
            if (units.Count > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.HailMany, units);
                GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.FinishBattle);
            }
            BattleFinished = true;
            if (GameMode == BattleType.Single)
            {
                return;
            }
            GameState.Instance.HistoryManager.CloseAllHistory();
            GameState.Instance.Emiter.FinishBattle();
        }

        public List<AbilityType> GetUnitAbilities(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AvailableAbilityIds;
        }

        public List<AbilityType> GetAllPossibleUnitAbilities(string uniqId)
        {
            return _UnitDynamicDatas.First(x => x.UniqId.Equals(uniqId)).AllAbilitiesId;
        }

        public List<UnitDynamicData> GetAllDynamicUnits()
        {
            return _UnitDynamicDatas;
        }

        /// <summary>
        /// Owner of SelectedUnit, so a marker at the front is skipped.
        /// </summary>
        public string GetCurrentTurnUserId()
        {
            return _currentMap.GetUnitByUniqId(SelectedUnit).OwnerId;
        }

        /// <summary>
        /// The acting unit id: index 0, or index 1 when the marker is at the front. For example,
        /// [EndRound, A, B] gives A. The marker case needs at least two entries.
        /// </summary>
        public string SelectedUnit
        {
            get
            {
                return _unitsQueue[0].Equals(EndRound) ? _unitsQueue[1] : _unitsQueue[0];
            }
        }

        [JsonProperty]
        public SingleGameData SingleRoomData;

        /// <summary>
        /// Identifies the local user through Game.I.Me, whereas GetMyCardCount uses
        /// GameState.Instance.MyId.
        /// </summary>
        public int GetMyCountCardInDeck()
        {
            return _playersDatas[Game.I.Me.UserId].Deck.GetDeckCount();
        }

        /// <summary>
        /// Concatenates the turn number, the map hash string, the queue as JSON and every deck's
        /// hash, with no separators. GetHashBrokenIngo reports the same pieces separately. Queue
        /// order and the order in which _playersDatas is enumerated both change the result.
        /// </summary>
        public string GetRoomHashString()
        {
            return string.Format("{0}{1}{2}{3}", _turnNo, _currentMap.GetMapHashString(), Utils.ToJson(_unitsQueue), GetDeckHashString());
        }

        public string GetMapHashString()
        {
            return _currentMap.GetMapHashString();
        }

        public string GetUnitQueueHashString()
        {
            return Utils.ToJson(_unitsQueue);
        }

        /// <summary>
        /// Deck hashes are appended in _playersDatas enumeration order.
        /// </summary>
        public string GetDeckHashString()
        {
            string rez = string.Empty;
            foreach (InGamePlayerData data in _playersDatas.Values)
            {
                rez += data.Deck.GetHash();
            }
            return rez;
        }

        /// <summary>
        /// Reads index 0 without skipping the EndRound marker, unlike SelectedUnit.
        /// </summary>
        public Unit GetSelectedUnit
        {
            get
            {
                return _currentMap.GetUnitByUniqId(_unitsQueue[0]);
            }
        }

        /// <summary>
        /// Returns a new dictionary, so adding or removing keys does not touch the room, but its
        /// InGamePlayerData values are the objects the room itself uses.
        /// </summary>
        public Dictionary<string, InGamePlayerData> GetPlayerDatas
        {
            get
            {
                return new Dictionary<string, InGamePlayerData>(_playersDatas);
            }
        }

        /// <summary>
        /// Copy of the turn order with every EndRound marker removed. Index 0 of this list is the
        /// acting unit, which is why the current-unit helpers below use it.
        /// </summary>
        public List<string> UnitsQueue
        {
            get
            {
                List<string> lst = new List<string>(_unitsQueue);
                lst.RemoveAll(x => x.Equals(EndRound));
                return lst;
            }
        }

        /// <summary>
        /// Registers a unit summoned mid-battle. It stores the unit's dynamic data, prepares a Unit
        /// from it, appends the id to the end of the queue, places the unit on GameState's
        /// DynamycMap and queues its animation. Appending puts it after the EndRound marker, so its
        /// first turn comes in the next round.
        /// </summary>
        public void InvokeUnit(UnitDynamicData unitData, string userId, Hex position)
        {
            Unit unit = new Unit
            {
                UniqId = unitData.UniqId,
                UnitCode = unitData.UnitCode,
                OwnerId = userId,
                StartPositionOnMap = unitData.Position
            };
            _UnitDynamicDatas.Add(unitData);
            unit.PrepareForBattle(unitData);
            _unitsQueue.Add(unit.UniqId);
            GameState.Instance.DynamycMap.AddUnit(unit, position);
            GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.InitAndAddUnit, unit, position);
        }

        /// <summary>
        /// Returns -1 when the queue holds no marker.
        /// </summary>
        public int GetEndRoundPositionInQueue()
        {
            return _unitsQueue.FindIndex(x => x.Equals(EndRound));
        }

        public Dictionary<string, string> GetUnitColors(string onwnerId)
        {
            return _playersDatas[onwnerId].Colors;
        }

        /// <summary>
        /// Hook for subclasses; the base class does nothing here, and the other virtual hooks below
        /// return fixed defaults.
        /// </summary>
        public virtual void CheckSingleCondition()
        {

        }

        public virtual MapData GetMap()
        {
            return _currentMap;
        }

        public string GetRoomUniqId()
        {
            return _uniqRoomId;
        }

        public void SetPlayerSurrender(string userId)
        {
            _playersDatas[userId].Surrendered = true;
        }

        public bool IsPlayerSurrender(string userId)
        {
            return _playersDatas[userId].Surrendered;
        }

        public virtual bool PlayerKillAllUnitsAI()
        {
            return false;
        }

        public virtual bool AllMyUnitsDead()
        {
            return false;
        }

        /// <summary>
        /// Lets the acting unit act again later this round, once per round. Its id is inserted
        /// before the marker and StartNewRound ends the turn. IsSkipTurn is still false during
        /// UpdateQueue, so the front copy is also re-appended for the next round. Trace: [A, B,
        /// EndRound] becomes [A, B, A, EndRound], then [B, A, EndRound, A]. When A's second turn
        /// ends, IsSkipTurn is true and no copy is appended. NewRound clears the flag.
        /// </summary>
        public void SkipTurn()
        {
            string uniqId = _unitsQueue[0];
            Unit unit = _currentMap.GetUnitByUniqId(uniqId);
            if (unit.IsSkipTurn)
            {
                return;
            }
            int index = _unitsQueue.IndexOf(EndRound);
            _unitsQueue.Insert(index, uniqId);
            StartNewRound(0);
            unit.IsSkipTurn = true;
        }

        /// <summary>
        /// Breadth-first search out to agil steps from hex. Each pass expands only the hexes
        /// accepted in the previous pass (hexsCopy), so the pass number is the step distance. Item1
        /// gets every reachable or attackable hex once, in the order found. Item2 gets those first
        /// reached on the last pass. Agility 0 gives two empty lists, and a null or invalid start
        /// gives null.
        /// </summary>
        private Pair<List<Hex>, List<Hex>> GetMoveHexesFrom(Hex hex, int agil, bool ignoreControlZone = false)
        {
            if (hex == null)
            {
                return null;
            }
            if (!MapStatic.IsHexValid(hex)) { return null; }

            List<Hex> availableHexes = new List<Hex>();
            List<Hex> endMoveHexes = new List<Hex>();

            List<Hex> hexsCopy = new List<Hex>();
            hexsCopy.Add(hex);
            
            // With agil 2 on open ground, pass 0 accepts and queues the start's neighbours. Pass 1
            // accepts their not-yet-seen neighbours, and only these go into endMoveHexes.
            for (int i = 0; i < agil; i++)
            {
                List<Hex> queue = new List<Hex>(hexsCopy);
                hexsCopy.Clear();
                foreach (Hex q in queue)
                {
                    if (!MapStatic.IsHexValid(q)) {
                        continue;
                    }
                    CellData data = _currentMap.GetCellByHex(q);
                    List<Hex> possibleHex = data.GetNeighboursHexs();
                    foreach (Hex naiHex in possibleHex)
                    {
                        if (!MapStatic.IsHexValid(naiHex))
                        {
                            continue;
                        }
                        CellData naiData = _currentMap.GetCellByHex(naiHex);
                        // Each hex is considered once (the All check), must be fully passable and
                        // cannot be the start hex.
                        if (availableHexes.All(x => x != naiHex) && naiData.IsFullPassability && naiHex != hex)
                        {
                                // Empty hexes, and hexes holding an enemy of the unit on the start
                                // hex, are accepted. Hexes holding an ally are skipped entirely.
                                if (!_currentMap.IsUnitOnHex(naiHex) || _currentMap.GetUnitOnHex(hex).IsEnemy(_currentMap.GetUnitOnHex(naiHex)))
                                {
                                    availableHexes.Add(naiHex);

                                    // A hex already accepted on an earlier pass never reaches this
                                    // point again, so endMoveHexes holds only hexes at exactly
                                    // agil steps.
                                    if (i == agil - 1)
                                    {
                                        endMoveHexes.Add(naiHex);
                                    }
                                        // An accepted hex is not expanded when it holds a unit, so
                                        // enemy hexes can be targeted but not passed. It is also
                                        // not expanded when both it and the hex stepped from
                                        // border an enemy of the acting unit, unless the unit or
                                        // the caller ignores control zones. Stepping from one
                                        // threatened hex to another therefore ends the move.
                                        if ((IsCurrentUnitEnemyAroundHex(naiHex) && IsCurrentUnitEnemyAroundHex(q) && !IsCurrentUnitIgnoreControlZone() && !ignoreControlZone)
                                            || (_currentMap.IsUnitOnHex(naiHex) && naiHex != hex))
                                        {
                                            continue;
                                        } else
                                    {
                                        hexsCopy.Add(naiHex);
                                    }
                                    
                                }
                            

                        }
                    }
                }
            }
            return new Pair<List<Hex>, List<Hex>>(availableHexes, endMoveHexes);
        }

        /// <summary>
        /// True when GetNeighboursEnemy finds any entry around the cell at hex for the acting unit,
        /// taken as UnitsQueue[0] with markers removed.
        /// </summary>
        public bool IsCurrentUnitEnemyAroundHex(Hex hex)
        {
            return _currentMap.GetNeighboursEnemy(_currentMap.GetUnitByUniqId(UnitsQueue[0]),
                _currentMap.GetCellByHex(hex)).Count > 0;
        }

        /// <summary>
        /// The acting unit ignores control zones while it is under the ControlZoneIgnore effect.
        /// </summary>
        public bool IsCurrentUnitIgnoreControlZone()
        {
            return _currentMap.GetUnitByUniqId(UnitsQueue[0]).IsUnderEffect("ControlZoneIgnore");
        }

        public bool IsUnitIgnoreControlZone(string uniqId)
        {
            return _currentMap.GetUnitByUniqId(uniqId).IsUnderEffect("ControlZoneIgnore");
        }

        public List<string> GetCurrentUnitEnemyList()
        {
            return GetEnemyListForUnit(UnitsQueue[0]);
        }

        /// <summary>
        /// Enemies of the acting unit that stand on a hex in the cached move list. GetMoveHexesFrom
        /// accepts enemy-held hexes within reach, so these are the enemies it can reach, provided
        /// the cache was computed for this unit.
        /// </summary>
        public List<string> GetCurrentUnitEnemyListMelee()
        {
            List<string> unitList = new List<string>();
            List<Hex> hexs = GetAvailableMoveHexesNoCalculate();
            foreach (var unit in GetEnemyListForUnit(UnitsQueue[0]))
            {
                if (hexs.Any(x => x == _currentMap.GetUnitHex(unit)))
                {
                    unitList.Add(unit);
                }
            }
            return unitList;
        }

        /// <summary>
        /// Same test as the list above, but returns the enemies' hexes instead of their ids.
        /// </summary>
        public List<Hex> GetCurrentEnemyUnitHexListMelee()
        {
            List<Hex> hexList = new List<Hex>();
            List<Hex> hexs = GetAvailableMoveHexesNoCalculate();
            foreach (var unit in GetEnemyListForUnit(UnitsQueue[0]))
            {
                if (hexs.Any(x => x == _currentMap.GetUnitHex(unit)))
                {
                    hexList.Add(_currentMap.GetUnitHex(unit));
                }
            }
            return hexList;
        }

        /// <summary>
        /// Only the enemy list comes from unitId; the hex set is still the cache from the last
        /// GetAvailableMoveHexes.
        /// </summary>
        public List<Hex> GetEnemyHexListMeleeForUnit(string unitId)
        {
            List<Hex> hexList = new List<Hex>();
            List<Hex> hexs = GetAvailableMoveHexesNoCalculate();
            foreach (var unit in GetEnemyListForUnit(unitId))
            {
                if (hexs.Any(x => x == _currentMap.GetUnitHex(unit)))
                {
                    hexList.Add(_currentMap.GetUnitHex(unit));
                }
            }
            return hexList;
        }

        /// <summary>
        /// Ids of every unit the map reports as an enemy of unitId's owner.
        /// </summary>
        public List<string> GetEnemyListForUnit(string unitId)
        {
            List<string> unitList = new List<string>();
            foreach (var enemyUnit in GetMap().GetEnemyUnit(GetMap().GetUnitByUniqId(unitId).OwnerId))
            {
                unitList.Add(enemyUnit.UniqId);
            }
            return unitList;
        }

        public bool IsLeftUser(string userId)
        {
            return _playersDatas[userId].Side == Side.Left;
        }

        /// <summary>
        /// Counts only units still in the queue, markers removed, so units on the map but out of
        /// the queue are not included.
        /// </summary>
        public List<string> GetAllyListForUnit(string unitId)
        {
            List<string> unitList = new List<string>();
            // A unit that skipped stands in the queue twice (later this round and next round); it
            // is one ally.
            foreach (var unit in UnitsQueue.Distinct())
            {
                if (!GetMap().GetUnitByUniqId(unit).IsEnemy(GetMap().GetUnitByUniqId(unitId)))
                {
                    unitList.Add(unit);
                }
            }

            return unitList;
        }

        /// <summary>
        /// A SinglePlayerRoom, or a battle already marked finished, always reports false here.
        /// Otherwise the battle is over as soon as any one player has no living units, which also
        /// covers both sides dying.
        /// </summary>
        public bool BattleIsFinished()
        {
            if (GetType() == typeof(SinglePlayerRoom) || BattleFinished)
            { return false; }

            foreach (string key in _playersDatas.Keys)
            {
                if (_currentMap.AllUnitPlayerDie(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one prepared Unit per entry, using the unitId argument as every unit's OwnerId.
        /// Nothing is added to the queue or the map here.
        /// </summary>
        protected virtual List<Unit> GetInitUnits(Dictionary<string, UnitDynamicData> unitsDynamicList, string unitId)
        {
            List<Unit> list = new List<Unit>();
            foreach (UnitDynamicData data in unitsDynamicList.Values)
            {
                Unit unit = new Unit
                {
                    UniqId = data.UniqId,
                    UnitCode = data.UnitCode,
                    OwnerId = unitId,
                    StartPositionOnMap = data.Position
                };
                unit.PrepareForBattle(data);
                list.Add(unit);
            }
            return list;
        }

        /// <summary>
        /// Runs from UpdateQueue when the marker reaches the front. It clears the skip flags so
        /// units may skip again, advances the round counter, lets the token manager check for new
        /// tokens and gives each deck its new-round card.
        /// </summary>
        private void NewRound()
        {
            _currentMap.ResetUnitSkipTurn();
            _roundNow++;
            GameState.Instance.ViewUpdater.AddAnimationSecond(Views.AnimationType.ShowNewRound);
            GameState.Instance.CurrentRoom.MapTokenManager.CheckNewToken();
            foreach (InGamePlayerData data in _playersDatas.Values)
            {
                data.Deck.NewRoundCard();
            }
        }

        /// <summary>
        /// Gives the other player's deck its new-round card.
        /// </summary>
        public void GetMyEnemyNewCard(string userId)
        {
            _playersDatas[GetAnotherUserId(userId)].Deck.NewRoundCard();
        }

        public bool IsUnitInQueue(string uniqId)
        {
            return _unitsQueue.Any(x => x.Equals(uniqId));
        }

        /// <summary>
        /// Ends the current turn and starts the next. The first call marks the game started, shows
        /// the new-round animation, counts a round and sends the local hand. From the second call
        /// on, each living unit in the queue has its counters and Agility reset before UpdateQueue
        /// rotates the queue, so the next unit starts with full movement.
        /// </summary>
        public void StartNewRound(int startRoundTimeStamp)
        {
            if (!_isGameStarted)
            {
                GameState.Instance.ViewUpdater.AddAnimationSecond(Views.AnimationType.ShowNewRound);
                _isGameStarted = true;
                _Statistic.CountRound++;
                GameEventHolder.Instance.OnHandDeckChange(GetMyHand());
            }

            // Skipped on the very first call, so the unit that starts at the front keeps its turn.
            if (_turnNo > 0)
            {
                foreach (string uniqId in _unitsQueue)
                {
                    if (uniqId.Equals(EndRound))
                    { continue; }

                    if (!GameState.Instance.DynamycMap.GetUnitByUniqId(uniqId).IsLive)
                    { continue; }

                    _currentMap.GetUnitByUniqId(uniqId).ResetCounter();
                    _currentMap.GetUnitByUniqId(uniqId).ResetGameStat("Agility");
                }
                UpdateQueue();
            }

            _turnNo++;
            _isUsedOrders = false;

            // UpdateQueue has already moved a front marker to the back, so index 0 is taken as the
            // unit now acting.
            string uniqId2 = _unitsQueue[0];
            if (_staticUnitsQueue.ContainsKey(uniqId2))
            {
                _staticUnitsQueue[uniqId2] = _roundNow;
            }

            UpdateHand(uniqId2);

            // Seconds since the Unix epoch in UTC, cast to int; InitTimer measures elapsed time
            // against it.
            _startRoundTimeStamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            _isRoundStarted = true;
            _currentMap.CalculateAllUnitAbilityes();
            CheckRoomAbilityesEffects();
            // Goes through GameState.Instance.CurrentRoom, so the cache that gets refilled belongs
            // to that room.
            GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
            GameState.Instance.ViewUpdater.AddAnimationSecond(Views.AnimationType.StartNewTurn);

            
        }

        /// <summary>
        /// Loads the acting unit's card ids into its owner's deck and clears the opponent's unit
        /// cards, so only the side whose unit acts holds unit cards. A missing unit does nothing.
        /// The state switches to MyRound or EnemyRound only while the character info is shown and
        /// the game is not paused.
        /// </summary>
        protected void UpdateHand(string s)
        {
            Unit unit = _currentMap.GetUnitByUniqId(s);
            if (unit != null)
            {
                _playersDatas[unit.OwnerId].Deck.InitUnitCards(GetUnitCardIds(unit.UniqId));
                _playersDatas[GetAnotherUserId(unit.OwnerId)].Deck.ClearUnitCards();
                List<Card> list = GetMyHand();
                GameEventHolder.Instance.OnHandDeckChange(list);
                if (GameState.Instance.ViewUpdater.IsCharInfoShow() && GameState.Instance.State != GameState.States.Pause)
                {
                    GameState.Instance.State = IsMyTurn() ? GameState.States.MyRound : GameState.States.EnemyRound;
                }
            }
        }

        public List<Card> GetMyHand()
        {
            return GetUserHand(GameState.Instance.MyId);
        }

        public virtual int GetUnitDirection(string uniqId)
        {
            return 0;
        }

        /// <summary>
        /// Heuristic score for unitId. It starts from twice the local player's morale (GetMyMoral,
        /// whoever owns the unit) and adds the enemy and ally terms. If the unit is ranged, or its
        /// UnitCode contains "6", it also adds the adjacent-enemy penalty. Allied armor and
        /// toughness raise the score and enemy armor and toughness lower it.
        /// </summary>
        public int GetCurrentSituationProjection(string unitId)
        {
            Unit unit = _currentMap.GetUnitByUniqId(unitId);

            List<string> enemyList = GetEnemyListForUnit(unitId);
            List<string> allyList = GetAllyListForUnit(unitId);

            int result = 0;
            
            result += GetMyMoral() * 2;
            result += CalculateEnemyAbilityResult(enemyList, unit);
            result += CalculateAllyAbilityResult(allyList, unit);

            if (unit.IsRange || unit.UnitCode.Contains("6"))
            {
                result += CalculateforRangeUnit(unit);
            }
            return result;
        }

        /// <summary>
        /// Simpler score: twice the local morale, minus enemy armor and toughness, plus allied
        /// armor and toughness. Example: morale 4, one enemy with Armor 2 and Toughness 3
        /// (40+72=112), one ally with Armor 1 and Toughness 2 (20+48=68) gives 8 - 112 + 68 = -36.
        /// </summary>
        public int GetEasySituationProjection(string unitId)
        {
            List<string> enemyList = GetEnemyListForUnit(unitId);
            List<string> allyList = GetAllyListForUnit(unitId);

            int result = 0;

            result += GetMyMoral() * 2;
            result -= CalculateTResult(enemyList);
            result += CalculateTResult(allyList);
            
            return result;
        }

        /// <summary>
        /// Sums Armor*20 + Toughness*24 over the units, skipping ids that have no unit on the map.
        /// </summary>
        private int CalculateTResult(List<string> unitList)
        {
            int result = 0;
            foreach (var unitid in unitList)
            {
                Unit unit = _currentMap.GetUnitByUniqId(unitid);
                if (unit == null) { continue; }
                result += (unit.GetGameStat("Armor")) * 20;
                result += (unit.GetGameStat("Toughness")) * 24;
            }
            return result;
        }

        /// <summary>
        /// Returns -60 when any enemy neighbours the unit's cell, otherwise 0. A unit with no cell
        /// scores 0.
        /// </summary>
        private int CalculateforRangeUnit(Unit curUnit)
        {
            int result = 0;
            CellData cell = GameState.Instance.DynamycMap.GetUnitCell(curUnit.UniqId);
            if (cell == null) { return result; }
            List<CellData> cells = GameState.Instance.DynamycMap.GetNeighboursEnemy(curUnit, cell);
            if (cells.Count > 0)
            {
                result -= 60;
            }
            return result;
        }

        /// <summary>
        /// For each ally, adds Armor*20 + Toughness*24, then adjusts for abilities applied to it. A
        /// ranged ally under ConfusionDebuf loses Toughness*22, AllMoveBuff adds 5, BraveInNumbers
        /// adds 15 and DubbleMoral adds 7. Example: a ranged ally with Armor 1 and Toughness 3
        /// under ConfusionDebuf scores 20+72-66 = 26.
        /// </summary>
        private int CalculateAllyAbilityResult(List<string> allyList, Unit curUnit)
        {
            int result = 0;
            foreach (var unitid in allyList)
            {
                Unit unit = _currentMap.GetUnitByUniqId(unitid);
                if (unit == null || curUnit == null) { continue; }
                result += (unit.GetGameStat("Armor")) * 20;
                result += (unit.GetGameStat("Toughness")) * 24;
                
                foreach (var ability in unit.GetApplyedAbility())
                {
                    AbilityType type = ability.AbilityType;
                    switch (type)
                    {
                        case AbilityType.ConfusionDebuf:
                            if (unit.IsRange)
                            {
                                result -= (unit.GetGameStat("Toughness")) * 22;
                            }
                            break;
                        case AbilityType.AllMoveBuff:
                            result += 5;
                            break;
                        case AbilityType.BraveInNumbers:
                            result += 15;
                            break;
                        case AbilityType.DubbleMoral:
                            result += 7;
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For each enemy, a scored unit that is ranged, or has "6" in its code, adds its own
        /// line-of-fire score toward that enemy. A ranged enemy subtracts a fifth of its
        /// line-of-fire score back toward the scored unit. Each enemy then subtracts Armor*20 +
        /// Toughness*24. Ability adjustments take the opposite sign to the ally ones, plus -35 for
        /// AvoidDeath, and a ranged enemy under ConfusionDebuf adds back Toughness*12.
        /// </summary>
        private int CalculateEnemyAbilityResult(List<string> enemyList, Unit curUnit)
        {
            int result = 0;

            foreach (var unitid in enemyList)
            {
                Unit unit = _currentMap.GetUnitByUniqId(unitid);
                if (unit == null || curUnit == null) { continue; }
                
                if (!curUnit.IsRange && !curUnit.UnitCode.Contains("6"))
                {
                    result += CalculateMoveResult(curUnit, unit);
                }
                else
                {
                    result += CalculateRangeBlockResult(curUnit, unit, true);
                }

                if (unit.IsRange)
                {
                    // Integer division: an enemy line score of 14 takes off 2.
                    result -= CalculateRangeBlockResult(unit, curUnit) / 5;
                }

                result -= (unit.GetGameStat("Armor")) * 20;
                result -= (unit.GetGameStat("Toughness")) * 24;
                foreach (var ability in unit.GetApplyedAbility())
                {
                    AbilityType type = ability.AbilityType;
                    switch (type)
                    {
                        case AbilityType.ConfusionDebuf:
                            if (unit.IsRange)
                            {
                                result += (unit.GetGameStat("Toughness")) * 12;
                            }
                            break;
                        case AbilityType.AvoidDeath:
                            result -= 35;
                            break;
                        case AbilityType.AllMoveBuff:
                            result -= 5;
                            break;
                        case AbilityType.BraveInNumbers:
                            result -= 15;
                            break;
                        case AbilityType.DubbleMoral:
                            result -= 7;
                            break;
                    }
                }
            }

            return result;
        }

        private int CalculateMoveResult(Unit curUnit, Unit unit)
        {
            int result = 0;

            return result;
        }

        /// <summary>
        /// Scores the straight hex line from curUnit to unit. If any cell on it is no-shoot and the
        /// target is not ranged, the result is just -5. Otherwise each impassable cell more than
        /// one hex from curUnit counts as a block. Toughness minus blocks, if positive, is
        /// multiplied by 4 or 2, then 3 per block is subtracted. Toughness 5, 2 blocks, multiplier
        /// 4: 12 - 6 = 6; Toughness 2, 2 blocks: -6.
        /// </summary>
        private int CalculateRangeBlockResult(Unit curUnit, Unit unit, bool isCurrentUnit = false)
        {
            int result = 0;
            int blockCount = 0;

            Hex curHex = _currentMap.GetUnitHex(curUnit);
            List<Hex> line = MapData.Line(curHex, _currentMap.GetUnitHex(unit));

            if (line.Any(x => _currentMap.GetCellByHex(x) != null && _currentMap.IsNoShoot(_currentMap.GetCellByHex(x))) && !unit.IsRange)
            {
                result -= 5;
            }
            else
            {
                foreach (Hex l in line)
                {
                    if (MapData.GetDistanceBetweenHex(curHex, l) <= 1) { continue; }
                    if (_currentMap.GetCellByHex(l) != null && !_currentMap.GetCellByHex(l).IsFullPassability)
                    {
                        ++blockCount;
                    }
                }

                int enemiesCount = curUnit.GetGameStat("Toughness") - blockCount;
                if (enemiesCount > 0)
                {
                    // The multiplier is 4 when curUnit is the acting unit and still has Agility
                    // left, or when isCurrentUnit is set for a non-acting unit without "6" in its
                    // code. Otherwise it is 2.
                    result += ((curUnit.UniqId.Equals(SelectedUnit) && curUnit.GetGameStat("Agility") > 0) || (isCurrentUnit && !curUnit.UniqId.Equals(SelectedUnit) && !curUnit.UnitCode.Contains("6")) ? 4 : 2) * (enemiesCount <= 0 ? 0 : enemiesCount);
                }
                result -= 3 * blockCount;
            }

            return result;
        }

        /// <summary>
        /// Resolves the hex through GameState's DynamycMap and defers to the cell overload.
        /// </summary>
        public bool IsHexInControlArea(Unit unit, Hex hex)
        {
            CellData cell = GameState.Instance.DynamycMap.GetCell(hex);
            return IsHexInControlArea(unit, cell);
        }

        public List<String> UsersIds
        {
            get
            {
                return _playersDatas.Keys.ToList();
            }
        }

        /// <summary>
        /// True when any neighbouring cell holds an enemy of unit; a null cell or a null unit gives
        /// false.
        /// </summary>
        public bool IsHexInControlArea(Unit unit, CellData cell)
        {
            if (cell == null || unit == null)
            { return false; }

            return cell.AllNeighbours().Any(data => GameState.Instance.DynamycMap.IsUnitOnCell(data) && unit.IsEnemy(GameState.Instance.DynamycMap.GetUnitOnCell(data)));
        }
        /// <summary>
        /// Marks control-zone cells on every cell of the live map for the unit on from: empty cells
        /// next to one of its enemies. The start cell is marked even though it is occupied.
        /// AStarSearch then runs with a length limit of maxLength. unitMove is true for one-step
        /// searches or when the acting unit ignores control zones. Any exception returns null.
        /// </summary>
        internal PathTrack FindPath(Hex from, Hex to, int maxLength)
        {
            try {
                Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex(from);
                CellData start = GameState.Instance.DynamycMap.GetCell(from);
                CellData end = GameState.Instance.DynamycMap.GetCell(to);
                foreach (CellData data in GameState.Instance.DynamycMap.Cells)
                {
                    data.IsControlZone = IsHexInControlArea(unit, data) && !GameState.Instance.DynamycMap.IsUnitOnCell(data);
                }
                start.IsControlZone = IsHexInControlArea(unit, from);

                bool unitMove = maxLength == 1 || GameState.Instance.CurrentRoom.IsCurrentUnitIgnoreControlZone();

                AStarSearch tracker = new AStarSearch(start, end, unitMove);
                List<CellData> cells = tracker.ReconstructPath(maxLength);
                PathTrack pathTrack = new PathTrack();
                foreach (CellData data2 in cells)
                {
                    pathTrack.Track.Add(new PathTrack.TrackStep { Hex = data2.Hex });
                }
                // With no unit on from, the path is returned as found, even if it stops short of
                // to.
                if (unit == null)
                {
                    return pathTrack;
                }
                // When a unit is moving, a path whose last step is not the target is cleared, so
                // callers get either a path that reaches to or an empty one.
                if (pathTrack.Track.Count > 0)
                {
                    Hex hex = pathTrack.Track[pathTrack.Track.Count - 1].Hex;
                    if (hex.X != to.X || hex.Y != to.Y)
                    {
                        pathTrack.Clear();
                    }
                }
                return pathTrack;
            } catch (Exception) { }
            return null;
        }

        public int GetMyCardCount()
        {
            return GetCardCount(GameState.Instance.MyId);
        }

        public int GetCardCount(string userId)
        {
            return _playersDatas[userId].Deck.GetDeckCount();
        }

        public List<Card> GetUserHand(string userId)
        {
            return _playersDatas[userId].Deck.Hand;
        }

        public OrderDeck GetEnemyDeck(string userId)
        {
            return GetDeck(GetAnotherUserId(userId));
        }

        public OrderDeck GetDeck(string userId)
        {
            return _playersDatas[userId].Deck;
        }

        /// <summary>
        /// Not serialized; it stops the pause and unpause methods from running twice in a row.
        /// </summary>
        protected bool _gamePaused;

        /// <summary>
        /// Stops the round timer, switches GameState to Pause, shows the pause UI and raises
        /// GamePaused. A second call while paused does nothing.
        /// </summary>
        public void PauseGame()
        {
            if (_gamePaused)
            { return; }

            _gamePaused = true;

            GameState.Instance.ViewUpdater.RoundTimerPause();

            GameState.Instance.State = GameState.States.Pause;

            GameState.Instance.ViewUpdater.PauseUI();

            GameEventHolder.Instance.GamePaused();
        }

        /// <summary>
        /// ReInitThisRound restarts the turn clock from now, so after a pause the player gets the
        /// full timeout rather than the time that was left.
        /// </summary>
        public void UnPauseGame()
        {
            if (!_gamePaused)
            { return; }

                _gamePaused = false;

            ReInitThisRound();

            GameState.Instance.ViewUpdater.UnPauseUI();

            GameState.Instance.State = IsMyTurn() ? GameState.States.MyRound : GameState.States.EnemyRound;
        }

        /// <summary>
        /// Same as PauseGame but shows the no-lines pause UI. It shares _gamePaused, so either
        /// unpause method ends either kind of pause.
        /// </summary>
        public void PauseGameNoLines()
        {
            if (_gamePaused)
            { return; }

            _gamePaused = true;

            GameState.Instance.ViewUpdater.RoundTimerPause();

            GameState.Instance.State = GameState.States.Pause;

            GameState.Instance.ViewUpdater.PauseUINoLines();

            GameEventHolder.Instance.GamePaused();
        }

        public void UnPauseGameNoLines()
        {
            if (!_gamePaused)
            { return; }

            _gamePaused = false;

            ReInitThisRound();

            GameState.Instance.ViewUpdater.UnPauseUINoLines();

            GameState.Instance.State = IsMyTurn() ? GameState.States.MyRound : GameState.States.EnemyRound;
        }

        /// <summary>
        /// Puts uniqId right after the acting unit for one extra turn. [A, B, EndRound] with C
        /// added gives [A, C, B, EndRound]. After A it is [C, B, EndRound, A], and after C's turn
        /// UpdateQueue drops C instead of re-appending it. A second call before that turn replaces
        /// the remembered id.
        /// </summary>
        public void AddUnitToNextTurn(string uniqId)
        {
            _unitsQueue.Insert(1, uniqId);
            _tempUnitInQueue = uniqId;
        }

        /// <summary>
        /// Collects dead ids first and removes them afterwards, because the queue cannot change
        /// while foreach walks it. Each dead unit is set to Death and removed from the map. A unit
        /// listed twice is collected twice, so both of its entries are removed.
        /// </summary>
        public void DeleteDeadUnitFromQueue()
        {
            List<string> deathUnits = new List<string>();
            foreach (string uniqId in _unitsQueue)
            {
                if (uniqId.Equals(EndRound))
                { continue; }

                Unit unit = _currentMap.GetUnitByUniqId(uniqId);
                if (!unit.IsLive)
                {
                    deathUnits.Add(uniqId);
                    unit.SetState(UnitState.Death);
                    _currentMap.RemoveUnit(unit.UniqId);
                }
            }

            foreach (string deathUnit in deathUnits)
            {
                _unitsQueue.Remove(deathUnit);
                _staticUnitsQueue.Remove(deathUnit);
            }
        }

        /// <summary>
        /// Removes the unit from the map only if it exists and is dead, but takes the id out of the
        /// turn queue (first entry) and _staticUnitsQueue whether or not it is dead.
        /// </summary>
        public void DeleteDeadUnitFromQueue(string uniqId)
        {
            Unit unit = _currentMap.GetUnitByUniqId(uniqId);
            if (unit != null && !unit.IsLive)
            {
                unit.SetState(UnitState.Death);
                _currentMap.RemoveUnit(unit.UniqId);
            }

            if (_unitsQueue.Contains(uniqId))
            {
                _unitsQueue.Remove(uniqId);
                _staticUnitsQueue.Remove(uniqId);
            }
        }

        /// <summary>
        /// Removes the unit from the map and the queues whether or not it is alive.
        /// </summary>
        public void DeleteUnitOnMap(string unitId)
        {
            _currentMap.RemoveUnit(unitId);
            _unitsQueue.Remove(unitId);
            _staticUnitsQueue.Remove(unitId);
        }

        /// <summary>
        /// Ends the acting unit's turn. The front id is removed and appended to the back unless it
        /// skipped or was the one-turn extra unit. Dead units then leave the queue and the map. If
        /// the marker is now in front, NewRound runs and the marker moves back. Trace: [A, B, C,
        /// EndRound] becomes [B, C, EndRound, A], then [C, EndRound, A, B], then [A, B, C,
        /// EndRound].
        /// </summary>
        protected void UpdateQueue()
        {
            string currentUnitUniqId = _unitsQueue[0];
            _unitsQueue.RemoveAt(0);

            Unit unit = _currentMap.GetUnitByUniqId(currentUnitUniqId);
            if (!unit.IsSkipTurn && !currentUnitUniqId.Equals(_tempUnitInQueue))
            {
                _unitsQueue.Add(currentUnitUniqId);
            }

            if (currentUnitUniqId.Equals(_tempUnitInQueue))
            {
                _tempUnitInQueue = string.Empty;
            }

            // Dead ids are collected first because the list cannot change during foreach.
            List<string> deathUnits = new List<string>();
            foreach (string uniqId in _unitsQueue)
            {
                if (uniqId.Equals(EndRound))
                { continue; }

                unit = _currentMap.GetUnitByUniqId(uniqId);
                if (!unit.IsLive)
                {
                    deathUnits.Add(uniqId);
                    unit.SetState(UnitState.Death);
                    _currentMap.RemoveUnit(unit.UniqId);
                }
            }

            foreach (string deathUnit in deathUnits)
            {
                _unitsQueue.Remove(deathUnit);
                _staticUnitsQueue.Remove(deathUnit);
            }

            // Needs at least one entry left. When the marker comes up, the round ends, the marker
            // goes to the back and the unit behind it becomes the front.
            if (_unitsQueue[0].Equals(EndRound))
            {
                NewRound();
                _unitsQueue.RemoveAt(0);
                _unitsQueue.Add(EndRound);
            }
        }

        /// <summary>
        /// Returns the opponent of the first player, in dictionary order, whose units have all
        /// died, or null while both have survivors. When both sides are dead it still names one of
        /// them; IsDraw tells that case apart.
        /// </summary>
        public string GetWinnerId()
        {
            foreach (string id in _playersDatas.Keys)
            {
                if (_currentMap.AllUnitPlayerDie(id))
                {
                    return GetAnotherUserId(id);
                }
            }
            return null;
        }

        /// <summary>
        /// True only when every player's units have all died; it starts from true and ANDs in each
        /// player.
        /// </summary>
        public bool IsDraw()
        {
            bool result = true;
            foreach (string id in _playersDatas.Keys)
            {
                result &= _currentMap.AllUnitPlayerDie(id);
            }

            return result;
        }

        /// <summary>
        /// For each unit whose Toughness has dropped below 1, the opponent of its owner gains
        /// experience. The unit's tier picks the leveling entry in config, and its level indexes
        /// ExpGainOnLevel. Every player starts at 0.
        /// </summary>
        public Dictionary<string, int> GetBattleExp()
        {
            Dictionary<string, int> expByUserId = new Dictionary<string, int>();
            foreach (string userId in _playersDatas.Keys)
            {
                expByUserId.Add(userId, 0);
            }

            foreach (UnitDynamicData uD in _UnitDynamicDatas)
            {
                if (uD.UniqId.Equals(EndRound))
                { continue; }

                if (_currentMap.GetUnitByUniqId(uD.UniqId).GetGameStat("Toughness") < 1)
                {
                    Unit unitL = _currentMap.GetUnitByUniqId(uD.UniqId);
                    expByUserId[GetAnotherUserId(unitL.OwnerId)] += Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[unitL.UnitCode].Tier].ExpGainOnLevel[GetUnitLevel(unitL.UniqId)];
                }
            }
            return expByUserId;
        }

        /// <summary>
        /// Uses the same Toughness test as GetBattleExp but lists the unit codes each player
        /// defeated.
        /// </summary>
        public Dictionary<string, List<string>> GetBattleUnit()
        {
            Dictionary<string, List<string>> lstByUserId = new Dictionary<string, List<string>>();
            foreach (string userId in _playersDatas.Keys)
            {
                lstByUserId.Add(userId, new List<string>());
            }

            foreach (UnitDynamicData uD in _UnitDynamicDatas)
            {
                if (uD.UniqId.Equals(EndRound))
                { continue; }

                if (_currentMap.GetUnitByUniqId(uD.UniqId).GetGameStat("Toughness") < 1)
                {
                    Unit unitL = _currentMap.GetUnitByUniqId(uD.UniqId);
                    lstByUserId[GetAnotherUserId(unitL.OwnerId)].Add(unitL.UnitCode);
                }
            }
            return lstByUserId;
        }

        /// <summary>
        /// Every registered unit id grouped by owner. Each dynamic entry needs a unit on the map
        /// whose owner is one of the players, or the lookup throws.
        /// </summary>
        public Dictionary<string, List<string>> GetUnitsList()
        {
            Dictionary<string, List<string>> unitsList = new Dictionary<string, List<string>>();
            foreach (string userId in _playersDatas.Keys)
            {
                unitsList.Add(userId, new List<string>());
            }

            foreach (UnitDynamicData uD in _UnitDynamicDatas)
            {
                if (uD.UniqId.Equals(EndRound))
                { continue; }


                Unit unit = _currentMap.GetUnitByUniqId(uD.UniqId);
                unitsList[unit.OwnerId].Add(unit.UniqId);

            }
            return unitsList;
        }

        /// <summary>
        /// Groups units by owner like GetUnitsList, but keeps only those whose IsLive is false,
        /// rather than using the Toughness test of GetBattleExp.
        /// </summary>
        public Dictionary<string, List<string>> GetDeadUnitsList()
        {
            Dictionary<string, List<string>> unitsList = new Dictionary<string, List<string>>();
            foreach (string userId in _playersDatas.Keys)
            {
                unitsList.Add(userId, new List<string>());
            }

            foreach (UnitDynamicData uD in _UnitDynamicDatas)
            {
                if (uD.UniqId.Equals(EndRound))
                { continue; }

                Unit unit = _currentMap.GetUnitByUniqId(uD.UniqId);
                if (!unit.IsLive)
                {
                    unitsList[unit.OwnerId].Add(unit.UniqId);
                }

            }
            return unitsList;
        }

        public virtual bool IsMyTurn()
        {
            return _currentMap.GetUnitByUniqId(SelectedUnit).OwnerId == GameState.Instance.MyId;
        }

        public  bool IsPlayerTurn(string playerId)
        {
            return _currentMap.GetUnitByUniqId(SelectedUnit).OwnerId == playerId;
        }

        /// <summary>
        /// Remaining time is the timeout minus the seconds elapsed since the turn began: with a
        /// 60-second timeout and a start 15 seconds ago, the view starts at 45. It goes negative
        /// once the start is older than the timeout.
        /// </summary>
        public void InitTimer()
        {
            int currentUserTimestamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            _roundTime = _roundTimeOut - (currentUserTimestamp - _startRoundTimeStamp);
            GameState.Instance.ViewUpdater.StartFrom(_roundTime);
            GameState.Instance.ViewUpdater.InitNewRoundTimer();
        }

        public int GetRoundTimeOut()
        {
            return _roundTimeOut;
        }

        /// <summary>
        /// Restarts the current turn's clock from now without moving the queue, so InitTimer gets
        /// the full _roundTimeOut. It then recalculates abilities, refreshes the timeline and move
        /// view, sets MyRound or EnemyRound and raises NewRoundStart.
        /// </summary>
        public void ReInitThisRound()
        {
            _startRoundTimeStamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            InitTimer();

            _isRoundStarted = true;

            _currentMap.CalculateAllUnitAbilityes();

            GameState.Instance.ViewUpdater.UpdateTimeLine();
            GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();

            GameState.Instance.State = IsMyTurn() ? GameState.States.MyRound : GameState.States.EnemyRound;

            GameEventHolder.Instance.NewRoundStart();
        }

        public virtual float GetRoundTime()
        {
            return GameState.Instance.ViewUpdater.GetCurrentRoundTime();
        }

        /// <summary>
        /// Only the client whose unit is acting sends the StartNewRound action, and nothing is sent
        /// once the battle has finished.
        /// </summary>
        public virtual void SendStartNewRound()
        {
            if (IsMyTurn() && !BattleFinished)
            {
                GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams { Param = 3 });
            }
        }

        /// <summary>
        /// Ends the turn only when uniqId is the unit currently acting.
        /// </summary>
        public void SendStartNewRoundIfUnitTurn(string uniqId)
        {
            if (uniqId.Equals(SelectedUnit))
            {
                SendStartNewRound();
            }
        }

        public void AddMoral(int value, Unit unit)
        {
            AddMoral(value, unit.OwnerId);
        }

        /// <summary>
        /// Negative values count as morale used. Zero and positive values count as generated and
        /// are also summed per user in AddedMoral. The total is then capped at _maxMoral but has no
        /// floor: one below the cap, adding 3 ends at the cap while the statistics still record 3.
        /// Only changes to the local player raise MoralChange.
        /// </summary>
        public void AddMoral(int value, string UserId)
        {
            if (value < 0)
            {
                _Statistic.CountMoralUsed += value;
            }
            else
            {
                _Statistic.CountMoralGenerated += value;
                if (!AddedMoral.ContainsKey(UserId))
                {
                    AddedMoral.Add(UserId, 0);
                }

                AddedMoral[UserId] += value;
            }
            _playersDatas[UserId].MoralCount += value;

            if (_playersDatas[UserId].MoralCount > _maxMoral)
            {
                _playersDatas[UserId].MoralCount = _maxMoral;
            }

            if (UserId == GameState.Instance.MyId)
            {
                GameEventHolder.Instance.MoralChange(GetMyMoral());
            }
        }

        public int GetMyMoral()
        {
            return GetUserMoral(GameState.Instance.MyId);
        }

        /// <summary>
        /// Last played card that is not a unit card in config, or null when the player has none.
        /// </summary>
        public Card GetLastUsedOrder(string ownerId)
        {
            if (!UsedCards.ContainsKey(ownerId))
            {
                return null;
            }

            List<Card> list = UsedCards[ownerId];
            if (list == null || list.Count < 1)
            {
                return null;
            }

            return list.LastOrDefault(x => !Game.I.Config.Cards[x.StaticId].IsUnitCard);
        }
        /// <summary>
        /// Second-to-last non-unit card. Orders X and Y played with a unit card U in the sequence
        /// X, U, Y give X; fewer than two orders give null.
        /// </summary>
        public Card GetPrevUsedOrder(string ownerId)
        {
            if (!UsedCards.ContainsKey(ownerId))
            {
                return null;
            }

            List<Card> list = UsedCards[ownerId];
            if (list == null)
            {
                return null;
            }

            List<Card> listActions = list.FindAll(x => !Game.I.Config.Cards[x.StaticId].IsUnitCard);

            if (listActions.Count < 2)
            {
                return null;
            }

            return listActions[listActions.Count - 2];
        }

        public int GetUserMoral(string userId)
        {
            return _playersDatas[userId].MoralCount;
        }

        /// <summary>
        /// Plays a card for abilityData.UserId in a fixed order. First the cost and the ability's
        /// condition are checked, and either failing cancels the use through OnCancelCardUse. Then
        /// the card is announced, applied, attached to the unit and counted, and its morale cost is
        /// charged. Finally it is removed from the deck and the unit's list, and effects and the
        /// local hand are refreshed. Every exception, including the explicit null checks, is caught
        /// and only logged.
        /// </summary>
        internal void UseCard(Card card, AbilityData abilityData)
        {
            try
            {
                if (card == null || abilityData == null)
                {
                    throw new NullReferenceException("Card == null - " + (card == null) + ", abilityData == null - " + (abilityData == null));
                }

                GameState.Instance.Logger.Log("Use Card Call");

                if (!Game.I.Config.Cards.ContainsKey(card.StaticId))
                {
                    throw new NullReferenceException("Game.I.Config.Cards does not contain key - " + card.StaticId);
                }

                CardStatic cardStatic = Game.I.Config.Cards[card.StaticId];
                if (GetUserMoral(abilityData.UserId) < cardStatic.CostToPlay)
                {
                    GameEventHolder.Instance?.OnCancelCardUse(card);
                    return;
                }

                Ability ability = AbilityFactory.GetAbility(cardStatic.AbilityType, abilityData);
                if (ability == null)
                {
                    throw new NullReferenceException(cardStatic.AbilityType + "No ability with type");
                }

                if (!ability.CheckConditionComplete())
                {
                    GameEventHolder.Instance?.OnCancelCardUse(card);
                    return;
                }

                // With no event holder, the card is neither applied nor charged.
                if (GameEventHolder.Instance == null)
                {
                    return;
                }
                GameEventHolder.Instance.OnCardUse(card);

                ability.Apply();
                Unit unit = _currentMap.GetUnitByUniqId(abilityData.UnitUniqId);
                if (unit == null)
                {
                    throw new NullReferenceException("unit is null");
                }

                unit.ApplyAbility(ability);

                if (_Statistic == null)
                {
                    throw new NullReferenceException("_Statistic is null");
                }
                if (!cardStatic.IsUnitCard)
                {
                    // StartNewRound clears _isUsedOrders each turn, so IsOrderUsed reports whether
                    // an order was played in the current turn.
                    _isUsedOrders = true;
                    _Statistic.CountOrderUsed += 1;
                }
                else
                {
                    _Statistic.CountUnitCardUsed += 1;
                }

                if (UsedCards == null)
                {
                    throw new NullReferenceException("UsedCards is null");
                }
                _Statistic.AddCard(card);
                if (!UsedCards.ContainsKey(abilityData.UserId))
                {
                    UsedCards.Add(abilityData.UserId, new List<Card>());
                }
                UsedCards[abilityData.UserId].Add(card);
                if (cardStatic.AbilityType == AbilityType.OneDiceReroll && abilityData.UserId.Equals(GameState.Instance.MyId) && GameState.Instance.Achievement != null)
                {
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._handOfDestinyCount, 1);
                }

                // The cost is passed as a negative value, so AddMoral counts it in CountMoralUsed.
                AddMoral(-cardStatic.CostToPlay, abilityData.UserId);
                UserCard(card, abilityData.UserId);
                RemoveUnitCardFromUnit(unit.UniqId, card.StaticId);
                unit.CheckAbilityesEffects();
                CheckRoomAbilityesEffects();
                List<Card> list;
                if (IsMyTurn())
                {
                    list = GetMyHand();
                    if (list == null)
                    {
                        throw new NullReferenceException("GetMyHand is null");
                    }
                    GameEventHolder.Instance.OnHandDeckChange(list);
                }
            } catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public bool IsOrderUsed()
        {
            return _isUsedOrders;
        }

        /// <summary>
        /// True when the user has played any unit card; orders do not count.
        /// </summary>
        public bool IsAbilityUsed(string userId)
        {
            if (!UsedCards.ContainsKey(userId))
            {
                return false;
            }

            foreach (Card card in UsedCards[userId])
            {
                if (Game.I.Config.Cards[card.StaticId].IsUnitCard)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any card the user played maps to abilityType in config.
        /// </summary>
        public bool IsAbilityUsed(string userId, AbilityType abilityType)
        {
            if (!UsedCards.ContainsKey(userId))
            {
                return false;
            }

            foreach (Card card in UsedCards[userId])
            {
                if (Game.I.Config.Cards[card.StaticId].AbilityType == abilityType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// RemoveAll drops every entry of the id, including the second entry left by SkipTurn.
        /// </summary>
        public void DeleteUnitFromQueue(string param)
        {
            _unitsQueue.RemoveAll(x => x.Equals(param));
        }

        /// <summary>
        /// Removes the card from the player's deck through the deck's own UseCard.
        /// </summary>
        private void UserCard(Card card, string userId)
        {
            _playersDatas[userId].Deck.UseCard(card);
        }

        public int RoundNow
        {
            get
            {
                return _roundNow;
            }
        }

        public int TurnNo
        {
            get
            {
                return _turnNo;
            }
        }

        /// <summary>
        /// Tests the cached list only and does not recompute reachability.
        /// </summary>
        public bool IsHexInAvailableMove(Hex hex)
        {
            return _hexs.Any(x => x == hex);
        }

        /// <summary>
        /// Creates a room ability of the given type for the acting unit on behalf of the local
        /// player, applies it and registers it, so CheckRoomAbilityesEffects manages it from then
        /// on.
        /// </summary>
        public void InitAndApplyRoomAbility(AbilityType type)
        {
            AbilityData abilityData = new AbilityData();
            abilityData.UnitUniqId = SelectedUnit;
            abilityData.UserId = GameState.Instance.MyId;
            Ability ability = AbilityFactory.GetAbility(type, abilityData);
            ability.Apply();
            ApplyAbility(ability);
        }

        /// <summary>
        /// Always registers the ability; the log entry and view refresh happen only once the
        /// current room's game has started.
        /// </summary>
        public void ApplyAbility(Ability ability)
        {
            _roomAbilityesApplyed.Add(ability);
            if (GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.IsGameStarted)
            {
                GameState.Instance.Logger.Log("ability", ability.AbilityType.ToString());
                GameState.Instance.ViewUpdater.RefreshRoomAbilityViewes();
            }
        }

        public List<Ability> GetRoomAbilities()
        {
            return new List<Ability>(_roomAbilityesApplyed);
        }

        /// <summary>
        /// Reconciles room abilities with _roomEffects in three passes, and an error in one ability
        /// is logged without stopping the rest. First, abilities that report IsNeedToDelete, or
        /// throw when asked, are removed along with their effect entries. Second, each remaining
        /// ability loses its effect when its condition fails. If its condition holds and it has no
        /// effect entry, Do runs inside its own history record. Third, effect entries whose ability
        /// is gone are logged and removed.
        /// </summary>
        public void CheckRoomAbilityesEffects()
        {
            try {
                List<Ability> expiredAbilities = new List<Ability>();
                foreach (Ability ability in _roomAbilityesApplyed)
                {
                    try
                    {
                        if (ability.IsNeedToDelete())
                        {
                            expiredAbilities.Add(ability);
                        }
                    }
                    catch (Exception ex)
                    {
                        GameState.Instance.Logger.LogException(ex.ToString());
                        expiredAbilities.Add(ability);
                    }
                }

                foreach (Ability expired in expiredAbilities)
                {
                    if (_roomEffects.ContainsKey(expired.Id))
                    {
                        _roomEffects.Remove(expired.Id);
                    }
                    GameState.Instance.Logger.Log("ability remove", expired.AbilityType.ToString());
                    _roomAbilityesApplyed.Remove(expired);
                }
                // Iterates a copy, so any change to _roomAbilityesApplyed during Do cannot break
                // the enumeration.
                List<Ability> stillApplied = new List<Ability>(_roomAbilityesApplyed);
                foreach (Ability applied in stillApplied)
                {
                    try
                    {
                        bool conditionComplete = applied.CheckConditionComplete();
                        if (!conditionComplete && _roomEffects.ContainsKey(applied.Id))
                        {
                            _roomEffects.Remove(applied.Id);
                        }
                        // Do runs only while no effect is stored under the ability's Id. If Do
                        // records one through AddEffect, later checks skip the ability until its
                        // condition fails and the entry is dropped.
                        if (conditionComplete && !_roomEffects.ContainsKey(applied.Id))
                        {
                            GameState.Instance.Logger.Log("ability Do", applied.AbilityType.ToString());
                            GameState.Instance.HistoryManager.StartNewHistory(applied);
                            applied.Do();
                            GameState.Instance.HistoryManager.CloseCurrentHistory();
                        }
                    }
                    catch (Exception ex2)
                    {
                        GameState.Instance.Logger.LogException(ex2.ToString());
                        if (_roomEffects.ContainsKey(applied.Id))
                        {
                            _roomEffects.Remove(applied.Id);
                        }
                    }
                }
                // Expiry of a MakeMeleeDebuf ability refreshes the acting unit's move display.
                if (expiredAbilities.Any(x => x.AbilityType == AbilityType.MakeMeleeDebuf))
                {
                    GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
                }
                List<string> orphanEffectIds = new List<string>();
                foreach (KeyValuePair<string, string> effect in _roomEffects)
                {
                    if (!_roomAbilityesApplyed.Any(x => x.Id.Equals(effect.Key)))
                    {
                        GameState.Instance.Logger.LogException(string.Format("Have effect no ability!! - {0}", effect.Value));
                        orphanEffectIds.Add(effect.Key);
                    }
                }
                foreach (string effectId in orphanEffectIds)
                {
                    _roomEffects.Remove(effectId);
                }
            } catch (Exception ex3)
            {
                try
                {
                    GameState.Instance.Logger.LogException(ex3.ToString());
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// The first value stored under a key wins; later calls with the same key are ignored but
        /// still logged.
        /// </summary>
        public void AddEffect(string key, string value)
        {
            GameState.Instance.Logger.Log("Effect", value);
            if (_roomEffects == null)
            {
                _roomEffects = new Dictionary<string, string>();
            }
            if (_roomEffects.ContainsKey(key))
            {
                return;
            }

            _roomEffects.Add(key, value);
        }

        /// <summary>
        /// Multiplies a positive morale gain by the value of every MoralMulti effect active in the
        /// room, while zero and negative amounts pass through. A gain of 2 with two such effects of
        /// value 2 becomes 8. Before the game starts, or without an acting unit on the map, the
        /// amount is returned unchanged.
        /// </summary>
        public int CalcNewMoral(int moral)
        {
            if (_currentMap == null || _currentMap.GetUnitByUniqId(SelectedUnit) == null || !_isGameStarted)
            {
                return moral;
            }

            foreach (string item in _roomEffects.Values)
            {
                if (Game.I.Config.Effects[item].Key.Equals("MoralMulti") && moral > 0)
                {
                    moral *= Game.I.Config.Effects[item].Value;
                }
            }
            return moral;
        }

        /// <summary>
        /// Flag for the local client, set by IWantSurrender; not serialized or cloned.
        /// </summary>
        private bool _iWantSurrender;


        public void IWantSurrender()
        {
            _iWantSurrender = true;
        }

        public bool AmIWantSurrender()
        {
            return _iWantSurrender;
        }

        /// <summary>
        /// Inserts the unit right after the acting one (index 1), at the very front when the marker
        /// leads the queue, or at the end when last is set. [EndRound, A] gives [D, EndRound, A].
        /// On an empty queue, index 1 is out of range unless last is set. Any earlier dynamic data
        /// with the same id is replaced before the unit is placed at UnitHex.
        /// </summary>
        public void AddUnitToMap(UnitAdderData uad, bool last = false)
        {
            int index = 1;
            if (_unitsQueue.Count != 0 && _unitsQueue[0] == EndRound)
            {
                index = 0;
            }

            if (last)
            {
                index = _unitsQueue.Count;
            }

            Unit unitF = new Unit { UniqId = uad.UnitDynamic.UniqId, UnitCode = uad.UnitDynamic.UnitCode, OwnerId = uad.OwnerId };

            _unitsQueue.Insert(index, unitF.UniqId);
            unitF.PrepareForBattle(uad.UnitDynamic);

            _UnitDynamicDatas.RemoveAll(x => x.UniqId.Equals(uad.UnitDynamic.UniqId));
            _UnitDynamicDatas.Add(uad.UnitDynamic);

            _currentMap.InitSingleUnitOnMap(unitF, uad.UnitHex);
        }

        /// <summary>
        /// Undoes AddUnitToMap: drops the dynamic data, the first queue entry of the id and the
        /// unit on the map.
        /// </summary>
        public void RemoveUnitFromMap(string param)
        {
            _UnitDynamicDatas.RemoveAll(x => x.UniqId.Equals(param));
            _unitsQueue.Remove(param);
            _currentMap.RemoveSingleUnitFromMap(param);
        }

        /// <summary>
        /// Inserts after the acting unit without the one-turn tracking of AddUnitToNextTurn, so
        /// UpdateQueue keeps the unit in the rotation.
        /// </summary>
        public void AddUnitToQueue(string param)
        {
            _unitsQueue.Insert(1, param);
        }

        public string GetEnemyId()
        {
            return GetAnotherUserId(GameState.Instance.MyId);
        }

        /// <summary>
        /// Hexes first reached on the last agility step, as left by the most recent
        /// GetAvailableMoveHexes.
        /// </summary>
        public List<Hex> GetEndHexes()
        {
            return _sideHexs;
        }

        /// <summary>
        /// ownerId is the player whose unit took the damage, and the amount is credited to the
        /// other player: 3 damage to A's unit adds 3 to B's entry.
        /// </summary>
        public void DamageRecieve(string ownerId, int value)
        {
            string anotherId = GetAnotherUserId(ownerId);
            if (!DamageDealed.ContainsKey(anotherId))
            {
                DamageDealed.Add(anotherId, 0);
            }

            DamageDealed[anotherId] += value;
        }

        /// <summary>
        /// Returns the first player id that differs from userId, which with two players is the
        /// opponent. First throws when there is no other id.
        /// </summary>
        public string GetAnotherUserId(string userId)
        {
            return _playersDatas.First(x => !x.Key.Equals(userId)).Key;
        }

        public bool IsCasualGame()
        {
            return _casual;
        }

        /// <summary>
        /// Bundles each hash computed by Utils with the matching raw string from this room, under
        /// the given action id.
        /// </summary>
        public HashBrokenInfo GetHashBrokenIngo(string actionId)
        {
            HashBrokenInfo hashBrokenInfo = new HashBrokenInfo();
            hashBrokenInfo.ActionId = actionId;
            hashBrokenInfo.MapHash = Utils.GetMapHash(this);
            hashBrokenInfo.MapHashJSON = GetMapHashString();
            hashBrokenInfo.UnitQueueHash = Utils.GetUnitQueueHash(this);
            hashBrokenInfo.UnitQueue = GetUnitQueueHashString();
            hashBrokenInfo.DeckHash = Utils.GetDeckHash(this);
            hashBrokenInfo.Deck = GetDeckHashString();

            return hashBrokenInfo;
        }

        /// <summary>
        /// The indexer throws if ownerId has no drop helper.
        /// </summary>
        public int GetCurrentDropChance(string ownerId)
        {
            return UserDropHelpers[ownerId].GetOneDiceResult();
        }

        /// <summary>
        /// Campaign, mission and difficulty of a single-player battle. As a struct it is copied on
        /// assignment, so Clone returns an equal value.
        /// </summary>
        public struct SingleGameData
        {
            public int CampaignId;
            public int MissionId;
            public Dificulty Dificulty;

            public SingleGameData(int CampaignId, int MissionId, Dificulty Dificulty)
            {
                this.CampaignId = CampaignId;
                this.MissionId = MissionId;
                this.Dificulty = Dificulty;
            }

            public SingleGameData Clone()
            {
                return new SingleGameData(CampaignId, MissionId, Dificulty);
            }
        }
    }
}
