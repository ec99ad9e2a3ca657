/*
 * Implements GameInfo with plain fields: the room, state and random manager are stored as set and
 * returned unchanged. The player id comes from the room's selected unit, so the tool acts as
 * whichever side owns that unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Admin.UnitTests.Scripts
{
    /// <summary>
    /// Самый простой информатор, который делает всю работу с помощью рума
    /// </summary>
    public class UnitTestGameInfo : GameInfo
    {
        private RoomBushido _room;
        private GameState.States _states;
        private IRandomManager _random;

        public RoomBushido GetCurrentRoom()
        {
            return _room;
        }

        public void SetCurrentRoom(RoomBushido room)
        {
            _room = room;
        }

        /// <summary>
        /// Returns UnitTestRoom.LEFT when no room is set or no unit is selected.
        /// </summary>
        public string GetMyId()
        {
            if (_room == null || _room.GetSelectedUnit == null)
            {
                return UnitTestRoom.LEFT;
            }

            return _room.GetSelectedUnit.OwnerId;
        }

        public GameState.States GetState()
        {
            return _states;
        }

        public void SetState(GameState.States value)
        {
            _states = value;
        }

        public IRandomManager GetRandom()
        {
            return _random;
        }

        public void SetRandom(IRandomManager random)
        {
            _random = random;
        }
    }
}
