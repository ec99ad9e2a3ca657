/*
 * Passes when the room's selected unit is not ranged. The ability data is not read, so every owner
 * gets the same answer.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsSelectedUnitNotRange : Condition
    {
        public ConditionIsSelectedUnitNotRange(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return !GameState.Instance.CurrentRoom.GetSelectedUnit.IsRange;
        }
    }
}
