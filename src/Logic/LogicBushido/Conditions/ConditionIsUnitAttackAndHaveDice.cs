/*
 * Returns true when the ability owner is in Kick or Shoot state and GetAttackDice returns a
 * non-null value.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitAttackAndHaveDice : Condition
    {
        public ConditionIsUnitAttackAndHaveDice(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;

            // Any other state, including Target, gives false even when dice are present.
            if (unit.GetState() == UnitState.Kick || unit.GetState() == UnitState.Shoot)
                if (unit.GetAttackDice() != null) return true;

            return false;
        }
    }
}
