/*
 * Owns up to three Socket.IO components, keeps the meta and game-cloud sockets connected, and
 * connects the site socket once at start. Start subscribes the handlers of each socket that is set
 * and connects it. A disconnect on the meta or cloud socket clears both connected flags, closes
 * both sockets after a frame, logs out and shows the reconnect loader. Update then retries every 6
 * seconds until both flags are true. Each retry restarts a 2-second polling coroutine that logs in
 * again, or hides the loader, once the connection is back. When a timeout finds the retry counter
 * at 3, a localized can't-connect window appears that quits the application.
 */
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class SocketConnection : MonoBehaviour
    {
        public SocketIOComponent MetaSocket;
        public SocketIOComponent SocketCloud;
        public SocketIOComponent SiteSocket;
        public bool MetaSocketConnected;
        public bool SocketCloudConnected;
        public bool SiteSocketConnected;

        /// <summary>
        /// Ignores the site socket, so retries and polling depend only on the meta and cloud
        /// sockets.
        /// </summary>
        public bool ConnectionWithServerOpen { get { return MetaSocketConnected && SocketCloudConnected; } }

        public static SocketConnection Instance { get; private set; }

        /// <summary>
        /// Seconds without a connection between retries in Update.
        /// </summary>
        private float TimeOutConnection = 6f;
        private float _timeOut;
        private int _countAttempt;
        /// <summary>
        /// The failure window appears when a timeout finds the counter equal to this, which happens
        /// once: timeouts at about 6, 12 and 18 s raise it to 3, the one at 24 s shows the window,
        /// then counting goes on past 3.
        /// </summary>
        private int _maxCountAttempt = 3;
        /// <summary>
        /// Handle of the latest WaitConnection run, so ConnectAll can stop it before starting
        /// another.
        /// </summary>
        private Coroutine _waitConnectionLoop;

        /// <summary>
        /// When set, Update never retries.
        /// </summary>
        public bool OfflineMode;

        public static bool Ping = true;

        void Awake()
        {
            // The most recent Awake sets the static Instance.
            Instance = this;
        }

        void Start()
        {
            // Each socket is optional; its handlers are subscribed before Connect is called.
            if (MetaSocket != null)
            {
                EventHandler.Subscribe();
                MetaSocket.Connect();
                MetaSocket.On("disconnect", OnDisconnect);
            }

            if (SocketCloud != null)
            {
                Scripts.Core.SocketCloud.Subscripte();
                SocketCloud.Connect();
                SocketCloud.On("disconnect", OnDisconnect);
            }

            if (SiteSocket != null)
            {
                SiteSocketConnection.Subscribe();
                SiteSocket.Connect();
            }
        }
        /// <summary>
        /// Only tears the connection down; the Update retry loop reconnects afterwards because the
        /// flags are now false.
        /// </summary>
        public void DoReconnect()
        {
            Disconnect();
        }

        void Update()
        {
            // While both sockets are up or offline mode is on, nothing happens and the timer keeps
            // its value.
            if (ConnectionWithServerOpen || OfflineMode)
                return;

            if (_timeOut >= TimeOutConnection)
            {
                if (_countAttempt == _maxCountAttempt)
                {
                    string errorTitle = string.Empty;
                    string errorText = string.Empty;
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.Russian:
                            errorTitle = "Не удалось подключиться к серверу";
                            errorText = "Пожалуйста, убедитесь, что доступ к портам соединения 1119, 1120 не блокируется файрволом оперативной системы, антивируса или возможно провайдера. Также можно проверить список блокировки вашего файрвола.";
                            break;
                        case SystemLanguage.German:
                            errorTitle = "Keine Verbindung mit dem Server";
                            errorText = "Seien Sie sicher, dass der Zugang zu den Verbindungsports 1119, 1120 von der Firewall des Operationsystems, des Antivirusprogramms und des Providers nicht blockiert wird. Man kann auch die Sperrliste Ihrer Firewall prüfen.";
                            break;
                        case SystemLanguage.French:
                            errorTitle = "Impossible de se connecter au serveur";
                            errorText = "Veuillez vous assurer que l'accès aux ports de connexion 1119 et 1120 n'est pas bloqué par le firewall du système d'exploitation, d'un antivirus ou de votre fournisseur d'accès à Internet. On peut également vérifier la liste de blocage de votre firewall.";
                            break;
                        case SystemLanguage.Spanish:
                            errorTitle = "Ha sido imposible conectar al servidor";
                            errorText = "Por favor, asegúrese de que el acceso a los puertos de conexión 1119 y 1120 no está bloqueado por el firewall del sistema operativo, antivirus o posiblemente por el proveedor. También puede revisar la lista de bloqueo del firewall.";
                            break;
                        default:
                            errorTitle = "No connection to game servers";
                            errorText = "Please, check if your ports 1119, 1120 are not blocked by your firewall (both on operation system and antivirus) or by any service provider. Firewall might block an application, check your firewall blacklist.";
                            break;
                    }
                    // Closing the window quits the application; the retry below still runs.
                    WindowController.I.Show(errorTitle, errorText, () => Application.Quit());
                }

                _timeOut = 0f;
                _countAttempt++;
                ConnectAll();
            }

            // Time builds up every frame while disconnected, starting again from 0 after each
            // retry.
            _timeOut += Time.deltaTime;
        }

        public void ConnectAll()
        {
            // Connector waits until the end of the frame before connecting, and the polling loop
            // is restarted so only one runs.
            StartCoroutine(Connector());
            if (_waitConnectionLoop != null)
                StopCoroutine(_waitConnectionLoop);
            _waitConnectionLoop = StartCoroutine(WaitConnection());
        }

        IEnumerator Connector()
        {
            yield return new WaitForEndOfFrame();
            MetaSocket.Connect();
            SocketCloud.Connect();
        }

        public void Disconnect()
        {
            // The flags drop at once, so Update starts counting toward a retry on the next frame,
            // though the sockets close only at the end of the frame.
            MetaSocketConnected = false;
            SocketCloudConnected = false;
            StartCoroutine(Disconnector());
        }

        IEnumerator Disconnector()
        {
            yield return new WaitForEndOfFrame();
            MetaSocket.Close();
            SocketCloud.Close();
            yield return new WaitForEndOfFrame();
            // After a second end-of-frame wait, logs out and clears Game.I.Me, which later makes
            // WaitConnection log in again rather than only hide the loader.
            GameState.Instance.Logginer.Close();
            GameState.Instance.AllDataReady = false;
            Game.I.Me = null;
        }

        IEnumerator WaitConnection()
        {
            // Polls every 2 seconds; each pass starts a new coroutine instead of looping, and
            // stores it in _waitConnectionLoop.
            yield return new WaitForSeconds(2f);

            if (ConnectionWithServerOpen)
            {
                // With a player still set, the reconnect only hides the loader and polling stops;
                // otherwise LogIn is called and polling goes on until Me is restored.
                if (Game.I.Me != null)
                    OnReconnect();
                else
                {
                    GameState.Instance.Logginer.LogIn();
                    _waitConnectionLoop = StartCoroutine(WaitConnection());
                }
            }
            else _waitConnectionLoop = StartCoroutine(WaitConnection());
        }

        void OnReconnect()
        {
            LoaderController.I.Hide();
        }

        void OnDisconnect(SocketIOEvent e)
        {
			// Registered on both the meta and the cloud socket.
			Disconnect();
            WindowManager.Instance.CloseAll();
            LoaderController.I.StartLoad(LoaderController.TypeLoad.RECONNECT);
        }
    }
}
