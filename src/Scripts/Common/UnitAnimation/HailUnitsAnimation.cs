/*
 * Plays the ray effect on several units at once; they all share one HelperTimer started with 1,
 * and only that timer decides completion.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class HailUnitsAnimation : IAnimation
    {
        private List<string> _unitIds;
        private UnitView _unit;
        private HelperTimer _timer;

        public HailUnitsAnimation(List<string> units)
        {
            _unitIds = units;
        }

        public void Play(AnimationViewController controller)
        {
            // The timer is created before the loop, so an empty id list still yields a valid timer
            // and completes when it runs out.
            _timer = new HelperTimer(1);
            foreach (string uniqId in _unitIds)
            {           
                _unit = controller.GetUnitAnimator(uniqId);
                // Ids with no animator are skipped.
                if (_unit != null)
                {
                    _unit.DoRays();
                }
            }
        }

        public bool IsComplete()
        {
            return _timer.IsFinished();
        }
    }
}
