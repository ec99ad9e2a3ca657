/*
 * Fires up to two UnitShoot actions with the same parameters at the target; the second fires only
 * if the target is still alive after the first.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityStraightShot : AbilityInstant
	{
		public AbilityStraightShot()
		{
		}
		protected override void InstantDo()
		{
			var _params = new KickActionParams
			{
				attackerUnitUniqId = Data.UnitUniqId,
				defenderUnitUniqId = Data.TargetUnitUniqId
			};
			GameController.ExecuteAction(ActionType.UnitShoot, _params);
			// Fetched after the first shot, so IsLive reflects that shot's damage.
			Unit enemy = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
			if (enemy.IsLive)
			{
				GameController.ExecuteAction(ActionType.UnitShoot, _params);
			}
		}
	}
}
