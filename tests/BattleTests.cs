using System.Linq;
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
            // Each side starts with 10 moral and a hand of four order cards, on its own start hexes; the
            // queue runs by agility (the spearmen, 4, first).
            Assert.Equal(10, room.GetUserMoral("p1"));
            Assert.Equal(10, room.GetUserMoral("p2"));
            Assert.Equal(4, room.GetDeck("p1").Hand.Count);
            Assert.Equal(4, room.GetDeck("p2").Hand.Count);
            Assert.Equal(new[] { "p1_unit2", "p2_unit2" }, room.UnitsQueue.Take(2));
            Assert.Equal(6, room.UnitsQueue.Count);
            Assert.False(room.IsGameStarted);
            var map = Assets.Logic.LogicBushido.Data.Game.I.Maps.Maps[0];
            Assert.All(room.GetMap().GetAllyUnit("p1"), u => Assert.Contains(room.GetMap().GetUnitHex(u.UniqId), map.DefaultRightPositions));
            Assert.All(room.GetMap().GetAllyUnit("p2"), u => Assert.Contains(room.GetMap().GetUnitHex(u.UniqId), map.DefaultLeftPositions));
        }
    }
}
