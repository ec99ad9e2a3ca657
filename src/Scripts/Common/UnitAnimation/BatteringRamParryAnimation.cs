/*
 * Moves the attacking unit's view with a ram move to a hex while the defender's view plays damage,
 * and finishes when both views are idle.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class BatteringRamParryAnimation : IAnimation
    {
        Pair<string, string> _units;
        UnitView _attackerUnit;
        UnitView _defenderUnit;
        Hex _toHex;

        public BatteringRamParryAnimation(Pair<string, string> units, Hex hex)
        {
            _units = units;
            _toHex = hex;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            _attackerUnit.DoRamMove(_toHex);
            // Item1 is the attacker and Item2 the defender. DoDamage is given the attacker's
            // CurrentHex as read just after DoRamMove starts.
            _defenderUnit.DoDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
        #endregion
    }
}
