/*
 * Starts the JumpInetia effect on a unit's view and holds the queue until a HelperTimer built with
 * 2 reports finished.
 */
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationChangeUnit : IAnimation
    {
        private string _unit;

        private Assets.Scripts.Controllers.UnitView _unitView;
        private HelperTimer _timer;

        public AnimationChangeUnit(string unit)
        {
            _unit = unit;
        }

        /// <summary>
        /// Play must run first, since the timer only exists once Play has created it.
        /// </summary>
        public bool IsComplete()
        {
            return _timer.IsFinished();
        }

        public void Play(Assets.Scripts.Controllers.AnimationViewController controller)
        {
            _unitView = controller.GetUnitAnimator(_unit);
            _unitView.JumpInetia();

            _timer = new HelperTimer(2);
        }
    }
}
