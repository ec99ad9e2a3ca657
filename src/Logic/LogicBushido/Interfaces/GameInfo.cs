/*
 * Exposes the current room, game state and random manager as get and set pairs, plus the local
 * player id, which has only a getter.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface GameInfo
    {
        RoomBushido GetCurrentRoom();
        void SetCurrentRoom(RoomBushido room);
        string GetMyId();
        GameState.States GetState();
        void SetState(GameState.States value);
        IRandomManager GetRandom();
        void SetRandom(IRandomManager random);
    }
}
