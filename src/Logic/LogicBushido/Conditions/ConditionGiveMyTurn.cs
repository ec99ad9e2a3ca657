/*
 * Passes when any ally next to the ability's unit has a Tier above _warpointLimit, and returns on
 * the first such neighbour.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionGiveMyTurn : Condition
    {
        /// <summary>
        /// Strict bound: a neighbour of Tier 3 is not enough and Tier 4 is. With no neighbouring
        /// allies the result is false.
        /// </summary>
        private int _warpointLimit = 3;

        public ConditionGiveMyTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            List<Unit> neghbours = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);
            List<Unit> result = new List<Unit>();
            foreach (Unit u in neghbours)
            {
                if (u.Tier > _warpointLimit)
                    return true;
            }
            return false;
        }
    }
}
