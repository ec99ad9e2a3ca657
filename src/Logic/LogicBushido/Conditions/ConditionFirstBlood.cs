/*
 * Passes when the ability's unit is on either side of the current attack and the opposite side
 * reports at least _damage taken.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionFirstBlood : Condition
    {
        private int _damage = 3;

        public ConditionFirstBlood(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            Unit attacker = GameState.Instance.DynamycMap.GetAttackUnit();
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            // When no unit is in Target state, the unit that has just died is used as the target,
            // so a killing blow can still pass.
            if(target == null)
                target = GameState.Instance.DynamycMap.GetJustDeadUnit();
            if (attacker == null || target == null)
                return false;
            // As attacker, the owner needs the target's damage taken to reach 3: 3 passes and 2
            // fails. As target, the attacker's damage taken is counted instead.
            if (attacker.UniqId.Equals(unit.UniqId))
                return target.GetUnitTakeDamage() >= _damage;
            return target.UniqId.Equals(unit.UniqId) && attacker.GetUnitTakeDamage() >= _damage;
        }
    }
}
