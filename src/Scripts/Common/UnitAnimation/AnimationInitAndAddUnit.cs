/*
 * Carries a unit and the hex it should occupy. Playing it hands both to the static
 * AnimationViewController instance's InitUnit, not to the controller passed to Play. It completes
 * immediately.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationInitAndAddUnit : IAnimation
    {
        private Unit _unit;
        private Hex _unitPosition;

        public AnimationInitAndAddUnit(Unit unit, Hex unitPosition)
        {
            _unit = unit;
            _unitPosition = unitPosition;
        }

        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            AnimationViewController.I.InitUnit(_unit, _unitPosition);
        }
    }
}
