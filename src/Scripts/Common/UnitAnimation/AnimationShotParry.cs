/*
 * Plays a plain shot from one unit and the target's parry at the same time, finishing once both
 * views report all animations complete.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationShotParry : IAnimation
    {
        Pair<string, string> _units;
        UnitView _attackerUnit;
        UnitView _defenderUnit;

        public AnimationShotParry(Pair<string, string> units)
        {
            _units = units;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            _attackerUnit.DoShoot(_defenderUnit.CurrentHex);
            _defenderUnit.DoParre(_attackerUnit.CurrentHex);
        }

        /// <summary>
        /// Play must run first, because both views are only looked up there and are null before
        /// that.
        /// </summary>
        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
        #endregion

    }
}
