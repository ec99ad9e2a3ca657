/*
 * Returns true when the ability owner is on the map and no enemy occupies an adjacent cell.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionNoEnemyNear : Condition
    {
        public ConditionNoEnemyNear(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            // A missing owner or cell returns false rather than true.
            if (unit == null)
                return false;

            var cell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
            if (cell == null)
                return false;
            var neighboursEnemy = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, cell);
            // Adjacency comes from GetNeighboursEnemy, the same source used by the other
            // enemy-count checks.
            if (neighboursEnemy.Count == 0)
                return true;
            return false;
        }
    }
}
