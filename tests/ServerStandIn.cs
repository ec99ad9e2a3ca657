using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>
    /// The server stand-in (stubs/server, node from PATH) on a free 127.0.0.1 port with its own
    /// store file in a temp folder (and the data it serves, where a test edits it). Start also sets
    /// GAME_SERVER_PORT for this process, so the host's scenes connect to it. Dispose stops it and
    /// removes the folder.
    /// </summary>
    public sealed class ServerStandIn : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _log = new List<string>();
        private readonly string _dir;

        public int Port { get; }

        /// <summary>The JSON file where the stand-in keeps its accounts (see stubs/server/lib/store.js).</summary>
        public string StoreFile { get; }

        private ServerStandIn(string dataDir, Action<JToken> playerData = null, Action<JToken> staticData = null)
        {
            _dir = Path.Combine(Path.GetTempPath(), "server-standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            if (playerData != null)
            {
                dataDir = Path.Combine(_dir, "data");
                Directory.CreateDirectory(dataDir);
                foreach (var name in new[] { "StaticData.json", "PlayerData.json", "BattleLogs.json", "CampaignRewards.json" })
                    File.Copy(Path.Combine(Headless.Root, "data", name), Path.Combine(dataDir, name));
                Edit(Path.Combine(dataDir, "PlayerData.json"), playerData);
                if (staticData != null) Edit(Path.Combine(dataDir, "StaticData.json"), staticData);
            }
            StoreFile = Path.Combine(_dir, "store.json");
            Port = FreePort();
            var start = new ProcessStartInfo("node", "server.js")
            {
                WorkingDirectory = Path.Combine(Headless.Root, "stubs", "server"),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["GAME_SERVER_PORT"] = Port.ToString();
            start.Environment["GAME_SERVER_STORE"] = StoreFile;
            start.Environment["GAME_SERVER_DATA"] = dataDir ?? Path.Combine(Headless.Root, "data");
            var listening = new ManualResetEventSlim();
            _process = new Process { StartInfo = start };
            DataReceivedEventHandler onLine = (s, e) =>
            {
                if (e.Data == null) return;
                lock (_log) _log.Add(e.Data);
                if (e.Data.StartsWith("listening on")) listening.Set();
            };
            _process.OutputDataReceived += onLine;
            _process.ErrorDataReceived += onLine;
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            if (!listening.Wait(TimeSpan.FromSeconds(30)))
            {
                Dispose();
                throw new InvalidOperationException("the server stand-in did not start:\n" + Log);
            }
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Port.ToString());
        }

        /// <summary>Starts the stand-in serving data/ (or the given folder) and waits until it listens.</summary>
        public static ServerStandIn Start(string dataDir = null) => new ServerStandIn(dataDir);

        /// <summary>
        /// Starts the stand-in on a copy of data/ in its folder, where PlayerData.json (its Data the profile
        /// each new account gets) and, if given, the static data are edited.
        /// </summary>
        public static ServerStandIn Start(Action<JToken> playerData, Action<JToken> staticData = null) => new ServerStandIn(null, playerData, staticData);

        private static void Edit(string file, Action<JObject> edit)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            edit(json);
            File.WriteAllText(file, json.ToString());
        }

        /// <summary>What the stand-in printed so far: one line per event in (&lt;-) and out (-&gt;).</summary>
        public string Log
        {
            get { lock (_log) return string.Join("\n", _log); }
        }

        /// <summary>The stored accounts by user id, as the stand-in last saved them.</summary>
        public JObject Accounts()
        {
            return File.Exists(StoreFile) ? (JObject)JObject.Parse(File.ReadAllText(StoreFile))["accounts"] : new JObject();
        }

        public void Dispose() => Stop(_process, _dir);

        /// <summary>Kills a process this test started, with its children, and deletes its folder.</summary>
        internal static void Stop(Process process, string dir)
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill(true);
                    process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
            try
            {
                Directory.Delete(dir, true);
            }
            catch (IOException)
            {
            }
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
