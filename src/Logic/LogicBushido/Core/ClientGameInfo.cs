/*
 * Holds the client's current room, game state and random manager, each read and written through a
 * getter and setter pair with no checks. GameState creates one by default and forwards its
 * CurrentRoom, State, MyId and Random properties to it.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Core{
    public class ClientGameInfo:GameInfo{
        private RoomBushido _currentRoom;

        private GameState.States _state;

        private IRandomManager _random;

        public RoomBushido GetCurrentRoom(){
            return _currentRoom;
        }

        public void SetCurrentRoom(RoomBushido room){
            _currentRoom = room;
        }

        /// <summary>
        /// Returns an empty string, not null, when Game.I.Me is null. The method is virtual, so a
        /// subclass can supply the id another way.
        /// </summary>
        public virtual string GetMyId(){
            return Game.I.Me==null ? string.Empty : Game.I.Me.UserId;
        }

        public GameState.States GetState(){
            return _state;
        }

        public void SetState(GameState.States value){
            _state = value;
        }

        public IRandomManager GetRandom() {
            return _random;
        }

        public void SetRandom(IRandomManager random){
            _random = random;
        }
    }
}
