/*
 * Hands all work to the StrikeOfVengeance action, with the ability's unit as attacker and its
 * target unit as defender.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityStrikeOfVengeance
		: AbilityInstant
	{
		public AbilityStrikeOfVengeance()
		{

		}

		protected override void	InstantDo()
		{
			GameController.ExecuteAction(ActionType.StrikeOfVengeance, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId});
		}
	}
}
