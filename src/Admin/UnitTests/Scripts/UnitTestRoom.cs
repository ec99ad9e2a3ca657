/*
 * Builds a RoomBushido for tests with two fixed players, LEFT and RIGHT, instead of real users.
 * CreateRoom clears the queues and resets the per-player dictionaries and round state, and turns
 * map tokens off. It gives each player 10 moral and a dice-drop helper, then loads the map by id
 * and marks the game as started. SetFirstTurn is called separately, by StartTestRecord before it
 * sends the reinit.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestRoom : RoomBushido
    {
        public const string RIGHT = "Right";
        public const string LEFT = "Left";

        public static UnitTestRoom CreateRoom(int mapId)
        {
            UnitTestRoom unitTestRoom = new UnitTestRoom();
            unitTestRoom.createRoom(mapId);
            return unitTestRoom;
        }

        private void createRoom(int mapId)
        {
            // A fresh GUID gives each test room its own id.
            _uniqRoomId = Guid.NewGuid().ToString();
            _unitsQueue.Clear();
            _staticUnitsQueue.Clear();
            UsedCards = new Dictionary<string, List<Card>>();
            AddedMoral = new Dictionary<string, int>();
            DamageDealed = new Dictionary<string, int>();
            _roundNow = 0;
            _isGameStarted = false;
            MapTokenManager = new MapTokenManager();
            MapTokenManager.TurnOff();
            _roundTimeOut = Game.I.Config.RoundTimeout;
            _casual = true;
            _playersDatas.Add(LEFT, new InGamePlayerData(LEFT));
            _playersDatas.Add(RIGHT, new InGamePlayerData(RIGHT));
            AddMoral(10, LEFT);
            AddMoral(10, RIGHT);
            UserDropHelpers = new Dictionary<string, DiceDropHelper>();
            UserDropHelpers.Add(LEFT, new DiceDropHelper(LEFT,
                                                                    Game.I.Config.ROffset));
            UserDropHelpers.Add(RIGHT, new DiceDropHelper(RIGHT,
                                                                    Game.I.Config.ROffset));

            // The player named LEFT is put on Side.Right and RIGHT on Side.Left; the names do not
            // decide the side.
            _playersDatas[LEFT].Side = Side.Right;
            _playersDatas[RIGHT].Side = Side.Left;

            // Records each unit in _unitsQueue under the current round, which is 0 at this point.
            foreach (string unit in _unitsQueue)
            {
                _staticUnitsQueue.Add(unit, _roundNow);
            }

            _currentMap = new MapData(mapId);

            _isGameStarted = true;
        }

        /// <summary>
        /// A fixed 50 is returned regardless of the configured _roundTimeout.
        /// </summary>
        public override float GetRoundTime()
        {
            return 50f;
        }
        
        /// <summary>
        /// Sets the turn to 1 and appends the EndRound entry to the unit queue. It then updates the
        /// hand for the first queue entry, which is EndRound itself if the queue was empty.
        /// </summary>
        public void SetFirstTurn()
        {
            _turnNo = 1;
            _unitsQueue.Add(EndRound);
            UpdateHand(_unitsQueue[0]);
        }

        /// <summary>
        /// Appends the unit to the room's dynamic unit list without any check for duplicates.
        /// </summary>
        public void AddDynamycUnitData(UnitDynamicData unit)
        {
            _UnitDynamicDatas.Add(unit);
        }
    }
}
