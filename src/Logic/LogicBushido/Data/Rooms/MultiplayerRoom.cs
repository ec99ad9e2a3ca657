/*
 * Builds and copies two-player battle rooms. CreateRoom turns a CreateRoomData into a room: it
 * registers both players with morale, dice drop helpers and decks, collects their units, fixes a
 * turn order by agility and places the units on the map. Clone copies the room's state into a new
 * instance, so most of the copy's collections can change without touching the source.
 * GetUnitDirection picks a unit's facing from the side of the player who owns it.
 */
namespace Assets.Logic.LogicBushido.Data.Rooms
{
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Data.Cards;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.MapTokens;
    using Assets.Logic.LogicBushido.Tools;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MultiplayerRoom : RoomBushido
    {
        public MultiplayerRoom()
        {
        }

        public static MultiplayerRoom CreateRoom(CreateRoomData data)
        {
            MultiplayerRoom result = new MultiplayerRoom();
            result.createRoom(data);
            return result;
        }

        /// <summary>
        /// Containers are rebuilt, and players and drop helpers are cloned entry by entry.
        /// UsedCards copies only the outer dictionary, so the Card lists stay shared; _hexs copies
        /// the list but not the Hex objects.
        /// </summary>
        public override RoomBushido Clone()
        {
            MultiplayerRoom room = new MultiplayerRoom();
            room._roundNow = _roundNow;
            room._isGameStarted = _isGameStarted;
            room._roundTimeOut = _roundTimeOut;
            room._uniqRoomId = _uniqRoomId;
            room._turnNo = _turnNo;
            room.MapTokenManager = MapTokenManager.Clone();
            room.GameMode = GameMode;
            room._gamePaused = _gamePaused;
            
            room._unitsQueue = new List<string>(_unitsQueue);
            room._roomEffects = new Dictionary<string, string>(_roomEffects);
            room._roomAbilityesApplyed = Utils.Clone(_roomAbilityesApplyed);
            room._currentMap = _currentMap.Clone();
            room._isRoundStarted = _isRoundStarted;
            room._isUsedOrders = _isUsedOrders;
            room._UnitDynamicDatas = Utils.Clone(_UnitDynamicDatas);
            room._Statistic = _Statistic.Clone();
            room._roundTime = _roundTime;
            room.UsedCards = new Dictionary<string, List<Card>>(UsedCards);
            room.AddedMoral = new Dictionary<string, int>(AddedMoral);
            room._staticUnitsQueue = new Dictionary<string, int>(_staticUnitsQueue);
            room._playersDatas = new Dictionary<string, InGamePlayerData>();
            foreach (var pair in _playersDatas)
                room._playersDatas.Add(pair.Key, pair.Value.Clone());
            room.UserDropHelpers = new Dictionary<string, DiceDropHelper>();
            foreach (var pair in UserDropHelpers)
                room.UserDropHelpers.Add(pair.Key, (DiceDropHelper)pair.Value.Clone());
            room.DamageDealed = new Dictionary<string, int>(DamageDealed);
            room._tempUnitInQueue = _tempUnitInQueue;
            room._casual = _casual;
            room._startRoundTimeStamp = _startRoundTimeStamp;
            room.SingleRoomData = SingleRoomData.Clone();
            room._hexs = new List<Hex>(_hexs);
            return room;
        }



        /// <summary>
        /// Both player ids become dictionary keys, so equal ids make Add throw ArgumentException;
        /// the same happens if two units share a UniqId in the queue.
        /// </summary>
        private void createRoom(CreateRoomData data)
        {
            GameMode = data.GameMode;
            _uniqRoomId = data.Id;
            _unitsQueue.Clear();
            _staticUnitsQueue.Clear();
            UsedCards = new Dictionary<string, List<Card>>();
            AddedMoral = new Dictionary<string, int>();
            DamageDealed = new Dictionary<string, int>();
            _roundNow = 0;
            _isGameStarted = false;
            _roundTimeOut = Game.I.Config.RoundTimeout;
            _casual = data.Casual;
            _playersDatas.Add(data.LeftPlayerData.PlayerId, new InGamePlayerData(data.LeftPlayerData));
            _playersDatas.Add(data.RightPlayerData.PlayerId, new InGamePlayerData(data.RightPlayerData));
            AddMoral(10, data.LeftPlayerData.PlayerId);
            AddMoral(10, data.RightPlayerData.PlayerId);
            _UnitDynamicDatas.AddRange(data.LeftPlayerData.Units.Values);
            _UnitDynamicDatas.AddRange(data.RightPlayerData.Units.Values);
            // The player passed as left is given Side.Right and the right one Side.Left;
            // GetUnitDirection reads these values.
            _playersDatas[data.LeftPlayerData.PlayerId].Side = Side.Right;
            _playersDatas[data.RightPlayerData.PlayerId].Side = Side.Left;
            UserDropHelpers = new Dictionary<string, DiceDropHelper>();
            UserDropHelpers.Add(data.LeftPlayerData.PlayerId, new DiceDropHelper(data.LeftPlayerData.PlayerId, Game.I.Config.ROffset));
            UserDropHelpers.Add(data.RightPlayerData.PlayerId, new DiceDropHelper(data.RightPlayerData.PlayerId, Game.I.Config.ROffset));

            List<Card> deckCards = new List<Card>();
            // Each deck entry becomes a card with the value as first argument and the key as
            // second. The list is cleared between players so the right deck holds only its own
            // cards.
            foreach (var pair in data.LeftPlayerData.Deck)
            {
                deckCards.Add(new Card(pair.Value, pair.Key));
            }
            MapTokenManager = new MapTokenManager();
            _playersDatas[data.LeftPlayerData.PlayerId].Deck.InitDeck(deckCards);
            deckCards.Clear();
            foreach (var pair in data.RightPlayerData.Deck)
            {
                deckCards.Add(new Card(pair.Value, pair.Key));
            }
            _playersDatas[data.RightPlayerData.PlayerId].Deck.InitDeck(deckCards);

            var leftUnits = GetInitUnits(data.LeftPlayerData.Units, data.LeftPlayerData.PlayerId);
            var rightUnits = GetInitUnits(data.RightPlayerData.Units, data.RightPlayerData.PlayerId);
            _Statistic.AddUnits(data.LeftPlayerData.Units.Values.ToList(), data.RightPlayerData.Units.Values.ToList());
            // The queue ends with the EndRound marker. Every entry, units and marker alike, is
            // recorded in _staticUnitsQueue with the current round, which was reset to 0 above.
            _unitsQueue = SortQueue(leftUnits, rightUnits);
            _unitsQueue.Add(EndRound);
            foreach (string s in _unitsQueue)
                _staticUnitsQueue.Add(s, _roundNow);


            // The map is built after the queue, and InitUnitOnMap receives the same Unit lists
            // that GetInitUnits produced for the queue.
            _currentMap = new MapData(data.MapId);
            _currentMap.InitUnitOnMap(leftUnits, rightUnits);
        }

        /// <summary>
        /// Units owned by the player on Side.Left get direction 2 and all others get 5. First
        /// throws InvalidOperationException if no player is on Side.Left.
        /// </summary>
        public override int GetUnitDirection(string uniqId)
        {
            if (_currentMap.GetUnitByUniqId(uniqId).OwnerId.Equals(_playersDatas.First(x => x.Value.Side == Side.Left).Value.UserId))
                return 2;
            return 5;
        }


        /// <summary>
        /// Merges two lists sorted by descending Agility, one front unit at a time: the higher
        /// front unit goes next, and on a tie the left unit goes first, followed directly by the
        /// right one. For example, left agilities 5,3 and right 5,4 give L5, R5, R4, L3.
        /// </summary>
        private List<string> SortQueue(List<Unit> leftUnits, List<Unit> rightUnits)
        {
            List<Unit> left = leftUnits.OrderByDescending(x => x.InGameStats["Agility"]).ToList();
            List<Unit> right = rightUnits.OrderByDescending(x => x.InGameStats["Agility"]).ToList();


            List<Unit> activatedUnits = new List<Unit>();
            // Each pass removes at least one unit, so the loop ends. Once one side is empty its
            // FirstOrDefault is null, and the other side drains in order.
            while (left.Count > 0 || right.Count > 0)
            {
                var l = left.FirstOrDefault();
                var r = right.FirstOrDefault();

                if (l == null && r != null)
                {
                    activatedUnits.Add(r);
                    right.Remove(r);
                }
                else if (r == null && l != null)
                {
                    activatedUnits.Add(l);
                    left.Remove(l);
                }
                else if (l != null && r != null)
                {
                    if (l.InGameStats["Agility"] == r.InGameStats["Agility"])
                    {
                        activatedUnits.Add(l);
                        activatedUnits.Add(r);
                        right.Remove(r);
                        left.Remove(l);
                    }
                    else if (l.InGameStats["Agility"] < r.InGameStats["Agility"])
                    {
                        activatedUnits.Add(r);
                        right.Remove(r);
                    }
                    else if (l.InGameStats["Agility"] > r.InGameStats["Agility"])
                    {
                        activatedUnits.Add(l);
                        left.Remove(l);
                    }
                }
            }

            List<string> q = new List<string>();
            foreach (Unit u in activatedUnits)
                q.Add(u.UniqId);
            return q;
        }
    }
}
