/*
 * Plays a plain shot without an attack type: the attacker shoots at the defender's hex and the
 * defender plays shot damage facing back.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShootAnimation : IAnimation
    {
        private Pair<string, string> _units;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ShootAnimation(Pair<string, string> units)
        {
            _units = units;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            _attackerUnit.DoShoot(_defenderUnit.CurrentHex);
            _defenderUnit.DoShotDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            // Needs Play first; done when both units have no animation running.
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
