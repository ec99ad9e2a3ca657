/*
 * Runs the Shuriken action with the ability's unit attacking its target unit, and tags the attack
 * with AttackType.Aby.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShuriken
		: AbilityInstant
	{
		public AbilityShuriken()
		{

		}

		protected override void	InstantDo()
		{
			GameController.ExecuteAction(ActionType.Shuriken, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId, attackType = AttackType.Aby});
		}
	}
}
