/*
 * Returns true when any unit occupies the hex given by the ability's TargetCell. The owner's
 * identity plays no part.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitOnHex : Condition
    {
        public ConditionIsUnitOnHex(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return GameState.Instance.DynamycMap.IsUnitOnHex(_data.TargetCell);
        }
    }
}
