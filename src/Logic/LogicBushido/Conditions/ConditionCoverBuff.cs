/*
 * Passes when the ability's target unit is among the allies next to the ability's own unit. The
 * match is by unique id and stops at the first hit, so an enemy target or an ally further away
 * gives false.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionCoverBuff : Condition
    {
        public ConditionCoverBuff(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            List<Unit> neghbours = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);
            foreach (Unit u in neghbours)
            {
                if (u.UniqId == _data.TargetUnitUniqId)
                    return true;
            }

            return false;
        }
    }
}
