/*
 * Places one unit's view on a target hex instantly through MoveImmediately and reports complete as
 * soon as Play returns.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSmokeScreenShow : IAnimation
    {
        string _unit;
        Hex _targetHex;
        UnitView _unitView;

        public AnimationSmokeScreenShow(string unit, Hex hex)
        {
            _unit = unit;
            _targetHex = hex;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // The view is fetched by unit id each time Play runs, not when the step is built.
            _unitView = controller.GetUnitAnimator(_unit);
            _unitView.MoveImmediately(_targetHex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
