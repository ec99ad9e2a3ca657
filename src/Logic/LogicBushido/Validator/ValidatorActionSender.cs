/*
 * An action sender that runs each action at once through GameController.ExecuteAction and ignores
 * the owner. Clearing the queue and reporting a battle do nothing.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Validator
{
    public class ValidatorActionSender : IActionSender
    {
        public void SendAction(ActionType type, object data, string ownerId = null)
        {
            GameController.ExecuteAction(type, data);
        }
        public void ClearQueue()
        {
        }
        public void ReportBattle(object data)
        {
        }
    }
}
