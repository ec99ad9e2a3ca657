/*
 * Returns true during a melee exchange, meaning both a Kick-state unit and a Target-state unit
 * exist, and the ability owner is one of the two.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitMelleAttack : Condition
    {
        public ConditionIsUnitMelleAttack(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            var defender = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            // If either side is missing, the owner cannot qualify, even when it is the side that
            // is present.
            if (attacker == null || defender == null)
                return false;
            return attacker.UniqId == _data.UnitUniqId || defender.UniqId.Equals(_data.UnitUniqId);
        }
    }
}
