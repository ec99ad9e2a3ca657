/*
 * Passes when the user that owns the ability has at least 5 units on the map, counted by
 * GetUserUnitCount: 4 fails and 5 passes.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionFiveAliesOnMap : Condition
    {
        public ConditionFiveAliesOnMap(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return GameState.Instance.DynamycMap.GetUserUnitCount(_data.UserId) >= 5;
        }
    }
}
