/*
 * A kick ability in which the attacker first steps one hex toward the defender. It then strikes
 * with one die against a zero-dice defender and shows the step as part of the animation. If that
 * hex holds any unit, ActionBeforeDice returns false, and the base KickUnit returns before any
 * dice, damage, animation or morale.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionJumpForward : ActionKickUnit
    {
        public ActionJumpForward(ActionType type, Object data) : base(type, data) {}

        /// <summary>
        /// Finds the attacker's neighbouring hex in the direction of the defender. It returns null
        /// when any unit stands there, such as the defender itself when the two are adjacent.
        /// </summary>
        private Hex GetHexPath(Unit attackUnit, Unit defUnit)
        {
            var direction =
                Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId),
                    GameState.Instance.DynamycMap.GetUnitHex(defUnit));
            var currentCell = GameState.Instance.DynamycMap.GetCellByHex(GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId));
            var hexToMove = currentCell.GetHexByDirection(direction);
            return GameState.Instance.DynamycMap.IsUnitOnHex(hexToMove) ? null : hexToMove;
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // Recomputed rather than cached. Nothing has moved since ActionBeforeDice, so it gives
            // the same hex.
            var hexPath = GetHexPath(_attackUnit, _defUnit);
            if (hexPath != null)
            {
                // Moves the attacker in the model without showing it. The move is passed to the
                // kick animation instead.
                MakeMoveNoShow(_attackUnit, hexPath);
            }

            // A null hexPath means the kick is shown without a move.
            AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby, hexPath);
        }

        protected override bool ActionBeforeDice()
        {
            var hexPath = GetHexPath(_attackUnit, _defUnit);

            // Cancels the dice roll and everything after it. The base KickUnitDo still sets states
            // and calls EndAttackAction.
            if (hexPath == null)
            {
                return false;
            }

            return true;
        }

        protected override Dice GetDefenderUnitDice(Unit unit){
          return new Dice(0, unit);
        }

        /// <summary>
        /// Fixed at one die whatever the unit's stats are.
        /// </summary>
        protected override Dice GetAttackUnitDice(Unit unit){
          return new Dice(1, unit);
        }
    }
}
