/*
 * Checks whether an adjacent enemy is moving, is not exempt from control zones, and has a next hex
 * on its path that is free of any unit.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionInControlZoneMove : Condition
    {
        public ConditionInControlZoneMove(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            // A missing owner, or an owner without a map cell, gives false.
            if (unit == null)
                return false;

            var cell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
            if (cell == null)
                return false;

            var neighboursEnemy = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, cell);
            foreach (var enemyCell in neighboursEnemy)
            {
                // The loop returns inside this branch, so only the first neighbouring enemy that
                // is moving and not exempt decides the result. Later enemies are never examined.
                if (GameState.Instance.DynamycMap.GetUnitOnCell(enemyCell).GetState() == UnitState.Move 
                    &&!GameState.Instance.CurrentRoom.IsUnitIgnoreControlZone(GameState.Instance.DynamycMap.GetUnitOnCell(enemyCell).UniqId))
                {
                    var enemyNextHex = GameState.Instance.DynamycMap.GetUnitOnCell(enemyCell).GetNextHex(enemyCell.Hex);
                    // The result is false when the enemy has no next hex or when that hex is
                    // already occupied by some unit.
                    return enemyNextHex != null 
                        &&!GameState.Instance.DynamycMap.IsUnitOnHex(enemyNextHex);
                }
            }

            return false;
        }
    }
}
