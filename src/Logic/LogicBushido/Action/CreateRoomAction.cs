/*
 * Creates a multiplayer room from the parsed payload and sends the result as an InitRoom action,
 * which the factory turns into ActionInitRoom.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data.Rooms;
    using Assets.Logic.LogicBushido.Tools;

    internal class CreateRoomAction : BushidoAction
	{
		private CreateRoomData roomData;

		public CreateRoomAction(ActionType type, object data) : base(type, data)
		{
			roomData = Utils.DeSerialize<CreateRoomData>(data);
		}

		public override void Do()
		{
			var room = MultiplayerRoom.CreateRoom(roomData);
			GameState.Instance.ActionSender.SendAction(ActionType.InitRoom, room);
		}
	}
}
