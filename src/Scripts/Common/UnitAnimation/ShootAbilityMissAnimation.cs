/*
 * Plays an ability shot that misses: only the attacker animates, firing at a hex with the given
 * attack type, and completion waits on the attacker alone.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShootAbilityMissAnimation : IAnimation
    {
        private string _unit;
        private Hex _toHex;
        private AttackType _type;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ShootAbilityMissAnimation(string unit, Hex to, AttackType type)
        {
            _unit = unit;
            _toHex = to;
            _type = type;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_unit);
            // Aims at a hex rather than a unit, so no defender reacts.
            _attackerUnit.DoAbilityShoot(_toHex, _type);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete();
        }
    }
}
