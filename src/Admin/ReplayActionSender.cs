/*
 * Implements IActionSender with methods that have empty bodies, so sending, clearing the queue and
 * reporting a battle all do nothing.
 */
namespace Assets.Admin {
	using Logic.LogicBushido.Action;
	using Logic.LogicBushido.Data.Rooms;
	using Logic.LogicBushido.Data.Units;
	using Logic.LogicBushido.Interfaces;

	public class ReplayActionSender : IActionSender {
		public void SendAction(ActionType type, object data, string ownerId = null) {
	    }
		
	    public void ClearQueue() {
	    }

	    public void ReportBattle(object data) {
	    }
	}
}
