/*
 * Returns true when the ability owner is the Target-state unit and its IsUnitTakeDamage reports
 * damage.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitTakeDamageThisTurn : Condition
    {
        public ConditionIsUnitTakeDamageThisTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            // The Target check runs first, so the damage flag is only read when the owner is the
            // current target. A damaged owner in any other state does not qualify.
            return GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target) != null
                && GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target).UniqId.Equals(_data.UnitUniqId)
                && GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId).IsUnitTakeDamage();
        }
    }
}
