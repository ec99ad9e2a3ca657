/*
 * Plays an attack met by a parry, choosing weapon variants from the last character of each unit's
 * UnitCode.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Common.UnitAnimation
{
    class ParryKickAnimation : IAnimation
    {
        private Pair <string, string> _units;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        public ParryKickAnimation(Pair<string, string> units)
        {
            _units = units;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            // Read from the defender's code, not the attacker's: a UnitCode ending in "2" gives
            // (UnitWeaponType)2. The last character must be a digit or Convert.ToInt32 throws
            // FormatException, and an empty code throws in Substring.
            UnitWeaponType attackerWeaponType = (UnitWeaponType)Convert.ToInt32(_defenderUnit.Data.UnitCode.Substring(_defenderUnit.Data.UnitCode.Length - 1));
            // Likewise taken from the attacker's code; below it is passed to the defender as the
            // first weapon type.
            UnitWeaponType defenderWeaponType = (UnitWeaponType)Convert.ToInt32(_attackerUnit.Data.UnitCode.Substring(_attackerUnit.Data.UnitCode.Length - 1));
            _attackerUnit.SetParryType(attackerWeaponType);
            _attackerUnit.DoAttack(_defenderUnit.CurrentHex);
            // Gets both values, the one from the attacker's code first.
            _defenderUnit.SetParryTwoWeapon(defenderWeaponType, attackerWeaponType);
            _defenderUnit.DoParre(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
