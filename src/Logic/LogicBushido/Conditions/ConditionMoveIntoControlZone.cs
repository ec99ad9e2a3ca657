/*
 * Checks whether an adjacent enemy in Move state has a previous hex on its path that is not
 * adjacent to the ability owner.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using System.Linq;

namespace Assets.Logic.LogicBushido.Conditions
{
    internal class ConditionMoveIntoControlZone : Condition
    {
        public ConditionMoveIntoControlZone(AbilityData data) : base(data)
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
            foreach (var enemyCell in neighboursEnemy)
            {
                // There is no control-zone exemption test here, and the first moving neighbouring
                // enemy decides the result.
                if (GameState.Instance.DynamycMap.GetUnitOnCell(enemyCell).GetState() == UnitState.Move)
                {
                    var enemPrevHex = GameState.Instance.DynamycMap.GetUnitOnCell(enemyCell).GetPrevHex(enemyCell.Hex);

                    // For example, if the enemy's previous hex is also adjacent to the owner, the
                    // result is false. A null previous hex is also false.
                    return enemPrevHex != null && !cell.GetNeighboursHexs().Any(x => x.Equals(enemPrevHex));
                }
            }

            return false;
        }
    }
}
