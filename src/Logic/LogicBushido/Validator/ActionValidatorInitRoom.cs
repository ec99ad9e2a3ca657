/*
 * Sets up the shared game state with the room carried by an InitRoom action. The payload is
 * deserialized into a RoomBushido when the action is constructed. Do installs that room only if no
 * room is current yet, so later InitRoom actions are ignored.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Validator
{
    public class ActionValidatorInitRoom : BushidoAction
    {
        private RoomBushido room;

        public ActionValidatorInitRoom(ActionType type, object data) : base(type, data)
        {
            room = _data.DeSerialize<RoomBushido>();
        }
        public override void Do()
        {
            if (GameState.Instance.CurrentRoom == null)
            {
                GameState.Instance.CurrentRoom = room;
            }
        }
    }
}
