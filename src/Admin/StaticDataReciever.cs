/*
 * Connects an admin scene to the server over Socket.IO for static data and unit tests. On
 * ConnectionOpen it asks for static data, which EventHandler.GetStaticData processes when it
 * arrives. A UnitTests event is parsed as a TestList and shown through UnitTestControllerStart.
 * SaveTest and GetAllTests send over the socket that Start set.
 */
using System;
using Assets.Admin.UnitTests.Scripts;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using EventHandler = Assets.Scripts.Core.EventHandler;

namespace Assets.Admin
{
    class StaticDataReciever : MonoBehaviour
    {

        private SocketIOComponent _socketIoComponent;

        void Start()
        {
            _socketIoComponent = GetComponent<SocketIOComponent>();
            if (_socketIoComponent != null)
            {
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
            socketIoComponent.On("UnitTests", UnitTests);

            socketIoComponent.On("ConnectionOpen", ConnectionOpen);
        }

        private void UnitTests(SocketIOEvent obj)
        {
            // obj.data is turned back into JSON text and parsed as a TestList.
            var testList = Utils.FromJson<TestList>(obj.data.ToString());
            UnitTestControllerStart.Instance.ShowAllTests(testList.Tests);
        }

        private void GetStaticData(SocketIOEvent obj)
        {
            EventHandler.GetStaticData(obj);
        }

        public void SaveTest(UnitTest test)
        {
            // The test is serialized to JSON text and wrapped in a JSONObject to be sent as
            // SaveUnitTest.
            JSONObject dto = new JSONObject(Utils.ToJson(test));
            Helper.SendAction(_socketIoComponent, "SaveUnitTest", dto);
        }

        public void GetAllTests()
        {
            Helper.SendAction(_socketIoComponent, "GetUnitTest");
        }

        private void ConnectionOpen(SocketIOEvent obj)
        {
            Debug.Log("ConnectionOpen");
            Helper.SendAction(_socketIoComponent, "GetStaticData");
        }
    }


}
