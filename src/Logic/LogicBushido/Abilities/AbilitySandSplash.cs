/*
 * Hands all work to the SandSplash action, with the ability's unit attacking and its target unit
 * defending.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySandSplash
		: AbilityInstant
	{
		public AbilitySandSplash()
		{
			
		}
		
		protected override void	InstantDo()
		{
			GameController.ExecuteAction(ActionType.SandSplash, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId});
		}
	}
}
