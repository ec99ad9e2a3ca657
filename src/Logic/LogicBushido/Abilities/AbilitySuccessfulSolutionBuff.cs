/*
 * Puts the player's last used order back into that player's hand in the order deck, then queues
 * UpdateHand so the hand view refreshes.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySuccessfulSolutionBuff : AbilityInstant
	{
		public AbilitySuccessfulSolutionBuff()
		{
		}

		protected override void InstantDo()
		{
			OrderDeck deck = GameState.Instance.CurrentRoom.GetDeck(Data.UserId);
			deck.AddToHand(GameState.Instance.CurrentRoom.GetLastUsedOrder(Data.UserId));

			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateHand);
		}
	}
}
