// Stand-in for the SocketIO plugin's SocketIOComponent (a socket.io client on a GameObject), working through the SocketIOClient package.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Assets.Logic.JSONObject;
using SocketIOClient;
using SocketIOClient.Transport;
using UnityEngine;
using SioClient = SocketIOClient.SocketIO;

namespace Assets.SocketIO.Scripts.SocketIO
{
    /// <summary>
    /// A socket.io (v4, EIO 4) client. Connect opens the link and keeps trying again every few
    /// seconds until Close; events arrive on the socket's threads, are queued, and are handed to
    /// the handlers registered with On in Update, on the main thread. Besides the server's events
    /// it raises "open" and "connect" when the link opens, "close" and "disconnect" when an open
    /// link ends (for either side's reason), and "error" when an attempt fails.
    /// </summary>
    public partial class SocketIOComponent : MonoBehaviour
    {
        /// <summary>
        /// Where to connect, e.g. "ws://127.0.0.1:4567/socket.io/?EIO=4&amp;transport=websocket":
        /// ws/wss or http/https, host and port, the socket.io path, and the EIO and transport
        /// query values (other query values are passed on).
        /// </summary>
        public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";

        /// <summary>Connect in Start without being asked.</summary>
        public bool autoConnect = false;

        private const double ReconnectDelaySeconds = 5;

        private readonly Dictionary<string, List<Action<SocketIOEvent>>> _handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly Queue<KeyValuePair<string, string>> _eventQueue = new Queue<KeyValuePair<string, string>>();
        private readonly object _sync = new object();

        private SioClient _client;
        private bool _wanted;
        private DateTime _nextAttempt;
        private Task _sendChain = Task.CompletedTask;

        private void Start()
        {
            if (autoConnect)
                Connect();
        }

        private void Update()
        {
            lock (_sync)
            {
                if (_wanted && _client == null && DateTime.UtcNow >= _nextAttempt)
                    StartClient();
            }

            while (true)
            {
                KeyValuePair<string, string> item;
                lock (_sync)
                {
                    if (_eventQueue.Count == 0)
                        break;
                    item = _eventQueue.Dequeue();
                }
                Dispatch(new SocketIOEvent(item.Key, item.Value == null ? null : new JSONObject(item.Value)));
            }
        }

        private void OnDestroy()
        {
            Close();
        }

        /// <summary>Starts connecting (nothing happens while already connected or connecting).</summary>
        public void Connect()
        {
            lock (_sync)
            {
                _wanted = true;
                if (_client == null)
                    StartClient();
            }
        }

        /// <summary>Stops trying and closes the link once what was already emitted has gone out.</summary>
        public void Close()
        {
            SioClient client;
            lock (_sync)
            {
                _wanted = false;
                client = _client;
                _client = null;
                if (client == null)
                    return;
                _sendChain = _sendChain.ContinueWith(async _ =>
                {
                    try
                    {
                        await client.DisconnectAsync();
                    }
                    catch (Exception)
                    {
                        // The link was already gone.
                    }
                    client.Dispose();
                }, TaskScheduler.Default).Unwrap();
            }
        }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            List<Action<SocketIOEvent>> list;
            if (!_handlers.TryGetValue(ev, out list))
            {
                list = new List<Action<SocketIOEvent>>();
                _handlers[ev] = list;
            }
            list.Add(callback);
        }

        /// <summary>Sends an event without arguments; dropped when not connected.</summary>
        public void Emit(string ev)
        {
            Send(ev, null, false);
        }

        /// <summary>Sends an event with the JSON value as its one argument; dropped when not connected.</summary>
        public void Emit(string ev, JSONObject data)
        {
            Send(ev, data == null ? null : data.ToString(), data != null);
        }

        private void Send(string ev, string json, bool withArgument)
        {
            lock (_sync)
            {
                var client = _client;
                if (client == null)
                {
                    Debug.LogWarning("SocketIO: not connected, \"" + ev + "\" is not sent");
                    return;
                }
                // Emits go out one after another in the order they were made; one made while the
                // link is still opening waits for it.
                _sendChain = _sendChain.ContinueWith(async _ =>
                {
                    if (!client.Connected)
                    {
                        Debug.LogWarning("SocketIO: not connected, \"" + ev + "\" is not sent");
                        return;
                    }
                    try
                    {
                        if (withArgument)
                        {
                            using (var doc = JsonDocument.Parse(json))
                                await client.EmitAsync(ev, doc.RootElement.Clone());
                        }
                        else
                        {
                            await client.EmitAsync(ev);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning("SocketIO: \"" + ev + "\" is not sent: " + ex.Message);
                    }
                }, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>Called under _sync.</summary>
        private void StartClient()
        {
            Uri server;
            SocketIOOptions options;
            ParseUrl(url, out server, out options);

            var client = new SioClient(server, options);
            // Completes with true once the server has accepted the connection, false if it never does.
            var ready = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            bool opened = false;
            client.OnConnected += (sender, e) =>
            {
                opened = true;
                Enqueue("open", null);
                Enqueue("connect", null);
                ready.TrySetResult(true);
            };
            client.OnDisconnected += (sender, reason) =>
            {
                ready.TrySetResult(false);
                Lost(client);
                if (opened)
                {
                    opened = false;
                    Enqueue("close", null);
                    Enqueue("disconnect", null);
                }
            };
            client.OnError += (sender, message) => Enqueue("error", null);
            client.OnAny((name, response) =>
                Enqueue(name, response.Count > 0 ? response.GetValue(0).GetRawText() : null));

            _client = client;
            _nextAttempt = DateTime.UtcNow.AddSeconds(ReconnectDelaySeconds);
            var connecting = ConnectClient(client, options.ConnectionTimeout, ready);
            _sendChain = _sendChain.ContinueWith(_ => connecting, TaskScheduler.Default).Unwrap();
        }

        private async Task ConnectClient(SioClient client, TimeSpan timeout, TaskCompletionSource<bool> ready)
        {
            try
            {
                await client.ConnectAsync();
                await Task.WhenAny(ready.Task, Task.Delay(timeout));
                if (ready.Task.IsCompleted)
                    return;
                throw new TimeoutException("no answer from the server");
            }
            catch (Exception ex)
            {
                ready.TrySetResult(false);
                Debug.LogWarning("SocketIO: cannot connect to " + url + ": " + ex.Message);
                Lost(client);
                Enqueue("error", null);
                client.Dispose();
            }
        }

        /// <summary>The client is no longer the live one; while wanted, Update starts another after the delay.</summary>
        private void Lost(SioClient client)
        {
            lock (_sync)
            {
                if (_client == client)
                {
                    _client = null;
                    _nextAttempt = DateTime.UtcNow.AddSeconds(ReconnectDelaySeconds);
                }
            }
        }

        private void Enqueue(string name, string json)
        {
            lock (_sync)
                _eventQueue.Enqueue(new KeyValuePair<string, string>(name, json));
        }

        private void Dispatch(SocketIOEvent ev)
        {
            List<Action<SocketIOEvent>> list;
            if (!_handlers.TryGetValue(ev.name, out list))
                return;
            foreach (var handler in list.ToArray())
            {
                try
                {
                    handler(ev);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Splits the plugin's URL into what SocketIOClient takes: the server as http(s)://host:port,
        /// the path ("/socket.io" when none is given), EIO, transport and the other query values.
        /// </summary>
        private static void ParseUrl(string url, out Uri server, out SocketIOOptions options)
        {
            var uri = new Uri(url);
            string scheme = uri.Scheme == "wss" || uri.Scheme == "https" ? "https" : "http";
            server = new UriBuilder(scheme, uri.Host, uri.Port).Uri;

            options = new SocketIOOptions();
            options.Reconnection = false;
            options.EIO = 4;
            options.Transport = TransportProtocol.WebSocket;
            string path = uri.AbsolutePath.TrimEnd('/');
            options.Path = path.Length == 0 ? "/socket.io" : path;

            var query = new List<KeyValuePair<string, string>>();
            foreach (var part in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(eq + 1));
                if (key == "EIO")
                    options.EIO = int.Parse(value);
                else if (key == "transport")
                    options.Transport = value == "polling" ? TransportProtocol.Polling : TransportProtocol.WebSocket;
                else
                    query.Add(new KeyValuePair<string, string>(key, value));
            }
            if (query.Count > 0)
                options.Query = query;
        }
    }
}
