/*
 * Ends the battle: pending actions are cleared, the view finishes the battle, and the current room
 * is set to null.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Action
{
    internal class ActionBattleFinish : BushidoAction
    {
        public ActionBattleFinish(ActionType type, object data) : base(type, data)
        {
        }

        public override void Do()
        {
            GameEventHolder.Instance.ClearActions();
            GameState.Instance.ViewUpdater.FinishBattle();
            GameState.Instance.CurrentRoom = null;
        }
    }
}
