/*
 * Hands all work to the SuddenThrust action, with the ability's unit attacking and its target unit
 * defending.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySuddenThrust
		: AbilityInstant
	{
		public AbilitySuddenThrust()
		{

		}

		protected override void	InstantDo()
		{
			GameController.ExecuteAction(ActionType.SuddenThrust, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId});
		}
	}
}
