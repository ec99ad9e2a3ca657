/*
 * Implements ReplaySaver with empty methods, so the map, unit, animation, action-type and save-all
 * calls return without recording anything. BlankInstanceHelper returns a new one per request.
 */
namespace Assets.Logic.LogicBushido.BlankClasses
{
    using Assets.Logic.LogicBushido.Action;
    using Assets.Logic.LogicBushido.Data.GameReplay;
    using Assets.Logic.LogicBushido.Interfaces;

    public class BlankReplaySaver : ReplaySaver
    {
        public void SaveMap()
        {
        }

        public void Log(ActionType type)
        {
        }

        public void SaveUnits()
        {
        }

        public void SaveAnimation(ReplayAnimation ra)
        {
        }

        public void SaveAll()
        {
        }
    }
}
