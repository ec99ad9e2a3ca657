/*
 * Hands all work to the StealthilyKick action, with the ability's unit as attacker and its target
 * unit as defender.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityStealthilyKick
		: AbilityInstant
	{
		public AbilityStealthilyKick()
		{

		}

		protected override void	InstantDo()
		{
			GameController.ExecuteAction(ActionType.StealthilyKick, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId});
		}
	}
}
