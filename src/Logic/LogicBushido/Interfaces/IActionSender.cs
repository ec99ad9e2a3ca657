/*
 * Sends typed actions with untyped data, where ownerId defaults to null; it can also clear the
 * queue and report a battle.
 */
using Assets.Logic.LogicBushido.Action;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IActionSender
    {
        void SendAction(ActionType type, object data, string ownerId = null);
        void ClearQueue();
        void ReportBattle(object data);
    }
}
