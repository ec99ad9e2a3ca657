/*
 * Deserializes the action data as UnitAdderData and passes it to the current room, which places
 * the unit on the map.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionAddUnitToMap : BushidoAction
    {
        public ActionAddUnitToMap(ActionType type, object data) : base(type, data)
        {
        }

        public override void Do()
        {
            UnitAdderData unitAddData = Utils.DeSerialize<UnitAdderData>(_data);
            GameState.Instance.CurrentRoom.AddUnitToMap(unitAddData);
        }
    }
}
