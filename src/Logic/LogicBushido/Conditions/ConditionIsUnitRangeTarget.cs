/*
 * Returns true when a Shoot-state unit exists and the ability owner is the Target-state unit.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitRangeTarget : Condition
    {
        public ConditionIsUnitRangeTarget(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            // Without a shooter the owner fails even when it is the target, so a Target-state
            // owner with no Shoot-state unit present does not pass.
            return GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot) != null && GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target) != null
               && GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target).UniqId.Equals(_data.UnitUniqId);
        }
    }
}
