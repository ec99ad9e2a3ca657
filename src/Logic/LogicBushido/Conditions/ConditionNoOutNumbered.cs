/*
 * Returns true when fewer than three enemies occupy cells adjacent to the ability owner. For
 * owners on the map, this is the inverse of ConditionOutNumbered.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionNoOutNumbered : Condition
    {
        public ConditionNoOutNumbered(AbilityData data) : base(data)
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
            // For example, 0, 1 or 2 adjacent enemies pass and 3 or more fail. A missing owner or
            // cell gives false here and in ConditionOutNumbered.
            if (neighboursEnemy.Count < 3)
                return true;
            return false;
        }
    }
}
