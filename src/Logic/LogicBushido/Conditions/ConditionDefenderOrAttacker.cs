/*
 * Passes when the ability's unit exists and is in Target, Shoot or Kick state, that is, when it is
 * in the current exchange on either side. The factory uses it for ConcentrationBuff.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionDefenderOrAttacker : Condition
    {
        public ConditionDefenderOrAttacker(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            if (unit.GetState() == UnitState.Target || unit.GetState() == UnitState.Shoot || unit.GetState() == UnitState.Kick)
                return true;
            return false;
        }
    }
}
