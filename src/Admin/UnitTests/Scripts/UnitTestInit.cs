/*
 * Connects the admin test scene to the server over Socket.IO and routes its events. On
 * ConnectionOpen it requests static data. The StaticData reply goes to EventHandler, and then the
 * start screen is shown. GetAllTests asks for stored tests, and the UnitTests reply is parsed into
 * a TestList and passed to UnitTestControllerStart.ShowAllTests. SaveTest serializes a test to
 * JSON and sends it as SaveUnitTest.
 */
using Assets.Logic.LogicBushido.Tools;
using UnityEngine;
using Assets.SocketIO.Scripts.SocketIO;
using Assets.Scripts.Tools;
using Assets.Scripts.Core;
using JSONObject = Assets.Logic.JSONObject.JSONObject;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestInit : MonoBehaviour
    {
        SocketIOComponent _socketIoComponent;
        public GameObject StartScreen;

        public static UnitTestInit Instance;
        // Use this for initialization
        void Start()
        {
            Instance = this;

            _socketIoComponent = GetComponent<SocketIOComponent>();

            // Without a SocketIOComponent on the same object, no handlers are registered and no
            // connection is made.
            if (_socketIoComponent != null)
            {
                // Handlers are registered before Connect so they are in place when the first
                // server events arrive.
                Subscribe(_socketIoComponent);
                _socketIoComponent.Connect();
                _socketIoComponent.On("disconnect", OnDisconnect);
            }
        }

        private void OnDisconnect(SocketIOEvent obj)
        {
            Debug.Log("Disconnect");
        }

        private void Subscribe(SocketIOComponent socketIoComponent)
        {
            socketIoComponent.On("StaticData", GetStaticData);
            socketIoComponent.On("ConnectionOpen", ConnectionOpen);
            socketIoComponent.On("UnitTests", UnitTests);
        }

        private void UnitTests(SocketIOEvent obj)
        {
            TestList tests = Utils.FromJson<TestList>(obj.data.ToString());

            UnitTestControllerStart.Instance.ShowAllTests(tests.Tests);
        }
        private void GetStaticData(SocketIOEvent obj)
        {
            EventHandler.GetStaticData(obj);
            StartScreen.SetActive(true);
        }

        public void SaveTest(UnitTest test)
        {
            JSONObject jsonObject = new JSONObject(Utils.ToJson(test));
            Helper.SendAction(_socketIoComponent, "SaveUnitTest", jsonObject);
        }

        public void GetAllTests()
        {
            Helper.SendAction(_socketIoComponent, "GetUnitTest", null);
        }

        private void ConnectionOpen(SocketIOEvent obj)
        {
            Debug.Log("ConnectionOpen");
            Helper.SendAction(_socketIoComponent, "GetStaticData", null);
        }
    }
}
