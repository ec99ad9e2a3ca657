/*
 * Queued step that asks a unit's view to change one game stat to a given value, then reports
 * finished at once so the queue moves straight on.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationChangeGameStat : IAnimation
    {
        private string _unitId;
        private string _stat;
        private int _value;

        public AnimationChangeGameStat(string uniqId,string stat,int value)
        {
            _unitId = uniqId;
            _stat = stat;
            _value = value;
        }

        public void Play(AnimationViewController controller)
        {
            var unitView = controller.GetUnitAnimator(_unitId);
            // A missing view is skipped silently; the step still counts as done.
            if (unitView != null)
            {
                unitView.ChangeGameStat(_stat, _value);
            }
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
