/*
 * Plays a damage reaction on one unit's view without turning it, and finishes when that view
 * reports all its animations complete.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationJustTakeDamage : IAnimation
    {
        private string _unit;
        UnitView _defenderUnit;

        public AnimationJustTakeDamage(string unit)
        {
            _unit = unit;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _defenderUnit = controller.GetUnitAnimator(_unit);
            _defenderUnit.DoDamageNoChangeDirection();
        }

        /// <summary>
        /// Play must run first, because it sets _defenderUnit, which is null until then.
        /// </summary>
        public bool IsComplete()
        {
            return _defenderUnit.IsAllAnimationComplete();
        }
        #endregion
    }
}
