/*
 * Plays the ray effect on one unit and counts as done when a HelperTimer started with 1 finishes,
 * not when the effect itself ends.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class HailAnimation : IAnimation
    {
        private string _unitId;
        private UnitView _unit;
        private HelperTimer _timer;


        public HailAnimation(string unit)
        {
            _unitId = unit;
        }

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_unitId);
            _timer = new HelperTimer(1);
            _unit.DoRays();
        }

        public bool IsComplete()
        {
            // _timer is created in Play, so Play must come first.
            return _timer.IsFinished();
        }
    }
}
