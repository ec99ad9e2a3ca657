/*
 * Plays a unit's death on its view, then has the view updater recheck which units are behind
 * objects. Completion is driven by a timer, not by the view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class DieUnitAnimation : IAnimation
    {
        string _unitId;
        UnitView _unit;
        HelperTimer _timer;
        public DieUnitAnimation(string unit)
        {
            _unitId = unit;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_unitId);
            // The timer is started before DoDie, and IsComplete waits only for the timer to
            // finish.
            _timer = new HelperTimer(1);
            _unit.DoDie();
            
            GameState.Instance.ViewUpdater.CheckUnitBehindObjects();
        }

        public bool IsComplete()
        {
            return _timer.IsFinished();
        }
        #endregion

    }
}
