using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Bot;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>
    /// Sends actions as the client's SocketActionSender does (service params with the sender's room
    /// hash, the action's JSON run at once through ExecuteTopAction) and keeps what it sent, as the game
    /// server keeps a battle's actions. The receiver's hash is the sender's: both sides of a battle run
    /// the same rules from the same state.
    /// </summary>
    public class LoggingActionSender : IActionSender
    {
        public readonly List<ActionSaveStruct> Sent = new List<ActionSaveStruct>();

        public void SendAction(ActionType type, object data, string ownerId = null)
        {
            var serviceParams = new ActionServiceParams { RoomHashSender = Utils.GetMD5Hash(GameState.Instance.CurrentRoom) };
            serviceParams.RoomHashReciever = serviceParams.RoomHashSender;
            Sent.Add(new ActionSaveStruct(type, data, serviceParams));
            GameController.ExecuteTopAction(type, data.ToJson(), serviceParams);
        }

        public void ClearQueue() { }

        public void ReportBattle(object data) { }
    }

    /// <summary>The emitter of a headless battle: keeps the LogHash the client sends with FinishBattle.</summary>
    public class FinishHashEmitter : EmptyEmitter, EmitController
    {
        public string LogHash;

        public new void FinishBattle()
        {
            LogHash = Utils.GetMD5Hash(GameState.Instance.CurrentRoom);
        }
    }

    /// <summary>
    /// The log of a headless PvP battle, as the game server keeps it (RoomLogData: the players, the
    /// seed it sent, every action a client sent keyed by its id) and the room hash the clients reported
    /// when it finished (FinishBattle's LogHash).
    /// </summary>
    public static class BattleLogs
    {
        /// <summary>
        /// Plays a skirmish of p1 and p2 (data/'s warband, Players.Fighter on both sides) to its end: the
        /// server's seed, CreateRoom (which sends InitRoom), the first round, then turns.
        /// </summary>
        public static JObject Record(int seed, string roomId)
        {
            Headless.Start();
            var gs = GameState.Instance;
            var view = new HeadlessView();
            var info = new BotNeuronGameInfo();
            var emitter = new FinishHashEmitter();
            var sender = new LoggingActionSender();
            gs.SetGameInfoController(info);
            info.SetId("p1");
            gs.ViewUpdater = view;
            gs.Emiter = emitter;
            gs.ActionSender = sender;
            var createRoom = JObject.Parse(Headless.CreateRoomJson());
            createRoom["_id"] = roomId;
            GameController.ExecuteAction(ActionType.SeedRandom, seed);
            GameController.ExecuteAction(ActionType.CreateRoom, createRoom.ToString());

            void Act(Action act)
            {
                info.SetId(gs.CurrentRoom.GetCurrentTurnUserId());
                act();
                for (int i = 0; i < 1000 && !view.Idle; i++)
                {
                    info.SetId(gs.CurrentRoom.GetCurrentTurnUserId());
                    view.PlayNext();
                }
            }

            Act(() => sender.SendAction(ActionType.StartNewRound, new IntParams { Param = 3 }));
            var p1 = Players.Fighter();
            var p2 = Players.Fighter();
            for (int i = 0; i < 2000 && !gs.CurrentRoom.BattleFinished; i++)
                Act(() => (gs.CurrentRoom.GetCurrentTurnUserId() == "p1" ? p1 : p2)(gs.CurrentRoom));
            if (!gs.CurrentRoom.BattleFinished || emitter.LogHash == null)
                throw new InvalidOperationException("the battle did not finish");

            var logs = new JObject();
            foreach (var action in sender.Sent) logs[action.SParams.Id] = JObject.FromObject(action);
            return new JObject
            {
                ["_id"] = roomId,
                ["PlayersLog"] = createRoom["Players"],
                ["randomKey"] = seed,
                ["Logs"] = logs,
                ["StartBattleTime"] = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc),
                ["LogHash"] = emitter.LogHash,
            };
        }

        /// <summary>A data folder for the server stand-in: data/'s files and BattleLogs.json with these logs.</summary>
        public static string DataFolder(params JObject[] logs)
        {
            var dir = Path.Combine(Path.GetTempPath(), "tools-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var name in new[] { "StaticData.json", "PlayerData.json" })
                File.Copy(Path.Combine(Headless.Root, "data", name), Path.Combine(dir, name));
            File.WriteAllText(Path.Combine(dir, "BattleLogs.json"), new JArray(logs.Cast<object>().ToArray()).ToString());
            return dir;
        }
    }
}
