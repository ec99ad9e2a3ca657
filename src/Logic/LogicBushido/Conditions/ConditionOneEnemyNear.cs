/*
 * Returns true when exactly one enemy occupies a cell adjacent to the ability owner, as counted by
 * GetNeighboursEnemy.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionOneEnemyNear : Condition
    {
        public ConditionOneEnemyNear(AbilityData data) : base(data)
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
            // For example, zero enemies or two or more give false. A missing owner or cell also
            // gives false.
            if (neighboursEnemy.Count == 1)
                return true;
            return false;
        }
    }
}
