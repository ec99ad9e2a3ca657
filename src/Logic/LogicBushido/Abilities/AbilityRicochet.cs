/*
 * Runs the Ricochet action through the game controller, with the ability's unit as attacker and
 * its target unit as defender.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityRicochet : AbilityInstant
	{
		public AbilityRicochet()
		{
		}

		protected override void InstantDo()
		{
			GameController.ExecuteAction(ActionType.Ricochet, new KickActionParams
			{ attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId });
		}

	}
}
