/*
 * Replay recording contract: the map, the units, ActionType log entries and ReplayAnimation
 * records each have their own call, and SaveAll is one more.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface ReplaySaver
    {
        void SaveMap();
        void Log(ActionType type);
        void SaveUnits();
        void SaveAnimation(ReplayAnimation ra);
        void SaveAll();
    }
}
