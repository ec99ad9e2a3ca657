/*
 * Returns true when the ability owner exists on the map and is a ranged unit. An unknown owner id
 * gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitRange : Condition
    {
        public ConditionIsUnitRange(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            return unit != null && unit.IsRange;
        }
    }
}
