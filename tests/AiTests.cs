using System;
using System.Linq;
using Assets.Bot;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.BotComponents;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.SinglePlayer.AI;
using Assets.Logic.LogicBushido.Tools;
using Xunit;

namespace Tests
{
    /// <summary>The computer's choices on a known board; p2 is the computer, as SkyNet switches the game info to it.</summary>
    public class AiTests
    {
        static readonly string[][] Army1 = { new[] { "s1", "swordsman1" }, new[] { "sp1", "spearman2" }, new[] { "a1", "archer5" } };
        static readonly string[][] Army2 = { new[] { "s2", "swordsman1" }, new[] { "sp2", "spearman2" }, new[] { "a2", "archer5" } };
        static readonly string[] NoCards = new string[0];

        static BattleSession Board(params (string id, int x, int y)[] places)
        {
            var b = new BattleSession(21, BattleSession.RoomJson(Army1, NoCards, Army2, NoCards));
            b.Begin();
            var parks = new[] { (-5, -7), (-4, -7), (-3, -7), (2, 6), (1, 6), (0, 6) };
            int k = 0;
            foreach (var u in b.Map.GetAllUnits()) { var p = parks[k++]; b.Place(u.UniqId, p.Item1, p.Item2); }
            foreach (var p in places) b.Place(p.id, p.x, p.y);
            return b;
        }

        static void AsComputer(BattleSession b, string unit)
        {
            b.GiveTurnTo(unit);
            b.Info.SetId(b.Room.GetCurrentTurnUserId());
        }

        [Fact]
        public void SimpleAiShootsStrikesOrClosesIn()
        {
            // An archer with a clear line and nobody next to it plays its card first (Well-Set Shot, two moral)...
            var b = Board(("a2", 0, -3), ("s1", 0, 2), ("sp1", 3, 4), ("a1", 2, 5));
            AsComputer(b, "a2");
            var pick = new SimpleAI().GetAction();
            Assert.Equal(ActionType.UseCard, pick.Item1);
            var card = (ActionUseCard.UseCardActionParams)pick.Item2;
            Assert.Equal("wellsetshot", card.card.StaticId);
            Assert.Equal("s1", card.abilityData.TargetUnitUniqId);
            // ...and with no moral left it shoots.
            b.Room.AddMoral(-b.Room.GetUserMoral("p2"), "p2");
            pick = new SimpleAI().GetAction();
            Assert.Equal(ActionType.UnitShoot, pick.Item1);
            Assert.Equal("a2", ((ActionKickUnit.KickActionParams)pick.Item2).attackerUnitUniqId);

            // A swordsman with an enemy in reach (and no moral for its card) walks into it: a move that ends
            // on the enemy is a strike.
            b = Board(("s2", 0, 0), ("s1", 2, 0), ("sp1", 3, 4), ("a1", 2, 5));
            AsComputer(b, "s2");
            b.Room.AddMoral(-b.Room.GetUserMoral("p2"), "p2");
            pick = new SimpleAI().GetAction();
            Assert.Equal(ActionType.UnitMove, pick.Item1);
            Assert.Equal(new Hex(2, 0), ((MoveActionParams)pick.Item2).Path.Track.Last().Hex);

            // With nobody in reach it walks towards the nearest enemy.
            b = Board(("s2", -3, -5), ("s1", 2, 4), ("sp1", 3, 4), ("a1", 1, 5));
            AsComputer(b, "s2");
            pick = new SimpleAI().GetAction();
            Assert.Equal(ActionType.UnitMove, pick.Item1);
            var end = ((MoveActionParams)pick.Item2).Path.Track.Last().Hex;
            Assert.True(MapData.GetDistanceBetweenHex(end, new Hex(2, 4)) < MapData.GetDistanceBetweenHex(new Hex(-3, -5), new Hex(2, 4)));
        }

        [Fact]
        public void MoveMakerApproachesAndStaysWhenEngaged()
        {
            var b = Board(("s2", -3, -5), ("s1", 2, 4), ("sp1", 3, 4), ("a1", 1, 5));
            AsComputer(b, "s2");
            var move = new MoveActionMaker().MakeMoveAction();
            Assert.Equal(ActionType.UnitMove, move.Item1);
            var path = ((MoveActionParams)move.Item2).Path.Track;
            Assert.Equal(new Hex(-3, -5), path.First().Hex);
            Assert.True(path.Count - 1 <= b.Unit("s2").GetGameStat("Agility"));
            Assert.True(MapData.GetDistanceBetweenHex(path.Last().Hex, new Hex(2, 4)) < MapData.GetDistanceBetweenHex(new Hex(-3, -5), new Hex(2, 4)));

            // Next to an enemy a melee unit keeps its place.
            b = Board(("s2", 0, 0), ("s1", 1, 0), ("sp1", 3, 4), ("a1", 1, 5));
            AsComputer(b, "s2");
            Assert.Null(new MoveActionMaker().MakeMoveAction());
        }

        [Fact]
        public void BotAiPicksAStrikeWithoutTouchingTheBattle()
        {
            // s2 (four dice) next to sp1 (three): a strike would wound it.
            var b = Board(("s2", 0, 0), ("sp1", 1, 0), ("s1", 3, 4), ("a1", 1, 5));
            // The local player's achievements, as the Android client keeps them.
            GameState.Instance.Achievement = new UnityEngine.GameObject("Achievement").AddComponent<Assets.Scripts.Tools.Android.GoogleGamesAchievement>();
            AsComputer(b, "s2");
            var hash = Utils.GetMD5Hash(b.Room);
            var pick = new BotAI().GetAction();
            Assert.Equal(ActionType.UnitMove, pick.Item1);
            Assert.Equal(new Hex(1, 0), ((MoveActionParams)pick.Item2).Path.Track.Last().Hex);
            // The trials ran on copies: the battle, the view's queue and the player's achievements are untouched.
            Assert.Equal(hash, Utils.GetMD5Hash(GameState.Instance.CurrentRoom));
            Assert.True(b.View.Idle);
            Assert.Equal(0, Game.I.Me.AchievementsStats.TotalDamageDealed);
            Assert.Equal(0, Game.I.Me.AchievementsStats.KillByMelee);
            Assert.Empty(b.Logger.Exceptions);
        }
    }
}
