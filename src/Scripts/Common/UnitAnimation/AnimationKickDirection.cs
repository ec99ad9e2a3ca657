/*
 * Plays an attack by one unit's view in a given direction and finishes once that view has no
 * running animations.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationKickDirection:IAnimation
    {
        string _unit;
        int _direction;
        UnitView _attackerUnit;

        public AnimationKickDirection(string unit, int direction)
        {
            _unit = unit;
            _direction = direction;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_unit);
            _attackerUnit.DoAttack(_direction);
        }

        /// <summary>
        /// Play must have been called first, since _attackerUnit is only assigned there.
        /// </summary>
        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete();
        }
        #endregion
    }
}
