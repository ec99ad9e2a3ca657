using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    /// <summary>
    /// Keeps the exceptions written to the console (an exception's line and its stack lines) while
    /// passing the output on.
    /// </summary>
    public sealed class ConsoleTap : TextWriter
    {
        private readonly TextWriter _out = Console.Out;
        private readonly StringBuilder _line = new StringBuilder();
        private readonly List<StringBuilder> _blocks = new List<StringBuilder>();

        public ConsoleTap()
        {
            Console.SetOut(this);
        }

        public override Encoding Encoding => _out.Encoding;

        public List<string> Exceptions
        {
            get
            {
                lock (_blocks)
                    return _blocks.Select(b => b.ToString()).ToList();
            }
        }

        public void Clear()
        {
            lock (_blocks) _blocks.Clear();
        }

        public override void Write(char value)
        {
            _out.Write(value);
            lock (_blocks)
            {
                if (value != '\n')
                {
                    _line.Append(value);
                    return;
                }
                var text = _line.ToString();
                _line.Clear();
                if (text.Contains("Exception")) _blocks.Add(new StringBuilder(text));
                else if (text.TrimStart().StartsWith("at ") && _blocks.Count > 0) _blocks[_blocks.Count - 1].AppendLine().Append(text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Console.SetOut(_out);
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A program of the code in this process, started as the host starts it: fresh singletons, a
    /// fresh UNITY_PERSISTENT_DATA_PATH, the scene loaded through SceneManager with the host's
    /// scene builder. RunUntil steps the frame runner (1/60 s a frame) while the sockets work.
    /// Dispose resets the engine stand-in (closing the sockets) and removes the folder it made; a
    /// folder passed in (to start again on the same device data) stays.
    /// </summary>
    public sealed class HostClient : IDisposable
    {
        public string PersistentDataPath { get; }

        /// <summary>The exceptions logged since the start (or the last Clear).</summary>
        public ConsoleTap Log { get; } = new ConsoleTap();

        private readonly bool _ownFolder;

        private HostClient(string scene, string persistentDataPath)
        {
            _ownFolder = persistentDataPath == null;
            PersistentDataPath = persistentDataPath ?? Path.Combine(Path.GetTempPath(), "client-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(PersistentDataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PersistentDataPath);
            Host.Settings.UseProjectDataFolder();
            Headless.ResetSingletons();
            typeof(ServiceState).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            SocketCloud.ConnectedToLobby = false;
            SceneManager.SceneBuilder = Host.SceneRegistry.Build;
            SceneManager.LoadScene(scene);
        }

        /// <summary>Starts the scene in a new folder, or in the given one (e.g. to start again on the same device data).</summary>
        public static HostClient Start(string scene, string persistentDataPath = null) => new HostClient(scene, persistentDataPath);

        /// <summary>Steps frames until done() is true; false if the time ran out first.</summary>
        public bool RunUntil(Func<bool> done, double seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                FrameRunner.Step();
                Thread.Sleep(2);
            }
            return true;
        }

        public void Dispose()
        {
            FrameRunner.Reset();
            Log.Dispose();
            if (_ownFolder)
            {
                try
                {
                    Directory.Delete(PersistentDataPath, true);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
