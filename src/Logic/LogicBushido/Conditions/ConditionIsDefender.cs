/*
 * Returns true only when the map has a Target-state unit and that unit is the ability owner. With
 * no target on the map, the result is false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsDefender : Condition
    {
        public ConditionIsDefender(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            // Identity is compared through UniqId.
            return unit != null && unit.UniqId == _data.UnitUniqId;
        }
    }
}
