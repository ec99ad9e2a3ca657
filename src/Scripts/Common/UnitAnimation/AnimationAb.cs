/*
 * Plays an attack-type animation on one unit and reports completion when that unit's view has
 * finished all its animations.
 */
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationAb : IAnimation
    {
        private UnitView _unitView;
        private string _targetUnitId;

        private AttackType _attackType;

        public AnimationAb(string tartgetUnitId, AttackType attackType)
        {
            _targetUnitId = tartgetUnitId;
            _attackType = attackType;
        }

        /// <summary>
        /// Reads the view found in Play, so it must not be called before Play has run.
        /// </summary>
        public bool IsComplete()
        {
            return _unitView.IsAllAnimationComplete();
        }

        public void Play(AnimationViewController controller)
        {
            // The view is looked up at play time by unit id, not when the animation is built.
            _unitView = controller.GetUnitAnimator(_targetUnitId);
            _unitView.DoAb(_attackType);
        }
    }
}
