using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Bot;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;

namespace Tests
{
    /// <summary>
    /// Applies every action at once through GameController.ExecuteTopAction, as SocketActionSender does with
    /// the actions it sends (JSON data, service params with the sender's id; the end of the battle is checked
    /// after each), with no server in between.
    /// </summary>
    public class TopActionSender : IActionSender
    {
        public void SendAction(ActionType type, object data, string ownerId = null)
        {
            GameController.ExecuteTopAction(type, data.ToJson(), new ActionServiceParams());
        }

        public void ClearQueue() { }

        public void ReportBattle(object data) { }
    }

    /// <summary>
    /// A battle of two players ("p1", "p2") in one process: the headless set-up with the headless view, a
    /// game info whose id is switched to the side that acts (each side's client sends its own turn's end),
    /// the recording emitter and action factory; the room comes from CreateRoom with a fixed seed.
    /// </summary>
    public sealed class BattleSession
    {
        public readonly HeadlessView View = new HeadlessView();
        public readonly BotNeuronGameInfo Info = new BotNeuronGameInfo();
        public readonly RecordingEmitter Emitter = new RecordingEmitter();
        public readonly RecordingActionFactory Actions;
        public readonly Headless.TestLogger Logger;

        public BattleSession(int seed = 12345, string roomJson = null)
        {
            Headless.Start();
            var gs = GameState.Instance;
            Logger = (Headless.TestLogger)gs.Logger;
            gs.SetGameInfoController(Info);
            Info.SetId("p1");
            gs.ViewUpdater = View;
            gs.Emiter = Emitter;
            gs.ActionFactory = Actions = new RecordingActionFactory(gs.ActionFactory);
            GameController.ExecuteAction(ActionType.SeedRandom, seed);
            GameController.ExecuteAction(ActionType.CreateRoom, roomJson ?? Headless.CreateRoomJson());
            gs.ActionSender = new TopActionSender();
        }

        public RoomBushido Room => GameState.Instance.CurrentRoom;
        public MapData Map => Room.GetMap();
        public Unit Unit(string id) => Map.GetUnitByUniqId(id);
        public Unit Selected => Room.GetSelectedUnit;

        /// <summary>The first turn of the battle, as it arrives once both players are ready.</summary>
        public void Begin()
        {
            Info.SetId(Room.GetCurrentTurnUserId());
            GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams { Param = 3 });
            Drain();
        }

        /// <summary>Plays the queued animations (each side's client plays its own turn's end).</summary>
        public void Drain()
        {
            for (int i = 0; i < 1000 && !View.Idle; i++)
            {
                if (Room != null && Room.UnitsQueue.Count > 0) Info.SetId(Room.GetCurrentTurnUserId());
                View.PlayNext();
            }
        }

        /// <summary>One action of the side whose turn it is, then its animations.</summary>
        public void Act(Action act)
        {
            Info.SetId(Room.GetCurrentTurnUserId());
            act();
            Drain();
        }

        public void Send(ActionType type, object data) => Act(() => GameState.Instance.ActionSender.SendAction(type, data));

        public void Kick(string attacker, string defender) =>
            Send(ActionType.UnitKick, new ActionKickUnit.KickActionParams { attackerUnitUniqId = attacker, defenderUnitUniqId = defender });

        public void Shoot(string attacker, string defender) =>
            Send(ActionType.UnitShoot, new ActionKickUnit.KickActionParams { attackerUnitUniqId = attacker, defenderUnitUniqId = defender });

        public void EndTurn() => Act(() => Room.SendStartNewRound());

        /// <summary>Plays turns with the strategy until done (or maxActions).</summary>
        public bool PlayUntil(Func<bool> done, Func<RoomBushido, bool> strategy, int maxActions = 2000)
        {
            for (int i = 0; i < maxActions; i++)
            {
                if (done()) return true;
                Act(() => strategy(Room));
            }
            return done();
        }

        /// <summary>
        /// CreateRoomData for p1 and p2 with the given units (id, unit code; placed on the side's start hexes in
        /// order) and decks (card static ids).
        /// </summary>
        public static string RoomJson(string[][] p1Units, string[] p1Deck, string[][] p2Units, string[] p2Deck)
        {
            Newtonsoft.Json.Linq.JObject Player(string id, string[][] units, string[] deck)
            {
                var u = new Newtonsoft.Json.Linq.JObject();
                for (int i = 0; i < units.Length; i++)
                    u[units[i][0]] = new Newtonsoft.Json.Linq.JObject
                    {
                        ["UniqId"] = units[i][0], ["UnitCode"] = units[i][1], ["Quality"] = 2, ["Experience"] = 0,
                        ["Position"] = i + 1, ["UnitExtraStats"] = new Newtonsoft.Json.Linq.JObject(), ["_addedUnitAbilities"] = new Newtonsoft.Json.Linq.JArray()
                    };
                var d = new Newtonsoft.Json.Linq.JObject();
                for (int i = 0; i < deck.Length; i++) d[id + "_card" + i] = deck[i];
                return new Newtonsoft.Json.Linq.JObject { ["PlayerId"] = id, ["Name"] = id, ["Level"] = 1, ["Units"] = u, ["Deck"] = d, ["Colors"] = new Newtonsoft.Json.Linq.JObject() };
            }
            return new Newtonsoft.Json.Linq.JObject
            {
                ["_id"] = "room1", ["MapId"] = 0, ["Casual"] = true,
                ["Players"] = new Newtonsoft.Json.Linq.JArray(Player("p1", p1Units, p1Deck), Player("p2", p2Units, p2Deck))
            }.ToString();
        }

        /// <summary>The card with this static id in the hand of the side whose turn it is.</summary>
        public Assets.Logic.LogicBushido.Data.Cards.Card Card(string staticId) =>
            Room.GetUserHand(Room.GetCurrentTurnUserId()).FirstOrDefault(c => c.StaticId == staticId);

        /// <summary>The side whose turn it is plays the card with its selected unit, as the battle screen sends it.</summary>
        public void PlayCard(string staticId, string target = null, Hex cell = null)
        {
            var user = Room.GetCurrentTurnUserId();
            Send(ActionType.UseCard, new ActionUseCard.UseCardActionParams
            {
                card = Card(staticId),
                abilityData = new Assets.Logic.LogicBushido.Abilities.AbilityData { UserId = user, UnitUniqId = Room.SelectedUnit, TargetUnitUniqId = target, TargetCell = cell }
            });
        }

        /// <summary>Puts a unit on a hex (a test's own board).</summary>
        public void Place(string unitId, int x, int y)
        {
            var unit = Unit(unitId);
            Map.MoveUnitTo(unit, new Hex(x, y));
            if (Map.GetUnitHex(unitId) != new Hex(x, y)) throw new InvalidOperationException($"{unitId} cannot stand on {x},{y}");
        }

        /// <summary>Makes the unit the one whose turn it is (the test's own queue).</summary>
        public void GiveTurnTo(string unitId)
        {
            while (Room.SelectedUnit != unitId)
            {
                Info.SetId(Room.GetCurrentTurnUserId());
                GameController.ExecuteAction(ActionType.StartNewRound, new IntParams { Param = 3 });
                View.Clear();
            }
            Info.SetId(Room.GetCurrentTurnUserId());
            Map.CalculateAllUnitAbilityes();
            Room.GetAvailableMoveHexes();
        }

        /// <summary>The dice of each DiceDrop animation since index <paramref name="from"/>: (thrower, dice).</summary>
        public List<Tuple<string, Dice>> DiceSince(int from)
        {
            var res = new List<Tuple<string, Dice>>();
            for (int i = from; i < View.Animations.Count; i++)
                if (View.Animations[i] == Assets.Logic.LogicBushido.Views.AnimationType.DiceDrop)
                    res.Add(Tuple.Create(((Pair<string, string>)View.Params[i][0]).Item1, (Dice)View.Params[i][1]));
            return res;
        }
    }
}
