/*
 * Puts one unit into its idle animation and reports done immediately, without waiting for the idle
 * clip.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class IdleUnitAnimation : IAnimation
    {
        private string _unitId;
        private UnitView _unit;

        public IdleUnitAnimation(string unit)
        {
            _unitId = unit;
        }

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_unitId);
            _unit.PlayIdle();
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
