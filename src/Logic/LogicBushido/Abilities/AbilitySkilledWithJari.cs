/*
 * Once per turn, reacts to the unit in the Move state: it limits the owning unit's targeter to
 * that single unit, then runs a DumbKick from the owner against it. It is never deleted.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Target;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySkilledWithJari : AbilityOnceOnTurn
	{

		public AbilitySkilledWithJari()
		{
		}


		protected override void OnceOnTurnDo()
		{
			var enemyUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Move);
			var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			// Nothing happens when no unit is moving or the owner cannot be found.
			if (enemyUnit == null || myUnit == null)
				return;
			
			// The target list carries the step and round this ability started working on.
			var targetData = new TargetData { StartWorkOnTurn = _startWorkOnStep, StartWorkOnRound = _startWorkOnRound };
			targetData.AddAvailableTargets(new List<string> { enemyUnit.UniqId });
			myUnit.SetTargeter(TargeterType.Listed, targetData);

			GameController.ExecuteAction(ActionType.DumbKick, new KickActionParams{attackerUnitUniqId = Data.UnitUniqId,
				defenderUnitUniqId = enemyUnit.UniqId, param1 = 1});

		}

		public override bool IsNeedToDelete()
		{
			return false;
		}
	}
}
