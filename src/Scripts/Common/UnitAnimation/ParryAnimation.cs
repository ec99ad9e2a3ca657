/*
 * Plays a plain parry: the attacker only turns to face the defender while the defender parries
 * toward the attacker's hex.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ParryAnimation : IAnimation
    {
        private Pair <string, string> _units;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ParryAnimation(Pair<string, string> units)
        {
            _units = units;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            // There is no attack animation here, only the turn toward the defender.
            _attackerUnit.DoChangeDirection(_defenderUnit.CurrentHex);
            _defenderUnit.DoParre(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            // Done when both units have finished all their animations.
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
