using System;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Views;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// A skirmish of two players from CreateRoom to its end: moves, strikes, shots and new rounds until one
        /// side has no unit left; the dead leave the map and the queue, the battle ends once with its winner.
        /// </summary>
        [Fact]
        public void SkirmishIsPlayedToItsWinner()
        {
            var b = new BattleSession(777);
            b.Begin();
            var p1 = Players.Fighter();
            var p2 = Players.Fighter();
            Assert.True(b.PlayUntil(() => b.Room.BattleFinished, r => (r.GetCurrentTurnUserId() == "p1" ? p1 : p2)(r)));

            var loser = b.Map.AllUnitPlayerDie("p1") ? "p1" : "p2";
            var winner = loser == "p1" ? "p2" : "p1";
            Assert.False(b.Map.AllUnitPlayerDie(winner));
            Assert.Equal(winner, b.Room.GetWinnerId());
            Assert.False(b.Room.IsDraw());
            Assert.Equal(1, b.Emitter.FinishBattleCalls);
            Assert.Contains(AnimationType.FinishBattle, b.View.Animations);
            var dead = b.Room.GetDeadUnitsList();
            Assert.Equal(3, dead[loser].Count);
            Assert.All(dead.Values.SelectMany(x => x), id => Assert.False(b.Room.IsUnitInQueue(id)));
            Assert.All(dead.Values.SelectMany(x => x), id => Assert.Null(b.Map.GetUnitHex(id)));
            foreach (var type in new[] { ActionType.UnitMove, ActionType.UnitKick, ActionType.UnitShoot })
                Assert.True(b.Actions.Count(type, "p1") > 0 && b.Actions.Count(type, "p2") > 0, type.ToString());
            var stat = b.Room.GetStatistic();
            Assert.True(stat.CountRound > 1);
            Assert.Equal(b.Room.TurnNo, stat.CountTurn);
            Assert.Empty(b.Logger.Exceptions);
        }

        static readonly string[][] Army1 = { new[] { "s1", "swordsman1" }, new[] { "sp1", "spearman2" }, new[] { "a1", "archer5" } };
        static readonly string[][] Army2 = { new[] { "s2", "swordsman1" }, new[] { "sp2", "spearman2" }, new[] { "a2", "archer5" } };
        static readonly string[] Orders = { "justscratch", "confusion" };

        static BattleSession Board(int seed = 99)
        {
            var b = new BattleSession(seed, BattleSession.RoomJson(Army1, Orders, Army2, Orders));
            b.Begin();
            return b;
        }

        /// <summary>Puts every unit on the given hexes (x, y), the rest of the map empty.</summary>
        static void Lay(BattleSession b, params (string id, int x, int y)[] places)
        {
            // Off to the corners first, so no two units meet on the way.
            var parks = new[] { (-5, -7), (-4, -7), (-3, -7), (2, 6), (1, 6), (0, 6) };
            int k = 0;
            foreach (var u in b.Map.GetAllUnits()) { var p = parks[k++]; b.Place(u.UniqId, p.Item1, p.Item2); }
            foreach (var p in places) b.Place(p.id, p.x, p.y);
        }

        [Fact]
        public void UnitCardsOfDataAreReachedAndResolve()
        {
            var b = Board();
            // Thrust (spearman): an enemy two hexes away; the spearman rolls one die fewer, the target none.
            Lay(b, ("sp1", 0, 0), ("s2", 2, 0), ("s1", 0, 3), ("a1", 1, 3), ("sp2", -4, -4), ("a2", -3, -5));
            b.GiveTurnTo("sp1");
            int from = b.View.Animations.Count;
            int armor = b.Unit("s2").GetGameStat("Armor"), tough = b.Unit("s2").GetGameStat("Toughness");
            b.PlayCard("thrust", "s2");
            var dice = b.DiceSince(from);
            Assert.Single(dice);
            Assert.Equal("sp1", dice[0].Item1);
            Assert.Equal(2, dice[0].Item2.Result.Count);
            Assert.Equal(dice[0].Item2.ActivePoints, armor + tough - b.Unit("s2").GetGameStat("Armor") - b.Unit("s2").GetGameStat("Toughness"));
            Assert.Equal(9, b.Room.GetUserMoral("p1"));
            Assert.Contains(b.Room.UsedCards["p1"], c => c.StaticId == "thrust");
            Assert.NotEqual("sp1", b.Room.SelectedUnit);

            // Pommel Hit (swordsman): two attack dice against the target's own; a survivor gets "sdp1" (one die less).
            Lay(b, ("s1", 1, 0), ("s2", 2, 0), ("sp1", 0, 3), ("a1", 1, 3), ("sp2", -4, -4), ("a2", -3, -5));
            b.GiveTurnTo("s1");
            from = b.View.Animations.Count;
            int moral = b.Room.GetUserMoral("p1");
            Assert.NotNull(b.Card("pommelhit"));
            b.PlayCard("pommelhit", "s2");
            dice = b.DiceSince(from);
            Assert.Equal(2, dice.Count);
            Assert.Equal(2, dice.Single(d => d.Item1 == "s1").Item2.Result.Count);
            Assert.Equal(b.Unit("s2").IsLive, b.Unit("s2").HaveEffectWithName("sdp1"));
            Assert.Contains(b.Room.UsedCards["p1"], c => c.StaticId == "pommelhit");

            // Well-Set Shot (archer): five dice, the target does not roll, nothing in between.
            Lay(b, ("a1", 0, 2), ("sp2", 0, -2), ("s1", 3, 4), ("sp1", 2, 4), ("s2", -4, -4), ("a2", -3, -5));
            b.GiveTurnTo("a1");
            from = b.View.Animations.Count;
            moral = b.Room.GetUserMoral("p1");
            armor = b.Unit("sp2").GetGameStat("Armor"); tough = b.Unit("sp2").GetGameStat("Toughness");
            b.PlayCard("wellsetshot", "sp2");
            dice = b.DiceSince(from);
            Assert.Single(dice);
            Assert.Equal(5, dice[0].Item2.Result.Count);
            Assert.Equal(Math.Min(dice[0].Item2.ActivePoints, armor + tough), armor + tough - b.Unit("sp2").GetGameStat("Armor") - Math.Max(0, b.Unit("sp2").GetGameStat("Toughness")));
            Assert.Equal(moral - 2 + dice[0].Item2.Moral, b.Room.GetUserMoral("p1"));
            var stat = b.Room.GetStatistic();
            Assert.Equal(3, stat.CountUnitCardUsed);
            Assert.Equal(0, stat.CountOrderUsed);
            Assert.Empty(b.Logger.Exceptions);
        }

        [Fact]
        public void OrderCardsHealAndConfuseForOneRound()
        {
            var b = Board();
            Lay(b, ("sp1", 0, 3), ("s1", 1, 0), ("s2", 2, 0), ("a1", 1, 3), ("sp2", -4, -4), ("a2", -3, -5));
            b.Unit("s1").ChangeGameStat("Toughness", -2);
            b.GiveTurnTo("sp1");
            // Just a Scratch: one wound back on an own unit, cost 1.
            b.PlayCard("justscratch", "s1");
            Assert.Equal(3, b.Unit("s1").GetGameStat("Toughness"));
            Assert.Equal(9, b.Room.GetUserMoral("p1"));
            // Confusion on s2 (cost 2): for the rest of the round it has no target, so its strike is refused.
            b.PlayCard("confusion", "s2");
            Assert.Equal(7, b.Room.GetUserMoral("p1"));
            Assert.Equal(2, b.Room.UsedCards["p1"].Count);
            Assert.Equal(2, b.Room.GetStatistic().CountOrderUsed);
            // With too little moral a card is refused and stays in the hand.
            b.Room.AddMoral(-6, "p1");
            b.Room.AddUnitCardToUser("p1", "confusion");
            b.PlayCard("confusion", "sp2");
            Assert.Equal(1, b.Room.GetUserMoral("p1"));
            Assert.Equal(2, b.Room.UsedCards["p1"].Count);
            Assert.NotNull(b.Card("confusion"));
            Assert.False(b.Unit("sp2").HaveAbilityWithType(Assets.Logic.LogicBushido.Abilities.AbilityType.ConfusionDebuf));
            Assert.Empty(b.Logger.Exceptions);
            b.GiveTurnTo("s2");
            Assert.True(b.Unit("s2").IsUnitConfused());
            int round = b.Room.RoundNow, from = b.View.Animations.Count, t1 = b.Unit("s1").GetGameStat("Toughness") + b.Unit("s1").GetGameStat("Armor");
            b.Kick("s2", "s1");
            Assert.Empty(b.DiceSince(from));
            Assert.Equal(t1, b.Unit("s1").GetGameStat("Toughness") + b.Unit("s1").GetGameStat("Armor"));
            // In the next round the confusion is gone and s2 strikes again.
            Lay(b, ("sp1", 0, 3), ("s1", 1, 0), ("s2", 2, 0), ("a1", 1, 3), ("sp2", -4, -4), ("a2", -3, -5));
            while (b.Room.RoundNow == round) b.EndTurn();
            b.GiveTurnTo("s2");
            Assert.Contains("s1", b.Unit("s2").GetPossibleTarget());
            from = b.View.Animations.Count;
            b.Kick("s2", "s1");
            Assert.Equal(2, b.DiceSince(from).Count);
            Assert.Empty(b.Logger.Exceptions);
        }

        /// <summary>A token of the type is put under the unit; at the next round's start the unit takes its card.</summary>
        static void TokenUnder(BattleSession b, string unitId, Assets.Logic.LogicBushido.MapTokens.MapTokenType type)
        {
            var hex = b.Map.GetUnitHex(unitId);
            b.Room.MapTokenManager.ApplyNewToken(hex, type, true);
            int round = b.Room.RoundNow;
            while (b.Room.RoundNow == round) b.EndTurn();
        }

        [Fact]
        public void MapTokensGiveTheirCardsAndEachCardResolves()
        {
            // Every fourth round a token appears on one of the map's token places, away from the units.
            var b = Board(5);
            while (b.Room.RoundNow < 4) b.EndTurn();
            int init = b.View.Animations.IndexOf(AnimationType.InitMapToken);
            Assert.True(init >= 0);
            var places = new[] { new Assets.Logic.LogicBushido.Map.Hex(0, 0), new Assets.Logic.LogicBushido.Map.Hex(-3, 0), new Assets.Logic.LogicBushido.Map.Hex(3, 0) };
            Assert.Contains((Assets.Logic.LogicBushido.Map.Hex)b.View.Params[init][1], places);
            Assert.NotEqual(Assets.Logic.LogicBushido.MapTokens.MapTokenType.WinFlag, (Assets.Logic.LogicBushido.MapTokens.MapTokenType)b.View.Params[init][0]);

            b = Board(5);
            Lay(b, ("s1", 0, 0), ("sp1", 1, 0), ("a1", 0, 3), ("s2", 2, 0), ("sp2", -4, -4), ("a2", -2, -2));
            // Heal: +2 wounds back (up to the unit's toughness) on the unit or a neighbour.
            b.Unit("sp1").ChangeGameStat("Toughness", -2);
            TokenUnder(b, "s1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.Heal);
            Assert.Contains(b.View.Animations, a => a == AnimationType.RemoveMapToken);
            b.GiveTurnTo("s1");
            Assert.NotNull(b.Card("tokenheal"));
            b.PlayCard("tokenheal", "sp1");
            Assert.Equal(3, b.Unit("sp1").GetGameStat("Toughness"));
            // Armor: +2 armour, up to 5.
            TokenUnder(b, "s1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.Armor);
            b.GiveTurnTo("s1");
            b.PlayCard("tokenarmor", "s1");
            Assert.Equal(3, b.Unit("s1").GetGameStat("Armor"));
            // Moral: +5 moral to the owner.
            TokenUnder(b, "sp1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.Moral);
            b.GiveTurnTo("sp1");
            int moral = b.Room.GetUserMoral("p1");
            b.PlayCard("tokenmoral");
            Assert.Equal(Math.Min(20, moral + 5), b.Room.GetUserMoral("p1"));
            // Heavy spear: one wound on the unit of the chosen hex.
            TokenUnder(b, "sp1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.HeavySpear);
            b.GiveTurnTo("sp1");
            int s2 = b.Unit("s2").GetGameStat("Armor") + b.Unit("s2").GetGameStat("Toughness");
            b.PlayCard("tokenheavyspear", null, b.Map.GetUnitHex("s2"));
            Assert.Equal(s2 - 1, b.Unit("s2").GetGameStat("Armor") + b.Unit("s2").GetGameStat("Toughness"));
            // Boiler: one wound and confusion on every unit on and around the chosen hex.
            TokenUnder(b, "a1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.Boiler);
            b.GiveTurnTo("a1");
            var a2 = b.Unit("a2").GetGameStat("Toughness");
            b.PlayCard("tokenboiler", null, b.Map.GetUnitHex("a2"));
            Assert.Equal(a2 - 1, b.Unit("a2").GetGameStat("Toughness"));
            b.GiveTurnTo("a2");
            Assert.True(b.Unit("a2").IsUnitConfused());
            Assert.Empty(b.Unit("a2").GetPossibleTarget());
            // Grinding wheel: two dice more ("sdb2") for the unit's strike this turn.
            TokenUnder(b, "s1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.GrindingWheel);
            b.GiveTurnTo("s1");
            b.Place("s2", -1, 0);
            b.PlayCard("tokengrindingwheel", "s1");
            int from = b.View.Animations.Count, toughness = b.Unit("s1").GetGameStat("Toughness");
            b.Kick("s1", "s2");
            Assert.Equal(Math.Min(6, toughness + 2), b.DiceSince(from).First(d => d.Item1 == "s1").Item2.Result.Count);
            // Man trap: a trap on a hex; an enemy found there at a turn's start loses its agility and one wound, once.
            TokenUnder(b, "sp1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.ManTrap);
            b.GiveTurnTo("sp1");
            var trap = new Assets.Logic.LogicBushido.Map.Hex(3, 0);
            b.PlayCard("tokenmantrap", null, trap);
            Assert.Contains(b.Room.GetRoomAbilities(), a => a.AbilityType == Assets.Logic.LogicBushido.Abilities.AbilityType.BeastTrapHolder);
            b.Place("sp2", 3, 0);
            int sp2 = b.Unit("sp2").GetGameStat("Armor") + b.Unit("sp2").GetGameStat("Toughness");
            b.EndTurn();
            Assert.Equal(sp2 - 1, b.Unit("sp2").GetGameStat("Armor") + b.Unit("sp2").GetGameStat("Toughness"));
            b.EndTurn();
            Assert.Equal(sp2 - 1, b.Unit("sp2").GetGameStat("Armor") + b.Unit("sp2").GetGameStat("Toughness"));
            Assert.DoesNotContain(b.Room.GetRoomAbilities(), a => a.AbilityType == Assets.Logic.LogicBushido.Abilities.AbilityType.BeastTrapHolder);
            Assert.Empty(b.Logger.Exceptions);
        }

        [Fact]
        public void SurrenderGivesTheBattleToTheOtherPlayer()
        {
            // On its own turn p1 surrenders (the battle screen's button): its units fall, p2 wins.
            var b = Board();
            Assert.Equal("p1", b.Room.GetCurrentTurnUserId());
            b.Act(() =>
            {
                b.Room.IWantSurrender();
                GameState.Instance.ActionSender.SendAction(ActionType.Surrender, new StringParams { Param = GameState.Instance.MyId });
            });
            Assert.True(b.Room.BattleFinished);
            Assert.True(b.Room.IsPlayerSurrender("p1"));
            Assert.True(b.Map.AllUnitPlayerDie("p1"));
            Assert.Equal("p2", b.Room.GetWinnerId());
            Assert.Equal(1, b.Emitter.FinishBattleCalls);

            // Out of turn p2 asks to surrender; the client whose turn it is (p1's) sends the surrender for it.
            b = Board();
            Assert.Equal("p1", b.Room.GetCurrentTurnUserId());
            b.Send(ActionType.IWantSurrender, new StringParams { Param = "p2" });
            Assert.True(b.Room.BattleFinished);
            Assert.Equal("p1", b.Room.GetWinnerId());

            // A win flag held three rounds running makes the other player surrender.
            b = Board();
            Lay(b, ("s1", 0, 0), ("sp1", 1, 3), ("a1", 2, 4), ("s2", -3, -3), ("sp2", -2, -3), ("a2", -1, -3));
            b.Room.MapTokenManager.ApplyNewToken(new Assets.Logic.LogicBushido.Map.Hex(0, 0), Assets.Logic.LogicBushido.MapTokens.MapTokenType.WinFlag, true);
            int round = b.Room.RoundNow;
            while (!b.Room.BattleFinished && b.Room.RoundNow < round + 4) b.EndTurn();
            Assert.Equal(round + 3, b.Room.RoundNow);
            Assert.True(b.Room.IsPlayerSurrender("p2"));
            Assert.Equal("p1", b.Room.GetWinnerId());
            Assert.Equal(1, b.Emitter.FinishBattleCalls);

            // Giving up (the view's EndBattle) leaves the room at once.
            b = Board();
            b.View.AddAnimation(AnimationType.EndBattle);
            b.Drain();
            Assert.Null(GameState.Instance.CurrentRoom);
            Assert.Equal(1, b.View.SurrenderCalls);
            Assert.Empty(b.Logger.Exceptions);
        }

        [Fact]
        public void BoilerKillingBothLastUnitsIsADraw()
        {
            var b = new BattleSession(8, BattleSession.RoomJson(new[] { new[] { "s1", "swordsman1" } }, Orders, new[] { new[] { "s2", "swordsman1" } }, Orders));
            b.Begin();
            Lay(b, ("s1", 0, 0), ("s2", 1, 0));
            TokenUnder(b, "s1", Assets.Logic.LogicBushido.MapTokens.MapTokenType.Boiler);
            b.GiveTurnTo("s1");
            foreach (var id in new[] { "s1", "s2" })
            {
                b.Unit(id).SetGameStat("Armor", 0);
                b.Unit(id).SetGameStat("Toughness", 1);
            }
            b.PlayCard("tokenboiler", null, b.Map.GetUnitHex("s2"));
            Assert.True(b.Room.BattleFinished);
            Assert.True(b.Room.IsDraw());
            Assert.Equal(1, b.Emitter.FinishBattleCalls);
            Assert.Empty(b.Logger.Exceptions);
        }

        [Fact]
        public void SkipTurnNewRoundAndReroll()
        {
            var deck = new[] { "justscratch", "justscratch", "justscratch", "confusion", "confusion", "confusion" };
            var b = new BattleSession(17, BattleSession.RoomJson(Army1, deck, Army2, deck));
            b.Begin();
            Lay(b, ("sp1", 0, 3), ("s1", 1, 3), ("a1", 2, 4), ("sp2", -3, -3), ("s2", -2, -3), ("a2", -1, -3));
            Assert.Equal(new[] { "sp1", "sp2", "s1", "s2", "a1", "a2" }, b.Room.UnitsQueue);
            Assert.Equal(4, b.Room.GetUserHand("p1").Count(c => c.StaticId != "thrust"));
            Assert.Equal(2, b.Room.GetDeck("p1").GetDeckCount());
            // The opening hand (dealt with the default seed) holds the deck's last card: a draw reaches every index.
            Assert.Contains(b.Room.GetUserHand("p1"), c => c.UniqId == "p1_card5");
            // p1 plays an order, so it has room for the new round's card.
            b.Unit("s1").ChangeGameStat("Toughness", -1);
            b.PlayCard("justscratch", "s1");
            Assert.Equal(3, b.Room.GetPlayerDatas["p1"].Deck.Hand.Count(c => c.StaticId != "thrust"));

            // Skip: sp1 waits to the end of the round and acts again before it ends.
            b.Send(ActionType.SkipTurn, null);
            Assert.Equal("sp2", b.Room.SelectedUnit);
            int round = b.Room.RoundNow;
            while (b.Room.SelectedUnit != "sp1") b.EndTurn();
            Assert.Equal(round, b.Room.RoundNow);
            // A second skip in the same round is refused: the turn stays with sp1.
            int turn = b.Room.TurnNo;
            b.Send(ActionType.SkipTurn, null);
            Assert.Equal(turn, b.Room.TurnNo);
            Assert.Equal("sp1", b.Room.SelectedUnit);

            // The end of the round: a new round starts, every hand with room draws one card.
            b.EndTurn();
            Assert.Equal(round + 1, b.Room.RoundNow);
            Assert.Contains(AnimationType.ShowNewRound, b.View.Animations);
            Assert.Equal(4, b.Room.GetPlayerDatas["p1"].Deck.Hand.Count(c => c.StaticId == "justscratch" || c.StaticId == "confusion"));
            Assert.Equal(1, b.Room.GetDeck("p1").GetDeckCount());
            Assert.Equal(2, b.Room.GetDeck("p2").GetDeckCount());
            // Of the deck's two cards (p1_card1, p1_card3) the round's draw, on the game's seeded stream, takes the last.
            Assert.Contains(b.Room.GetUserHand("p1"), c => c.UniqId == "p1_card3");
            // In the new round sp1 may skip again; the queue keeps every unit once.
            Assert.Equal(6, b.Room.UnitsQueue.Distinct().Count());
            Assert.Equal(6, b.Room.UnitsQueue.Count);

            // Reroll: the chosen card goes back to the deck and the deck's card comes to the hand.
            var inDeck = b.Room.GetDeck("p1");
            var hand = b.Room.GetPlayerDatas["p1"].Deck.Hand.Where(c => c.StaticId == "justscratch" || c.StaticId == "confusion").ToList();
            var give = hand[0];
            b.Send(ActionType.ReRollCard, new ActionReRollCard.ReRollCardStruct { PlayerId = "p1", Cards = new System.Collections.Generic.List<Assets.Logic.LogicBushido.Data.Cards.Card> { give } });
            var after = b.Room.GetPlayerDatas["p1"].Deck.Hand;
            Assert.DoesNotContain(after, c => c.UniqId == give.UniqId);
            Assert.Equal(4, after.Count(c => c.StaticId == "justscratch" || c.StaticId == "confusion"));
            Assert.Equal(1, b.Room.GetDeck("p1").GetDeckCount());
            Assert.Empty(b.Logger.Exceptions);
        }

        static Assets.Logic.LogicBushido.Data.PathTrack Path(params (int x, int y)[] hexes)
        {
            var path = new Assets.Logic.LogicBushido.Data.PathTrack();
            foreach (var h in hexes) path.Track.Add(new Assets.Logic.LogicBushido.Data.PathTrack.TrackStep { Hex = new Assets.Logic.LogicBushido.Map.Hex(h.x, h.y) });
            return path;
        }

        [Fact]
        public void MovesSpendAgilityAndOnlyTheOwnerMovesAUnit()
        {
            var b = Board();
            Lay(b, ("sp1", -4, 0), ("s1", 1, 3), ("a1", 2, 4), ("sp2", -3, -3), ("s2", 2, -1), ("a2", -1, -3));
            Assert.Equal("sp1", b.Room.SelectedUnit);
            // p1's client may not move p2's unit.
            b.Send(ActionType.UnitMove, new MoveActionParams { OwnerId = "p1", UnitUniqId = "sp2", Path = Path((-3, -3), (-2, -3)) });
            Assert.Equal(new Assets.Logic.LogicBushido.Map.Hex(-3, -3), b.Map.GetUnitHex("sp2"));
            // A path longer than the agility (4) is cut: four steps, then the turn passes.
            b.Send(ActionType.UnitMove, new MoveActionParams { OwnerId = "p1", UnitUniqId = "sp1", Path = Path((-4, 0), (-3, 0), (-2, 0), (-1, 0), (0, 0), (1, 0), (2, 0)) });
            Assert.Equal(new Assets.Logic.LogicBushido.Map.Hex(0, 0), b.Map.GetUnitHex("sp1"));
            Assert.Equal("sp2", b.Room.SelectedUnit);
            // Control zone: a step from a hex next to an enemy to another such hex spends all the agility left.
            var s2 = b.Map.GetUnitHex("s2");
            Func<Assets.Logic.LogicBushido.Map.Hex, bool> free = h => b.Map.GetCellByHex(h) != null && b.Map.IsFullPassability(b.Map.GetCellByHex(h)) && !b.Map.IsUnitOnHex(h);
            var start = b.Map.GetCellByHex(s2).GetNeighboursHexs().First(free);
            var next = b.Map.GetCellByHex(start).GetNeighboursHexs().First(h => free(h) && b.Map.GetCellByHex(h).GetNeighboursHexs().Contains(s2));
            var beyond = b.Map.GetCellByHex(next).GetNeighboursHexs().First(h => free(h) && h != start && !b.Map.GetCellByHex(h).GetNeighboursHexs().Contains(s2));
            b.Place("s1", start.X, start.Y);
            b.GiveTurnTo("s1");
            b.Send(ActionType.UnitMove, new MoveActionParams { OwnerId = "p1", UnitUniqId = "s1", Path = Path((start.X, start.Y), (next.X, next.Y), (beyond.X, beyond.Y)) });
            Assert.Equal(next, b.Map.GetUnitHex("s1"));
            Assert.NotEqual("s1", b.Room.SelectedUnit);
            Assert.Empty(b.Logger.Exceptions);
        }

        static int Wounds(BattleSession b, string id) => b.Unit(id).GetGameStat("Armor") + Math.Max(0, b.Unit(id).GetGameStat("Toughness"));

        [Fact]
        public void ShotsAndStrikesResolve()
        {
            // A shot: the target does not roll, every unit on the line (beyond the shooter's neighbours) stops
            // one hit, the rest wound the target (armour first), and the shooter is never hurt.
            var b = Board(1);
            Lay(b, ("a1", -3, 0), ("s1", -1, 0), ("sp2", 2, 0), ("sp1", 1, 4), ("s2", -4, -5), ("a2", -2, -6));
            b.GiveTurnTo("a1");
            int from = b.View.Animations.Count, target = Wounds(b, "sp2"), shooter = Wounds(b, "a1");
            b.Shoot("a1", "sp2");
            var dice = b.DiceSince(from);
            Assert.Single(dice);
            Assert.Equal(1, dice[0].Item2.BlockCount);
            Assert.True(dice[0].Item2.ActivePoints > 1);
            Assert.Equal(Math.Min(target, Math.Max(0, dice[0].Item2.ActivePoints - 1)), target - Wounds(b, "sp2"));
            Assert.Equal(shooter, Wounds(b, "a1"));
            Assert.NotEqual("a1", b.Room.SelectedUnit);

            // A strike: both roll, the difference wounds the side that rolled fewer hits: the defender (seed 2),
            // or the attacker (seed 5).
            foreach (var seed in new[] { 2, 5 })
            {
                b = Board(seed);
                Lay(b, ("s1", 0, 0), ("s2", 1, 0), ("sp1", 1, 4), ("a1", 2, 4), ("sp2", -4, -5), ("a2", -2, -6));
                b.GiveTurnTo("s1");
                from = b.View.Animations.Count;
                int w1 = Wounds(b, "s1"), w2 = Wounds(b, "s2");
                b.Kick("s1", "s2");
                dice = b.DiceSince(from);
                int rez = dice.Single(d => d.Item1 == "s1").Item2.ActivePoints - dice.Single(d => d.Item1 == "s2").Item2.ActivePoints;
                Assert.Equal(Math.Min(w2, Math.Max(0, rez)), w2 - Wounds(b, "s2"));
                Assert.Equal(Math.Min(w1, Math.Max(0, -rez)), w1 - Wounds(b, "s1"));
                Assert.NotEqual("s1", b.Room.SelectedUnit);
            }
            Assert.Empty(b.Logger.Exceptions);
        }

        [Fact]
        public void SurroundedAndOutnumberedUnitsRollFewerDice()
        {
            // The global abilities of data/: two enemies on opposite sides surround a unit, three outnumber it.
            var b = Board(3);
            Lay(b, ("s2", 0, 0), ("s1", 1, 0), ("sp1", -1, 0), ("a1", 2, 4), ("sp2", -4, -5), ("a2", -2, -6));
            b.GiveTurnTo("s1");
            Assert.True(b.Unit("s2").HaveEffectWithName("surrounded"));
            Assert.False(b.Unit("s2").HaveEffectWithName("outnumbered"));
            int from = b.View.Animations.Count;
            b.Kick("s1", "s2");
            int surrounded = b.DiceSince(from).Single(d => d.Item1 == "s2").Item2.Result.Count;
            Assert.True(surrounded < 4);

            var third = b.Map.GetCellByHex(b.Map.GetUnitHex("s2")).GetNeighboursHexs().First(h => b.Map.GetCellByHex(h) != null && !b.Map.IsUnitOnHex(h));
            b.Place("a1", third.X, third.Y);
            b.GiveTurnTo("sp1");
            Assert.True(b.Unit("s2").HaveEffectWithName("outnumbered"));
            from = b.View.Animations.Count;
            b.Kick("sp1", "s2");
            Assert.True(b.DiceSince(from).Single(d => d.Item1 == "s2").Item2.Result.Count < surrounded || surrounded == 1);

            // Out of the ring, the effects are gone.
            b.Place("s1", 3, 4);
            b.Place("a1", 2, 5);
            b.GiveTurnTo("s2");
            Assert.False(b.Unit("s2").HaveEffectWithName("surrounded"));
            Assert.False(b.Unit("s2").HaveEffectWithName("outnumbered"));
            Assert.Empty(b.Logger.Exceptions);
        }
    }
}
