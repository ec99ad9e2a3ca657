/*
 * Plays an ability kick answered by a parry. When a hex is given, the attacker is first told which
 * hex to move to.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ParryAbilityAnimation : IAnimation
    {
        private Pair<string, string> _units;
        private AttackType _type;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;
        private Hex _hex;

        public ParryAbilityAnimation(Pair<string, string> units, AttackType type,object hex)
        {
            _units = units;
            _type = type;
            // The hex arrives as object; a non-null value must be a Hex or the cast throws
            // InvalidCastException.
            if(hex != null)
                _hex = (Hex)hex;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            if (_hex != null)
                _attackerUnit.SetHexToMove(_hex);

            _attackerUnit.DoAbilityKick(_defenderUnit.CurrentHex,_type);
            _defenderUnit.DoParre(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            // Needs both units to have finished all animations; Play must run first to set them.
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
