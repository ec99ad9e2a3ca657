/*
 * Returns true when the ability owner is the Kick-state attacker and the Target-state defender
 * reports IsUnitTakeDamage.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    internal class ConditionMeleeAttackDealDamage : Condition
    {
        public ConditionMeleeAttackDealDamage(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            var defender = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            // An owner that is shooting or defending, or a map with no Kick unit, returns false. A
            // missing defender also gives false.
            if (attacker != null && attacker.UniqId.Equals(_data.UnitUniqId))
                return defender != null && defender.IsUnitTakeDamage();

            return false;
        }
    }
}
