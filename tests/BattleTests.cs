using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        [Fact]
        public void TwoPlayerBattleIsCreatedSeededAndInitialised()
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

        /// <summary>
        /// The opponent (p2) leaves two battles of one session: each time, the round timer of p2's turns
        /// (RoundTimer's EnemyStartNewRound) passes its first missed turn and gives up for it on the next,
        /// so p1 wins; the first battle's end drops the room (GiveUpAction), and the next room starts anew.
        /// </summary>
        [Fact]
        public void ABattleWhoseOpponentLeftEndsByItsGiveUpAndSoDoesTheSessionsNextOne()
        {
            var b = new BattleSession();
            for (int battle = 1; battle <= 2; battle++)
            {
                if (battle == 2)
                {
                    GameController.ExecuteAction(ActionType.GiveUpAction, new StringParams());
                    GameController.ExecuteAction(ActionType.SeedRandom, 54321);
                    GameController.ExecuteAction(ActionType.CreateRoom, Headless.CreateRoomJson());
                }
                b.Begin();
                var room = b.Room;
                b.Info.SetId("p1");
                // SocketCloud.PlayerLeaveRoom.
                GameState.Instance.LeaveInfo.EnemyLeaveRoom();
                for (int i = 0; i < 10 && !room.BattleFinished; i++)
                {
                    // Each turn's time runs out (RoundTimer).
                    if (room.IsMyTurn()) room.SendStartNewRound();
                    else GameState.Instance.LeaveInfo.EnemyStartNewRound();
                    b.Drain();
                    b.Info.SetId("p1");
                }
                Assert.True(room.BattleFinished, "battle " + battle);
                Assert.Equal("p1", room.GetWinnerId());
                Assert.Equal(battle, b.Emitter.FinishBattleCalls);
            }
            Assert.Empty(b.Logger.Exceptions);
        }
    }
}
