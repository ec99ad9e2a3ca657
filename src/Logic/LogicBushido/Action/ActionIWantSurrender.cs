/*
 * Forwards a surrender request as a Surrender action, but only on the local player's turn.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    class ActionIWantSurrender : ActionSurrender
    {
        public ActionIWantSurrender(ActionType type, Object data) : base(type, data) {}

        public override void Do()
        {
            FillParams();
            // When the filled parameter equals the local player's id, nothing is sent.
            if (GameState.Instance.CurrentRoom.IsMyTurn() && !par.Param.Equals(GameState.Instance.MyId))
            {
                GameState.Instance.ActionSender.SendAction(ActionType.Surrender, par);
            }
        }
    }
}
