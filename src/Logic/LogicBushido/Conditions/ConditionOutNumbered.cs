/*
 * Returns true when three or more enemies occupy cells adjacent to the ability owner, as counted
 * by GetNeighboursEnemy.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionOutNumbered : Condition
    {
        public ConditionOutNumbered(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;

            var cell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
            if (cell == null)
                return false;
            var neighboursEnemy = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, cell);
            // For example, 3 adjacent enemies pass and 2 do not. A missing owner or cell gives
            // false.
            if (neighboursEnemy.Count >= 3)
                return true;
            return false;
        }
    }
}
