/*
 * Fires the ShieldBump action at once, with the ability's unit attacking and its target unit
 * defending; all effects come from that action.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShieldBump
		: AbilityInstant
	{
		public AbilityShieldBump()
		{

		}

		protected override void InstantDo()
		{
			KickActionParams _params = new KickActionParams
			{
				attackerUnitUniqId = Data.UnitUniqId,
				defenderUnitUniqId = Data.TargetUnitUniqId
			};
			GameController.ExecuteAction(ActionType.ShieldBump, _params);
		}
	}
}
