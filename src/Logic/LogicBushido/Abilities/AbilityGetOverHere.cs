/*
 * Instantly pulls the target unit next to the caster. The direction from the caster's hex to the
 * target's hex picks the caster's neighbouring hex on that side. If that hex is not fully
 * passable, FindFreeHex fans out alternately left and right around the caster, and the target is
 * moved to the first free hex with a MoveByAbility action. When all six neighbours are blocked
 * nothing moves.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityGetOverHere : AbilityInstant
    {
        public AbilityGetOverHere(){}

        protected override void InstantDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            Unit targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            int direction = Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(unit), GameState.Instance.DynamycMap.GetUnitHex(targetUnit));
            Hex resultHex = FindFreeHex(GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId), direction);

            if (resultHex != null)
            {
                var moveParams = new MoveByAbilityParams
                {
                    Hex = resultHex,
                    UnitUniqId = targetUnit.UniqId
                };
                GameController.ExecuteAction(ActionType.MoveByAbility, moveParams);
            }
        }

        /// <summary>
        /// Returns the first fully passable neighbour of unitCell, starting at direction and
        /// widening outward: for direction 0 the order is 0, 5, 1, 4, 2, 3. Returns null if none
        /// qualifies.
        /// </summary>
        private Hex FindFreeHex(CellData unitCell, int direction)
        {
            Hex resultHex = unitCell.GetHexByDirection(direction);
            if (GameState.Instance.DynamycMap.IsFullPassability(resultHex))
                return resultHex;

            bool left = true;
            int leftDirection = direction;
            int rightDirection = direction;
            // Each miss flips the side, and each side steps on from where it stopped last, so all
            // five remaining directions are tried.
            for (int i = 0; i < 5; i++)
            {
                if (left)
                    leftDirection = GetNextDirection(leftDirection, true);
                else
                    rightDirection = GetNextDirection(rightDirection, false);
                resultHex = unitCell.GetHexByDirection(left ? leftDirection : rightDirection);
                if (GameState.Instance.DynamycMap.IsFullPassability(resultHex))
                    return resultHex;
                else
                    left = !left;
            }
            return null;
        }

        /// <summary>
        /// Rotates a direction index in the range 0 to 5 by one step with wrap-around: left from 0
        /// gives 5, right from 5 gives 0.
        /// </summary>
        private int GetNextDirection(int direction, bool left)
        {
            if (left)
            {
                if (direction == 0)
                    return 5;
                return direction - 1;
            }
            else
            {
                if (direction == 5)
                    return 0;
                return direction + 1;
            }
        }
    }
}
