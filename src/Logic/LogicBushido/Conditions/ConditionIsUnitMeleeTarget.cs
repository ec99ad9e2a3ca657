/*
 * Returns true when the map's Target-state unit is the ability owner. It does not check whether
 * the attacker is in Kick or Shoot state.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitMeleeTarget : Condition
    {
        public ConditionIsUnitMeleeTarget(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (unit == null)
                return false;

            return unit.UniqId.Equals(_data.UnitUniqId);
        }
    }
}
