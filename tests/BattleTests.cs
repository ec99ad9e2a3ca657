using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        [Fact]
        public void R1_TwoPlayerBattleIsCreatedSeededAndInitialised()
        {
            Headless.Start();
            GameController.ExecuteAction(ActionType.SeedRandom, 12345, null);
            GameController.ExecuteAction(ActionType.CreateRoom, Headless.CreateRoomJson(), null);

            var room = GameState.Instance.CurrentRoom;
            Assert.IsType<MultiplayerRoom>(room);
            Assert.Equal(6, room.GetMap().GetAllUnits().Count);
            Assert.Equal("p2", room.GetEnemyId());
        }
    }
}
