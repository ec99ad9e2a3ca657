/*
 * Finishes a unit's move and then re-checks which units stand behind map objects; it counts as
 * done once the unit's IsMove flag clears.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class EndUnitMoveAnimation : IAnimation
    {
        private string _uniqId;
        private UnitView _unit;

        public EndUnitMoveAnimation(string unit)
        {
            _uniqId = unit;
        }

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_uniqId);
            _unit.CompleteMove();
            
            GameState.Instance.ViewUpdater.CheckUnitBehindObjects();
        }

        public bool IsComplete()
        {
            // _unit is only set in Play, so Play must run before this is polled.
            return !_unit.IsMove;
        }
    }
}
