using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Two clients find a game through the server stand-in and play a battle to its end. The
    /// client is full of singletons, so one client runs in this process (HostClient, driven like its
    /// user) and the other as a host process (`host Loader --play 0`: it presses play once its menu is
    /// up, keeps its hand in the card exchange, closes the windows of the battle's end, and otherwise
    /// waits).
    /// </summary>
    public class PvpTests
    {
        [Fact]
        public void TwoClientsFindAGameShareTheRoomRelayActionsAndGetTheBattleResult()
        {
            // Every account starts a win short of level 2: the winner's end shows the level-up window too.
            using var server = ServerStandIn.Start(player => player["Data"]["Experience"] = 90);
            using var b = HostProcess.Start("Loader", "--play", "0");
            using var a = HostClient.Start("Loader");
            Assert.True(a.RunUntil(() => GameState.Instance.AllDataReady && MainMenuController.I != null), server.Log);
            a.RunUntil(() => false, 0.2);
            string me = Game.I.Me.UserId;

            // The other client presses play (battle type 0, a ranked skirmish) first, so it is the room's
            // first player; then this one.
            Assert.True(a.RunUntil(() => server.Log.Contains("<- FindGame"), 60), server.Log + b.Output);
            MainMenuController.I.OnPlayClick((int)BattleType.Skirmish);

            // Both join the room the stand-in made; each creates the room from AllPlayersReady, sends and
            // runs InitRoom, and loads the Game scene, where the card exchange waits.
            Assert.True(a.RunUntil(() => CardController.I != null && CardController.I.Timer.TimeLeft > 0, 60), server.Log + b.Output);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            string other = Room.GetAnotherUserId(me);
            Assert.Contains($"room {Room.GetRoomUniqId()}: created for {other} and {me} (type 0", server.Log);
            var units = Room.GetUnitsList();
            Assert.Equal(units[me].Count + units[other].Count, units.Values.SelectMany(u => u).Distinct().Count());
            Assert.NotEmpty(units[other]);

            // The seed came with the room. This client exchanges one card (picks it, presses the
            // exchange's button): ReRollCard is relayed and the other deals the same card from the
            // seeded deck; the other keeps its hand. Both ready: AllPlayersInRoom.
            int seed = int.Parse(Regex.Match(server.Log, @"RandomSeed (\d+)").Groups[1].Value);
            Assert.Equal(seed, SeedOf(GameState.Instance.Random));
            var hand = Room.GetMyHand().Select(c => c.UniqId).ToList();
            Enumerable.Range(0, CardController.I.transform.childCount)
                .Select(i => CardController.I.transform.GetChild(i).GetComponent<ReRollOneCardController>())
                .First(c => c != null && c.enabled).OnPointerClick(null);
            CardController.I.ReRoll();
            Assert.Single(Room.GetMyHand().Select(c => c.UniqId).Except(hand));
            Assert.True(a.RunUntil(() => Room.AllReady, 60), server.Log + b.Output);
            Logged(a, server, $@"action 41 \S+ confirmed by {other}");

            // The first turn is the other's (same warbands: the first player's unit goes first); its
            // StartNewRound comes here as ExecuteAction, finds the same room hash (hands included), runs
            // and is confirmed.
            Assert.True(a.RunUntil(() => Room.TurnNo == 1, 30), server.Log + b.Output);
            Assert.False(Room.IsMyTurn());
            var turn = Logged(a, server, $@"action 6 (\S+) confirmed by {me}: sender hash (\S+), receiver hash (\S+) ");
            Assert.Equal(turn.Groups[2].Value, turn.Groups[3].Value);
            Assert.Contains($"action 6 {turn.Groups[1].Value} from {other}", server.Log);
            Assert.True(Executed().Contains(turn.Groups[1].Value));
            string hashAfterTurn = Room.GetMD5Hash();

            // Surrender (the battle screen's button, on the other's turn): IWantSurrender goes there, the
            // other client answers with Surrender, which runs here; both report FinishBattle with the same
            // room hash; the stand-in answers BattleFinished, and each client plays the result's
            // animations, leaves the room (drops it: the checks after the end read the room kept here)
            // and loads the Menu.
            var room = Room;
            GameObject.Find("GameHUD").GetComponent<GameHUDController>().OnSurrendButtonClick();
            Assert.True(a.RunUntil(() => room.ResponseFinishBattle, 30), server.Log + b.Output);
            Assert.True(b.WaitFor("Battle finished!", 20), b.Output);

            Logged(a, server, $@"action 40 \S+ confirmed by {other}");
            var surrender = Logged(a, server, $@"action 39 (\S+) confirmed by {me}: sender hash (\S+), receiver hash (\S+) ");
            Assert.Equal(hashAfterTurn, surrender.Groups[2].Value);
            Assert.Equal(hashAfterTurn, surrender.Groups[3].Value);
            string hashAfter = room.GetMD5Hash();
            Assert.Contains($"finished: LogHash {hashAfter} / {hashAfter} (same), winner {other}", server.Log);
            Assert.Equal(other, room.GetWinnerId());

            // The result as the handler applied it here (a loss), and as the stand-in keeps both accounts.
            var accounts = server.Accounts();
            var winner = accounts[other]["profile"];
            var loser = accounts[me]["profile"];
            Assert.Equal((1, 2), ((int)winner["WinCount"], (int)winner["Level"]));
            Assert.Equal(1, (int)winner["RatingPoints"]);
            Assert.Equal("dq_win_1", (string)winner["Quests"][0]["LastQuestId"]);
            Assert.Equal(0, (int)loser["WinCount"]);
            Assert.Equal((int)loser["Experience"], Game.I.Me.Experience);
            Assert.Equal((int)loser["Coins"], Game.I.Me.Coins);

            // The windows of the battle's end open one after the other, each holding up the way back to
            // the menu until it is closed by its own button: the result (a defeat), then the quests. The
            // other client (`--play`) closes its own (the result, its units' level-up, its level-up, its
            // rank, the completed quest, the quests) and leaves the room. Neither client logs an exception.
            Assert.True(a.RunUntil(() => Open(EndBattleWindowController.Instance)), server.Log);
            Assert.Equal(Helper.GetLocalizationString("ui_endbattle_defeat"), EndBattleWindowController.Instance.Title.text);
            a.RunUntil(() => false, 0.5);
            Assert.True(Open(EndBattleWindowController.Instance));
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            EndBattleWindowController.Instance.OkButton.onClick.Invoke();
            // The quests window: a card for each of this player's three quests (none completed).
            Assert.True(a.RunUntil(() => Open(DailyQuestWindowController.Instance)), server.Log);
            Assert.Equal(3, DailyQuestWindowController.Instance.Grid.childCount);
            DailyQuestWindowController.Instance.CloseButton.onClick.Invoke();
            Assert.True(a.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 30), server.Log);
            Logged(a, server, $"{other} left the room");
            Logged(a, server, $"{me} left the room");
            Assert.Empty(a.Log.Exceptions);
            Assert.DoesNotContain("Exception", b.Output);
        }

        /// <summary>
        /// A won battle lifts the account to level 2 (every account starts 10 experience,
        /// a win's bonus, short of it). The other client (a host process, the room's first player) leaves
        /// on its first turn; this one plays the turns out (each passes after the static data's
        /// RoundTimeout, shortened here), then surrenders for it, and wins. The windows its end queues
        /// open one after the other, each closed by its button (the units' level-up and the rank, which
        /// have none, by a click beside them): the level-up window shows level 2 after the result and the
        /// units' level-up, before the rank and the quests; then the menu, with no exception logged.
        /// </summary>
        [Fact]
        public void LevelUp_AWonBattleLiftsTheAccountToLevel2AndItsEndShowsTheLevelUpWindow()
        {
            using var server = ServerStandIn.Start(player => player["Data"]["Experience"] = 90, data => data["ConfigData"]["RoundTimeout"] = 3);
            using var b = HostProcess.Start("Loader", "--play", "0");
            using var a = HostClient.Start("Loader");
            Assert.True(a.RunUntil(() => GameState.Instance.AllDataReady && MainMenuController.I != null), server.Log);
            a.RunUntil(() => false, 0.2);
            Assert.True(a.RunUntil(() => server.Log.Contains("<- FindGame"), 60), server.Log + b.Output);
            MainMenuController.I.OnPlayClick((int)BattleType.Skirmish);
            Assert.True(a.RunUntil(() => CardController.I != null && CardController.I.Timer.TimeLeft > 0, 60), server.Log + b.Output);
            CardController.I.ReRoll();
            Assert.True(a.RunUntil(() => Room.AllReady && Room.TurnNo == 1, 60), server.Log + b.Output);
            b.Dispose();
            var room = Room;
            Assert.True(a.RunUntil(() => room.ResponseFinishBattle, 60), server.Log);
            Assert.Equal(Game.I.Me.UserId, room.GetWinnerId());

            var windows = new (Func<BaseWindowController> Window, Func<UnityEngine.UI.Button> Button)[]
            {
                (() => EndBattleWindowController.Instance, () => EndBattleWindowController.Instance.OkButton),
                (() => UnitLevelUpWindowController.Instance, () => WindowController.I.WindowClickBlocker),
                (() => LevelUpWindow.I, () => LevelUpWindow.I.ButtonOK),
                (() => RankUpWindow.I, () => WindowController.I.WindowClickBlocker),
                (() => DailyQuestCompleteWindowController.Instance, () => DailyQuestCompleteWindowController.Instance.CloseButton),
                (() => DailyQuestWindowController.Instance, () => DailyQuestWindowController.Instance.CloseButton),
            };
            var closed = new List<string>();
            Assert.True(a.RunUntil(() =>
            {
                foreach (var (window, button) in windows.Where(w => Open(w.Window())))
                {
                    closed.Add(window() is LevelUpWindow up ? "LevelUp " + up.Level.text : window().GetType().Name);
                    button().onClick.Invoke();
                }
                return SceneManager.GetActiveScene().name == "Menu";
            }, 60), server.Log);
            Assert.Equal(new[] { "EndBattleWindowController", "UnitLevelUpWindowController", "LevelUp 2", "RankUpWindow", "DailyQuestCompleteWindowController", "DailyQuestWindowController" }, closed);
            Assert.Equal(2, Game.I.Me.Level);
            Assert.Equal(2, (int)server.Accounts()[Game.I.Me.UserId]["profile"]["Level"]);
            Assert.Empty(a.Log.Exceptions);
        }

        /// <summary>Whether the window is open (shown and not yet closed).</summary>
        private static bool Open(BaseWindowController window) => window != null && window.gameObject.activeSelf;

        /// <summary>The client's room as it is now (a click on an enemy puts a copy in its place).</summary>
        private static RoomBushido Room => GameState.Instance.CurrentRoom;

        /// <summary>Runs the client until the server stand-in has logged a line matching pattern; its match.</summary>
        internal static Match Logged(HostClient client, ServerStandIn server, string pattern)
        {
            Assert.True(client.RunUntil(() => Regex.IsMatch(server.Log, pattern), 20), server.Log);
            return Regex.Match(server.Log, pattern);
        }

        private static System.Collections.IDictionary Executed() =>
            (System.Collections.IDictionary)typeof(SocketCloud).GetField("_executedActions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>The seed a RandomManager was made with: each stream it made took the next seed.</summary>
        private static int SeedOf(IRandomManager random)
        {
            var fields = BindingFlags.NonPublic | BindingFlags.Instance;
            var streams = (System.Collections.IDictionary)typeof(RandomManager).GetField("randomDictionary", fields).GetValue(random);
            return (int)typeof(RandomManager).GetField("_seed", fields).GetValue(random) - streams.Count;
        }
    }

    /// <summary>
    /// The host (host.dll, built next to the tests) running a scene in its own process, on the server
    /// stand-in's port, with its own device id and persistent folder. Output holds what it printed;
    /// Dispose stops it and removes the folder.
    /// </summary>
    public sealed class HostProcess : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _lines = new List<string>();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));

        private HostProcess(string[] args)
        {
            Directory.CreateDirectory(_dir);
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
            foreach (var arg in args) start.ArgumentList.Add(arg);
            start.Environment["UNITY_PERSISTENT_DATA_PATH"] = _dir;
            start.Environment["UNITY_DEVICE_ID"] = "host-" + Guid.NewGuid().ToString("N");
            _process = new Process { StartInfo = start };
            DataReceivedEventHandler onLine = (s, e) =>
            {
                if (e.Data != null) lock (_lines) _lines.Add(e.Data);
            };
            _process.OutputDataReceived += onLine;
            _process.ErrorDataReceived += onLine;
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public static HostProcess Start(params string[] args) => new HostProcess(args);

        public string Output
        {
            get { lock (_lines) return "\n--- host process ---\n" + string.Join("\n", _lines); }
        }

        /// <summary>Waits until the process has printed a line containing text; false if the time ran out.</summary>
        public bool WaitFor(string text, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                lock (_lines)
                    if (_lines.Any(l => l.Contains(text))) return true;
                System.Threading.Thread.Sleep(20);
            }
            return false;
        }

        public void Dispose() => ServerStandIn.Stop(_process, _dir);
    }
}
