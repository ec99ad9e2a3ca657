/*
 * Plays a plain missed shot toward a hex; only the attacker animates and is waited on.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShootMissAnimation : IAnimation
    {
        private string _unit;
        private Hex _toHex;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ShootMissAnimation(string unit, Hex to)
        {
            _unit = unit;
            _toHex = to;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_unit);
            // Takes no attack type, unlike the ability variant.
            _attackerUnit.DoShoot(_toHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete();
        }
    }
}
