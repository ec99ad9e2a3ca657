/*
 * Returns true when the ability owner exists on the map and its state is Target. A missing owner
 * or any other state gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionMainEnemy : Condition
    {
        public ConditionMainEnemy(AbilityData data) : base(data)
        {
        }


        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            return (unit != null && unit.GetState() == UnitState.Target);
        }
    }
}
