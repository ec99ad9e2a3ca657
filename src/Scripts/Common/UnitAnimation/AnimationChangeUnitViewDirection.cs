/*
 * Turns a unit's view toward a new direction when the queue reaches this step.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationChangeUnitViewDirection : IAnimation
    {
        private string _uniqId;
        private int _direction;

        private UnitView _unitView;

        public AnimationChangeUnitViewDirection(string uniqId, int direction)
        {
            _uniqId = uniqId;
            _direction = direction;
        }

        public void Play(AnimationViewController controller)
        {
            // Checking the logic map first skips units removed before this step plays, even if
            // their view is still around.
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_uniqId);

            if (unit == null)
            {
                return;
            }

            _unitView = controller.GetUnitAnimator(_uniqId);

            // No view means nothing to turn; the step still finishes at once.
            if (_unitView == null)
            {
                return;
            }

            _unitView.ChangeDirection(_direction);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
