/*
 * Sends game actions in single-player by running each one at once through GameController, with no
 * network queue.
 */
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.Map;


namespace Assets.Logic.LogicBushido.SinglePlayer
{
    public class SinglePlayerActionSender : IActionSender
    {
        public SinglePlayerActionSender()
        {
        }

        public void SendAction(ActionType type, object data, string ownerId = null)
        {
            // In view mode, only the action type is logged to the replay saver, and the action
            // still runs right after.
            if (Assets.Logic.LogicBushido.Core.GameState.Instance.IsView)
            {
                Service.Instance.ReplaySaver.Log(type);
            }

            GameController.ExecuteAction(type, data, null);
        }

        /// <summary>
        /// Actions run at once, so no queue is ever held to clear.
        /// </summary>
        public void ClearQueue()
        {
        }

        public void ReportBattle(object data)
        {
        }
    }
}
