using Assets.Bot.Euristic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.SinglePlayer.AI;

namespace Assets.Bot
{
	/// <summary>
	/// The computer's player: of every action the selected unit can take now
	/// (AIHelper.GetAllPosibleActions), EuristicMoodule picks the one that scores best.
	/// </summary>
	public class BotAI : AI
	{
		private readonly EuristicMoodule _euristic = new EuristicMoodule();

		public override Pair<ActionType, object> GetAction()
		{
			return _euristic.GetAction(AIHelper.GetAllPosibleActions());
		}
	}
}
