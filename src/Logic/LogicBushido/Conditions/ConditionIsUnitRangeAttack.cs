/*
 * Returns true when the map holds a Shoot-state unit and that unit is the ability owner.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitRangeAttack : Condition
    {
        public ConditionIsUnitRangeAttack(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            // GetUnitWithState is called twice. The && skips the second call when the first call
            // returns null.
            return GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot) != null
               && GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot).UniqId.Equals(_data.UnitUniqId);
        }
    }
}
