/*
 * Compares the dice of the current exchange. It passes when the attacker's attack dice and the
 * Target-state unit's defence dice have equal ActivePoints and the defence dice hold at least one
 * result.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionHaveSameDiceResult : Condition
    {
        public ConditionHaveSameDiceResult(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit attacker = GameState.Instance.DynamycMap.GetAttackUnit();
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            // A missing unit or a missing dice set ends the check with false before any dice are
            // read.
            if (attacker == null || target == null || attacker.GetAttackDice() == null ||
                target.GetDefenceDice() == null)
                return false;
            // For example, 2 active points on each side with one defence result passes, but an
            // empty defence Result list fails even when the points are equal.
            if (target.GetDefenceDice().Result.Count > 0 && attacker.GetAttackDice().ActivePoints == target.GetDefenceDice().ActivePoints)
                return true;
            return false;

        }
    }
}
