/*
 * Decides whether the other unit in the current exchange holds a ConcentrationBuff ability. It
 * starts from the attacking unit and switches to the unit in Target state when there is no
 * attacker or the attacker is the ability's own unit.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class AnotherUnitConcentration : Condition
    {
        public AnotherUnitConcentration(AbilityData data) : base(data)
        {
        }


        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetAttackUnit();
            if (unit == null || unit.UniqId.Equals(_data.UnitUniqId))
                unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (unit != null && unit.HaveAbilityWithType(AbilityType.ConcentrationBuff))
                return true;
            return false;
        }
    }
}
