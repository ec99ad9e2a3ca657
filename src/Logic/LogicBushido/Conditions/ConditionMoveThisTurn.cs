/*
 * Returns true when the ability owner exists and IsUnitMove reports that it moved. It mirrors
 * ConditionNotMoveThisTurn, except that both give false for a missing owner.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionMoveThisTurn : Condition
    {
        public ConditionMoveThisTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            return unit.IsUnitMove();
        }
    }
}
