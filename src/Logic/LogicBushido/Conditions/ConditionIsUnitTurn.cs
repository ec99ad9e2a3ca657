/*
 * Returns true when the room's selected unit matches the ability owner's UniqId, without checking
 * that the owner is on the map.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitTurn : Condition
    {
        public ConditionIsUnitTurn(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return GameState.Instance.CurrentRoom.SelectedUnit.Equals(_data.UnitUniqId);
        }
    }
}
