using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Plays Unity's part for one scene: `host &lt;scene&gt; [--frames N] [--seconds S]`. Loads the scene
    /// through SceneManager (SceneBuilder builds it), runs frames at real time (~60 a second) and
    /// prints the log, until Ctrl-C or the given number of frames or seconds. `--play T` plays the
    /// user's part into a battle: presses the menu's play button for battle type T
    /// (MainMenuController.OnPlayClick) once the menu is up (for an arena battle, once it has an entry:
    /// without one, the arena screen's buy window buys it first), then keeps the hand in the card
    /// exchange and, after the battle, closes each window its end shows.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = null;
            int maxFrames = int.MaxValue;
            double maxSeconds = double.PositiveInfinity;
            int play = -1;
            bool menuUp = false, played = false, buying = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames" && i + 1 < args.Length) maxFrames = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--seconds" && i + 1 < args.Length) maxSeconds = double.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--play" && i + 1 < args.Length) play = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (scene == null && !args[i].StartsWith("--")) scene = args[i];
                else return Usage();
            }
            if (scene == null || !SceneRegistry.Has(scene)) return Usage();

            Settings.UseProjectDataFolder();
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };

            SceneManager.SceneBuilder = SceneRegistry.Build;
            SceneManager.LoadScene(scene);
            var clock = Stopwatch.StartNew();
            var last = clock.Elapsed;
            for (int frame = 0; frame < maxFrames && clock.Elapsed.TotalSeconds < maxSeconds && !stop.IsSet; frame++)
            {
                var now = clock.Elapsed;
                FrameRunner.Step((float)(now - last).TotalSeconds);
                last = now;
                // Pressed a frame after the menu woke, once its Start has run.
                if (play >= 0 && !played && menuUp && play == (int)BattleType.Arena && Game.I.Me.Arena == null)
                {
                    if (!buying)
                    {
                        LobbyArenaController.Instance.Show();
                        ArenaBuyWindow.Instance.BuyButton.onClick.Invoke();
                    }
                    buying = true;
                }
                else if (play >= 0 && !played && menuUp)
                {
                    MainMenuController.I.OnPlayClick(play);
                    played = true;
                }
                menuUp = GameState.Instance.AllDataReady && MainMenuController.I != null;
                // Then, in the battle's card exchange (its timer running), keeps the dealt hand.
                if (played && CardController.I != null && CardController.I.Timer.TimeLeft > 0) CardController.I.ReRoll();
                // After it, closes each window the battle's end shows (each holds it up until closed) as it
                // opens: the result, the account's level-up and the quests by their buttons (a won battle
                // completes a quest), the units' level-up and the rank by a click beside them (they have
                // no button).
                if (played)
                {
                    Close(EndBattleWindowController.Instance, w => w.OkButton);
                    Close(UnitLevelUpWindowController.Instance, w => WindowController.I.WindowClickBlocker);
                    Close(LevelUpWindow.I, w => w.ButtonOK);
                    Close(RankUpWindow.I, w => WindowController.I.WindowClickBlocker);
                    Close(DailyQuestCompleteWindowController.Instance, w => w.CloseButton);
                    Close(DailyQuestWindowController.Instance, w => w.CloseButton);
                }
                var wait = TimeSpan.FromSeconds(FrameRunner.DefaultDeltaTime) - (clock.Elapsed - now);
                if (wait > TimeSpan.Zero) stop.Wait(wait);
            }
            Debug.Log("host: stopped after " + clock.Elapsed.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + " s");
            FrameRunner.Reset();
            return 0;
        }

        /// <summary>Presses the window's close button once the window is open.</summary>
        private static void Close<T>(T window, Func<T, Button> button) where T : BaseWindowController
        {
            if (window != null && window.gameObject.activeSelf) button(window).onClick.Invoke();
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: host <scene> [--frames N] [--seconds S] [--play BATTLE_TYPE]; scenes: " + string.Join(", ", SceneRegistry.Names));
            return 2;
        }
    }

    /// <summary>The host's settings, from the environment.</summary>
    public static class Settings
    {
        /// <summary>GAME_SERVER_PORT, the server stand-in's port (default 4567).</summary>
        public static int ServerPort
        {
            get
            {
                int port;
                var env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
                return int.TryParse(env, NumberStyles.None, CultureInfo.InvariantCulture, out port) ? port : 4567;
            }
        }

        /// <summary>The url of a socket on the server stand-in; role is the socket's role there (meta, cloud, site, ...).</summary>
        public static string SocketUrl(string role)
        {
            return "ws://127.0.0.1:" + ServerPort + "/socket.io/?EIO=4&transport=websocket&socket=" + role;
        }

        /// <summary>Application.dataPath is the project's data/ folder (so Resources is data/Resources) unless UNITY_DATA_PATH says otherwise.</summary>
        public static void UseProjectDataFolder()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_DATA_PATH"))) return;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "data", "StaticData.json")))
                {
                    Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir.FullName, "data"));
                    return;
                }
            }
        }
    }
}
