/*
 * Returns true when the owner's UniqId is in the room's queue and the map's unit with that id is
 * no longer live.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsSomeOneKill : Condition
    {
        public ConditionIsSomeOneKill(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            // Because && short-circuits, the map lookup only runs for queued ids.
            return GameState.Instance.CurrentRoom.IsUnitInQueue(_data.UnitUniqId) && 
                !GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId).IsLive;
        }
    }
}
