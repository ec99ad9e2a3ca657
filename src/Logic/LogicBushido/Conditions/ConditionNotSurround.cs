/*
 * Passes unless two enemies flank the ability owner on opposite sides. For each adjacent enemy,
 * GetMirrorCell gives the cell opposite it, and finding another adjacent enemy there fails the
 * check.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using System.Linq;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionNotSurround : Condition
    {
        public ConditionNotSurround(AbilityData data) : base(data)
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
            CellData enemyOppCell = null;
            var neighboursEnemy = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, cell);
            // With fewer than two adjacent enemies no opposite pair can exist, so the loop is
            // skipped and the result is true.
            if (neighboursEnemy.Count >= 2)
            {
                foreach (var enemyCell in neighboursEnemy)
                {
                    enemyOppCell = cell.GetMirrorCell(enemyCell);
                    if (enemyOppCell == null)
                        continue;
                    // Cells are matched by their Hex X and Y coordinates, and a null mirror cell
                    // is skipped.
                    if (neighboursEnemy.FirstOrDefault(x => x.Hex.X == enemyOppCell.Hex.X && x.Hex.Y == enemyOppCell.Hex.Y) != null)
                        return false;
                }
            }
            return true;
        }
    }
}
