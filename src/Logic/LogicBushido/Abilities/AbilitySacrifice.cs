/*
 * Runs the Sacrifice action through the game controller, with the ability's unit as attacker and
 * its target unit as defender.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySacrifice : AbilityInstant
	{
		public AbilitySacrifice()
		{
		}

		protected override void InstantDo()
		{
			GameController.ExecuteAction(ActionType.Sacrifice, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId});
		}

	}
}
