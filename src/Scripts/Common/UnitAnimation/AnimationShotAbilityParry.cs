/*
 * Plays a ranged ability shot from one unit at another, together with the target's parry, and
 * finishes only when both views are idle.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationShotAbilityParry:IAnimation
    {
        Pair<string, string> _units;
        AttackType _type;
        UnitView _attackerUnit;
        UnitView _defenderUnit;

        public AnimationShotAbilityParry(Pair<string, string> units, AttackType type)
        {
            _units = units;
            _type = type;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // Item1 is the attacker and Item2 the defender. Each one aims at the other's current
            // hex, so both views are fetched before either animation starts.
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            _attackerUnit.DoAbilityShoot(_defenderUnit.CurrentHex, _type);
            _defenderUnit.DoParre(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
        #endregion

    }
}
