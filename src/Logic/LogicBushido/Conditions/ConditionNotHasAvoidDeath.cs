/*
 * Returns true when the ability owner exists and has no ability of type AvoidDeath. A missing
 * owner gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionNotHasAvoidDeath : Condition
    {
        public ConditionNotHasAvoidDeath(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;

            return !unit.HaveAbilityWithType(AbilityType.AvoidDeath);
        }
    }
}
