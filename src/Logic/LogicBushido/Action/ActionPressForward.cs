/*
 * A kick that shoves the target and follows it. If the attacker is alive, the defender is moved to
 * the mirror of the attacker's cell around its own cell, when that cell is fully passable. The
 * attacker then steps into the defender's old cell if it is now free. The base kick animation
 * plays afterwards. A dead attacker gets no moves and no animation.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionPressForward : ActionKickUnit
    {
        public ActionPressForward(ActionType type, object data) : base(type, data) { }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            if (!attackUnit.IsLive)
                return;

            var fromMirrorCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
            // toMirrorCell is captured before the push, so after the shove it still names the cell
            // the defender left.
            var toMirrorCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);

            var mirror = toMirrorCell.GetMirrorCell(fromMirrorCell);
            if (mirror != null)
            {
                if (GameState.Instance.DynamycMap.IsFullPassability(mirror))
                {
                    MakeMoveByAbility(defUnit, mirror.Hex);

                    // The attacker follows only when the defender actually moved and the vacated
                    // cell now counts as fully passable.
                    if (GameState.Instance.DynamycMap.IsFullPassability(toMirrorCell))
                    {
                        MakeMoveByAbility(attackUnit, toMirrorCell.Hex);
                    }
                }
            }

            // The kick is animated after the moves, so it shows from the new positions, and it
            // plays even when no move happened.
            base.AnimateKick(attackUnit, defUnit, damage);
        }

    }
}
