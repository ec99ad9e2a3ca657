/*
 * Returns true when the map's attacking unit, as given by GetAttackUnit, is the ability owner.
 * With no attacker, the result is false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitAttack : Condition
    {
        public ConditionIsUnitAttack(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetAttackUnit();
            if (unit == null)
                return false;

            return unit.UniqId.Equals(_data.UnitUniqId);
        }
    }
}
