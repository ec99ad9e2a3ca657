/*
 * Passes when at least one ally next to the ability's unit has a Tier above _warpointLimit.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionAllySamuraiNear : Condition
    {
        /// <summary>
        /// Strict bound: a neighbour of Tier 3 does not count, and Tier 4 does.
        /// </summary>
        private int _warpointLimit = 3;

        public ConditionAllySamuraiNear(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            List<Unit> neghbours = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);
            List<Unit> result = new List<Unit>();
            // Every qualifying neighbour is collected, but only whether the list ends up non-empty
            // decides the result.
            foreach (Unit u in neghbours)
            {
                if (u.Tier > _warpointLimit)
                    result.Add(u);
            }
            if (result.Count > 0)
                return true;
            return false;
        }
    }
}
