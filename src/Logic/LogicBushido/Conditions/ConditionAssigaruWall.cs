/*
 * Passes when the ability's unit is in Target state and at least one of its neighbouring allies is
 * of class Assigaru.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionAssigaruWall : Condition
    {
        public ConditionAssigaruWall(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null || unit.GetState() != UnitState.Target)
                return false;
            List<Unit>neghbours = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);
            // Returns on the first Assigaru found; with no neighbouring allies the loop does not
            // run and the result is false.
            foreach (Unit u in neghbours)
            {
                if (u.IsClass(Unit.ClassType.Assigaru))
                    return true;
            }
            return false;
        }
    }
}
