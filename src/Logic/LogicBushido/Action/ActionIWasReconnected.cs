/*
 * Reports the opponent's reconnection to the shared leave-tracking state.
 */
using Assets.Logic.LogicBushido.Core;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionIWasReconnected : BushidoAction
    {
        public ActionIWasReconnected(ActionType type, Object data) : base(type, data) {}

        public override void Do()
        {
            GameState.Instance.LeaveInfo.EnemyReconnect();
        }
    }
}
