/*
 * Reports whether the ability owner is in Target state and has a non-enemy unit on an adjacent hex
 * whose Tier is above the threshold.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionHumility : Condition
    {
        /// <summary>
        /// The comparison is strict. A neighbour of Tier 4 or more satisfies the check, and a Tier
        /// 3 neighbour does not.
        /// </summary>
        private const int _conditionTier = 3;

        public ConditionHumility(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);

            if (unit == null || unit.GetState() != Data.Units.UnitState.Target)
                return false;

            var cd = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);

            var list = cd.GetNeighboursHexs();
            foreach (var hex in list)
            {
                var u = GameState.Instance.DynamycMap.GetUnitOnHex(hex);

                // Empty hexes and enemies are skipped, so a single qualifying non-enemy neighbour
                // is enough to return true.
                if (u == null || unit.IsEnemy(u))
                    continue;

                if (u.Tier > _conditionTier)
                    return true;
            }

            return false;
        }
    }
}
