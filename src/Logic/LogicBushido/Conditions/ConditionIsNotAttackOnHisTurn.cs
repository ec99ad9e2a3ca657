/*
 * Passes unless the ability owner is both the Target-state unit and the room's selected unit. A
 * missing owner gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsNotAttackOnHisTurn : Condition
    {
        public ConditionIsNotAttackOnHisTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);

            if (unit == null)
                return false;

            // For example, an owner that is selected but in another state gives true, and an owner
            // in Target state while another unit is selected also gives true.
            return !(unit.GetState() == UnitState.Target && GameState.Instance.CurrentRoom.SelectedUnit.Equals(unit.UniqId));
        }
    }
}
