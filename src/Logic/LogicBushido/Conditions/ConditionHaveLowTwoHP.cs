/*
 * Passes when the ability's unit exists and its "Toughness" game stat is 2 or less: 2 passes, 3
 * fails, and a missing unit fails.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionHaveLowTwoHP : Condition
    {
        public ConditionHaveLowTwoHP(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if(unit == null)
                return false;
            if (unit.GetGameStat("Toughness") > 2)
                return false;
            return true;
        }
    }
}
