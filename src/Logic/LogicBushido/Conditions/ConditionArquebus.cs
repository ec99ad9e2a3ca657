/*
 * Passes when the ability's unit exists, reports IsUnitMove and is the room's currently selected
 * unit; a missing unit gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionArquebus : Condition
    {
        public ConditionArquebus(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            return unit.IsUnitMove() && unit.UniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit);
        }
    }
}
