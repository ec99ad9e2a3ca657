/*
 * Holds when the ability's unit has enemies on opposite sides. Among its enemy neighbour cells
 * there must be one whose mirror cell, across the unit's own cell, is also an enemy neighbour. A
 * unit or cell that is not found fails the check.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionSurrounded:Condition{
        public ConditionSurrounded(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Unit target = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (target==null){return false;}
            Map.CellData targetCell = GameState.Instance.DynamycMap.GetUnitCell(target.UniqId);
            if (targetCell == null){return false;}
            var neighbours = GameState.Instance.DynamycMap.GetNeighboursEnemy(target, targetCell);
            // With fewer than two enemy neighbours no opposite pair can exist, so the search is
            // skipped.
            if (neighbours.Count >= 2)
            {
                foreach (var cell in neighbours)
                {
                    var mirroCell = targetCell.GetMirrorCell(cell);
                    // A neighbour with no mirror cell cannot be part of a pair, so the next
                    // neighbour is tried.
                    if (mirroCell == null){
                        continue;
                    }

                    // Cells are matched by hex X and Y, not by reference, and the first matching
                    // pair is enough to return true.
                    var mCell = neighbours.FirstOrDefault(x => x.Hex.X == mirroCell.Hex.X && x.Hex.Y == mirroCell.Hex.Y);
                    if (mCell == null)
                        continue;
                    return true;
                }
            }

            return false;
        }
    }
}
