/*
 * Removes one unit from the map. The payload is read as StringParams, and its Param is passed to
 * the current room's RemoveUnitFromMap.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionRemoveSingleUnitFromMap : BushidoAction
    {
        public ActionRemoveSingleUnitFromMap(ActionType type, object data) : base(type, data)
        { }

        public override void Do()
        {
            GameState.Instance.Logger.Log("ActionRemoveSingleUnitFromMap");

            StringParams par = Utils.DeSerialize<StringParams>(_data);
            GameState.Instance.CurrentRoom.RemoveUnitFromMap(par.Param);
        }
    }
}
