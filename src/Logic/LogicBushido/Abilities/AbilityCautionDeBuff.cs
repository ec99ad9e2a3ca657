/*
 * One-round debuff that adds "sdp1" to its unit, but only while that unit is the one in the Shoot
 * state.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCautionDeBuff : AbilityOneRound
    {
        public AbilityCautionDeBuff()
            : base()
        {
        }

        protected override void OneRoundDo()
        {
            var attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);

            // Returns when no unit is shooting or when another unit is the shooter.
            if (attackUnit == null || !attackUnit.UniqId.Equals(Data.UnitUniqId))
            {
                return;
            }

            var unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            // The effect is recorded under this ability's id.
            unit.AddEffect(Id, "sdp1");
            ApplyViewForAbility();
        }
    }
}
