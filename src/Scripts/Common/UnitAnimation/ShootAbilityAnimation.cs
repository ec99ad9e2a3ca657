/*
 * Plays an ability shot from attacker to defender. The attacker shoots at the defender's hex with
 * the given attack type, the defender plays its shot-damage reaction toward the attacker's hex,
 * and it is done when both have finished.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShootAbilityAnimation : IAnimation
    {
        private Pair<string, string> _units;
        private AttackType _type;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ShootAbilityAnimation(Pair<string, string> units, AttackType type)
        {
            _units = units;
            _type = type;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            // Play must run before IsComplete, which reads both units.
            _attackerUnit.DoAbilityShoot(_defenderUnit.CurrentHex, _type);
            _defenderUnit.DoShotDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
