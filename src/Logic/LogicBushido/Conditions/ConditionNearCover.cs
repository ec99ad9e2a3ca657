/*
 * Returns true when GetNeighboursCovers finds at least one cover next to the owner's cell, which
 * is looked up directly by the owner's id.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionNearCover : Condition
    {
        public ConditionNearCover(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return GameState.Instance.DynamycMap.GetNeighboursCovers(GameState.Instance.DynamycMap.GetUnitCell(_data.UnitUniqId)).Count > 0;
        }
    }
}
