/*
 * Returns true when the ability owner exists, is the room's selected unit, and the room reports
 * IsOrderUsed.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsOrderUsedOnMyTurn : Condition
    {
        public ConditionIsOrderUsedOnMyTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;

            // If a different unit is selected, the check ends as false before the order flag is
            // read.
            if (!GameState.Instance.CurrentRoom.SelectedUnit.Equals(unit.UniqId))
                return false;

            if (GameState.Instance.CurrentRoom.IsOrderUsed()) return true;
            return false;

        }
    }
}
