/*
 * Checks whether the unit named by TargetUnitUniqId is an enemy of the ability owner, using the
 * target unit's own IsEnemy method.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsTargetEnemy : Condition
    {
        public ConditionIsTargetEnemy(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return GameState.Instance.DynamycMap.GetUnitByUniqId(_data.TargetUnitUniqId).IsEnemy(GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId));
        }
    }
}
