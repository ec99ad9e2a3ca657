/*
 * Lazily created singleton that holds socket components found by scene object name and a
 * connection-open flag. Setting the flag to true installs socket-based controllers into GameState
 * and then calls Visit on the new emitter.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.SocketIO.Scripts.SocketIO;
using Assets.Scripts.Single;
using UnityEngine;

namespace Assets.Scripts.Core
{
    class ServiceState
    {
        private SocketIOComponent _socket;
        private bool _socketIoConnectionOpen;
        private SocketIOComponent _socketCloud;

        public bool SocketIoConnectionOpen
        {
            get { return _socketIoConnectionOpen; }
            // Every assignment runs CheckNeedStatic, so setting true again replaces all four
            // GameState controllers with new instances, while setting false leaves the existing
            // ones in place.
            set
            {
                Debug.Log("socketOpen");
                _socketIoConnectionOpen = value;
                CheckNeedStatic();
            }
        }

        private void CheckNeedStatic()
        {
            if (SocketIoConnectionOpen)
            {
                GameState.Instance.Emiter = new EmitControllerSocketIO();
                GameState.Instance.ViewUpdater = new GameViewUpdater();
                GameState.Instance.CampainController = new ClientCampaignController();
                GameState.Instance.ValidatorReporter = new ClientReportValidation();
                GameState.Instance.Emiter.Visit();
            }
        }

        public SocketIOComponent Socket
        {
            // The lookup is by object name and is cached once it succeeds.
            get { return _socket ?? (_socket = GameObject.Find("MetaSocket").GetComponent<SocketIOComponent>()); }
        }

        public SocketIOComponent SocketCloud
        {
            get { return _socketCloud ?? (_socketCloud = GameObject.Find("SocketCloud").GetComponent<SocketIOComponent>()); }
        }

        static ServiceState _instance;
        public static ServiceState Instance
        {
            get { return _instance ?? (_instance = new ServiceState()); }
        }
        /// <summary>
        /// Protected, so outside code reaches the object only through Instance.
        /// </summary>
        protected ServiceState() { }
    }
}
