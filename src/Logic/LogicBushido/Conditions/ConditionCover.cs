/*
 * Passes when some ally next to the ability's unit has a configured Tier above _limitOnWarpoint
 * and does not already carry the "avoiddamage" effect.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using static Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionCover : Condition
    {
        /// <summary>
        /// Strict bound against the config Tier found by each neighbour's UnitCode: Tier 4
        /// qualifies and Tier 3 does not.
        /// </summary>
        private int _limitOnWarpoint = 3;

        public ConditionCover(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            List<Unit> neghbours = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);
            foreach (Unit u in neghbours)
            {
                if (I.Config.Units[u.UnitCode].Tier > _limitOnWarpoint && !u.HaveEffectWithName("avoiddamage"))
                    return true;
            }
            return false;
        }
    }
}
