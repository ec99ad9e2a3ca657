using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.SinglePlayer.AI
{
    /// <summary>
    /// A computer player: picks the next action of the selected unit, or null when it has none.
    /// </summary>
    public abstract class AI
    {
        public abstract Pair<ActionType, object> GetAction();
    }
}
