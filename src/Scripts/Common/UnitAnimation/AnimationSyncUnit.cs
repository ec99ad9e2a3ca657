/*
 * Redraws the health bar of one unit's view, found by unit id, and completes at once. A unit with
 * no view is skipped.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSyncUnit : IAnimation
    {
        string _unitId;

        public AnimationSyncUnit(string uniqId)
        {
            _unitId = uniqId;            
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            UnitView unit = controller.GetUnitAnimator(_unitId);
            if (unit != null)
                unit.RefreshHealthBar();
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion

    }
}
