/*
 * Decides whether the owner's opponent took damage in the current exchange, using the map's Kick,
 * Shoot and Target units.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsInjuredSomeUnit : Condition
    {
        public ConditionIsInjuredSomeUnit(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            var attackerM = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            var defender = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            // When the owner is the Kick or Shoot unit, it qualifies if there is no defender or if
            // the defender reports IsUnitTakeDamage.
            if (attacker != null && attacker.UniqId.Equals(_data.UnitUniqId) || (attackerM != null && attackerM.UniqId.Equals(_data.UnitUniqId)))
                return (defender == null || defender.IsUnitTakeDamage());
            else if (defender != null && defender.UniqId.Equals(_data.UnitUniqId))
                return ((attackerM == null && attacker == null) || (attackerM == null && attacker.IsUnitTakeDamage()));

            return false;
        }
    }
}
