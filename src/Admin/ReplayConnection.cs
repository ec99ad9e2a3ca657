/*
 * Drives an admin replay viewer for recorded battles over a Socket.IO connection. Once connected
 * it requests static data and then the last battles, and it shows one button per battle. Picking a
 * battle rebuilds the starting room from the log's InitRoom entry and runs the logged actions
 * twice, once from each player's point of view, saving a snapshot of room and random state before
 * each action into a left and a right list. Those snapshots let the viewer jump to any action,
 * compare both players' states and then step forward, either by button or automatically once
 * animations are idle. ReplayGameInfo is handed to GameState and keeps state per room id, and
 * ReplayRoomData stores each snapshot in serialized form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EventHandler = Assets.Scripts.Core.EventHandler;

namespace Assets.Admin
{
    public class ReplayConnection : MonoBehaviour
    {
        public GameObject UICanvas;
        public GameObject CardCanvas;

        public GameObject ReplayScrollLeft;
        public GameObject ReplayScrollRight;
        public GameObject GameCanvas;
        public GameObject ScrollGridLeft;
        public GameObject ScrollGridRight;
        public GameObject BattleButton;
        public GameObject ControlsGroupe;
        public Button PlayNextButton;
        public Button OpenActionListButton;

        /// <summary>
        /// Counts FixedUpdate ticks on which all animations were complete, and goes back to 0 after
        /// each automatic step.
        /// </summary>
        private int _freeAnimationCounter;
        /// <summary>
        /// Log of the battle last passed to CalculateAllActions; InitOnAction reads its player list
        /// to pick the point of view.
        /// </summary>
        private RoomLogData _roomData;

        private bool _isStartPlay;
        /// <summary>
        /// Log of the battle being replayed; the order of its Logs sets the step order used by
        /// ExecuteNext and InitOnAction.
        /// </summary>
        private RoomLogData _currentRoom;
        private SocketIOComponent _socketIoComponent;
        private ReplayGameInfo gi = new ReplayGameInfo();

        /// <summary>
        /// Snapshots keyed by SParams.Id, from the pass for the first entry of PlayersLog (left)
        /// and the pass for the last entry (right).
        /// </summary>
        private Dictionary<string, ReplayRoomData> _replayDatasLeft;
        private Dictionary<string, ReplayRoomData> _replayDatasRight;
        /// <summary>
        /// Index into _currentRoom.Logs of the next action ExecuteNext will run.
        /// </summary>
        private int _actionCounter;

        void Start()
        {
            // Without a SocketIOComponent on the same object nothing is subscribed or connected.
            _socketIoComponent = GetComponent<SocketIOComponent>();
            if (_socketIoComponent != null)
            {
                Subscribe(_socketIoComponent);
                _socketIoComponent.Connect();
                _socketIoComponent.On("disconnect", OnDisconnect);
            }
        }

        /// <summary>
        /// The handlers form a chain: ConnectionOpen asks for static data, StaticData asks for the
        /// last battles, and LastBattles builds the battle list.
        /// </summary>
        private void Subscribe(SocketIOComponent socketIoComponent)
        {
            socketIoComponent.On("StaticData", GetStaticData);

            socketIoComponent.On("ConnectionOpen", ConnectionOpen);

            socketIoComponent.On("LastBattles", LastBattles);
        }

        private void LastBattles(SocketIOEvent obj)
        {
            // obj.data must hold a list of RoomLogData; each entry gets one button in the left
            // grid.
            var battles = Helper.GetData<List<RoomLogData>>(obj.data);
            GameState.Instance.SetGameInfoController(gi);

            ReplayScrollLeft.SetActive(true);
            foreach (var balle in battles)
            {
                GameObject replayButton;
                {
                    replayButton = Instantiate(BattleButton);
                    replayButton.GetComponent<ReplayButtonBattle>().Init(balle);
                    replayButton.transform.SetParent(ScrollGridLeft.transform);
                    replayButton.transform.localScale = new Vector3(1, 1, 1);
                    // Each click handler captures its own battle.
                    var rld = balle;
                    replayButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ReplayScrollLeft.SetActive(false);
                        InitRoom(rld);
                        GameCanvas.SetActive(true);
                        // Map and units are set up only after Waiter's delay of 2, by which point
                        // InitRoom has finished restoring the room state.
                        Waiter.Instance.Wait(2, () =>
                        {
                            InitOnMap();
                            MapViewController.I.gameObject.SetActive(true);
                            MapViewController.I.InitMap();
                        });
                    });
                }
            }
            Debug.Log("LastBattles");
        }

        /// <summary>
        /// Starts automatic playback from the first log entry; FixedUpdate then runs ExecuteNext
        /// whenever animations have been idle long enough.
        /// </summary>
        private void PlayAllAction()
        {
            UICanvas.SetActive(true);
            CardCanvas.SetActive(true);
            _actionCounter = 0;
            _isStartPlay = true;
            _freeAnimationCounter = 0;
        }

        void FixedUpdate()
        {
            // Idle ticks accumulate only while every animation is complete; ticks with running
            // animations neither count nor reset. On the 21st counted tick the counter passes 20,
            // the next action runs and counting restarts from 0.
            if (_isStartPlay && AnimationViewController.I.IsAllAnimationComplete())
            {
                _freeAnimationCounter++;
                if (_freeAnimationCounter > 20)
                {
                    ExecuteNext();
                    _freeAnimationCounter = 0;
                }
            }
        }

        private void ExecuteNext()
        {
            // Logs is walked by position, so _actionCounter is an index into its insertion order
            // and not a key. Past the last action there is nothing left to run.
            if (_actionCounter >= _currentRoom.Logs.Count) return;
            Execute(_currentRoom._id, _currentRoom.Logs.Values.ElementAt(_actionCounter));
            // The snapshot stored for the next key was taken just before that action, so it holds
            // the state both passes reached right after the action just run.
            DebugInfo(_currentRoom.Logs.Keys.ElementAtOrDefault(_actionCounter + 1));
            _actionCounter++;
            // With 5 log entries, running index 4 makes the counter 5, equal to the count, so
            // automatic playback stops.
            if (_actionCounter == _currentRoom.Logs.Keys.Count)
            {
                _isStartPlay = false;//Finish execute
            }
        }

        public void Execute(string id, ActionSaveStruct ass)
        {
            // The InitRoom entry only carries the starting room, which InitRoom and
            // CalculateAllActions deserialize directly.
            if (ass.Type == ActionType.InitRoom) return;//Skip 
            GameController.ExecuteAction(ass.Type, ass.DataJSON, ass.SParams);
        }

        private void GetStaticData(SocketIOEvent obj)
        {
            EventHandler.GetStaticData(obj);

            // The battle list is requested only after static data has been handled.
            Helper.SendAction(_socketIoComponent, "GetLastBattles");
        }

        private void ConnectionOpen(SocketIOEvent obj)
        {
            Debug.Log("ConnectionOpen");
            Helper.SendAction(_socketIoComponent, "GetStaticData");
        }

        private void OnDisconnect(SocketIOEvent obj)
        {
            Debug.Log("Disconnect");
        }

        /// <summary>
        /// Services are installed first; each player's pass then runs the log and leaves GameState
        /// advanced, so afterwards the view updater, the starting room and a new random generator
        /// are set again for playback from the start.
        /// </summary>
        private void InitRoom(RoomLogData roomData)
        {
            gi.CreateRoom(roomData);
            _currentRoom = roomData;

            Game.I.Settings = new GameSettings();
            GameState.Instance.ActionSender = new ReplayActionSender();
            GameState.Instance.Logger = new DebugClientLogger();
            GameState.Instance.Emiter = new Bot.EmptyEmitter();
            GameState.Instance.ValidatorReporter = new ClientReportValidation();
            CalculateAllActions(roomData, 1);
            // Player 2's pass gets a new generator from the same randomKey rather than one already
            // advanced by player 1's pass.
            GameState.Instance.Random = new RandomManager(roomData.randomKey);
            CalculateAllActions(roomData, 2);

            SetButtonListeners();

            GameState.Instance.ViewUpdater = new ReplayViewUpdater();
            var roomBushido = Utils.DeSerialize<RoomBushido>(roomData.Logs.First(x => x.Value.Type == ActionType.InitRoom).Value.DataJSON);
            GameState.Instance.CurrentRoom = roomBushido;
            GameState.Instance.Random = new RandomManager(roomData.randomKey);
        }

        /// <summary>
        /// Clears existing unit views before creating and setting them up again, so it can run each
        /// time a battle or action is opened.
        /// </summary>
        private void InitOnMap()
        {
            AnimationViewController.I.gameObject.SetActive(true);
            AnimationViewController.I.ClearUnits(false);
            AnimationViewController.I.InitUnits();
            AnimationViewController.I.SetupUnits(true);
        }

        /// <summary>
        /// Runs the log from one player's point of view with ValidatorViewUpdater installed.
        /// playerNumber 1 takes the first entry of PlayersLog and fills the left grid; any other
        /// number takes the last entry and fills the right grid.
        /// </summary>
        private void CalculateAllActions(RoomLogData roomData, int playerNumber)
        {
            _roomData = roomData;
            var replayDatas = new Dictionary<string, ReplayRoomData>();
            GameState.Instance.ViewUpdater = new Logic.LogicBushido.Validator.ValidatorViewUpdater();
            GameObject gridGO;
            var roomBushido = Utils.DeSerialize<RoomBushido>(roomData.Logs.First(x => x.Value.Type == ActionType.InitRoom).Value.DataJSON);
            GameState.Instance.CurrentRoom = roomBushido;
            if (playerNumber == 1)
            {
                gi.SetCurrent(roomData._id, roomData.PlayersLog.First().PlayerId);
                gridGO = ScrollGridLeft;
                _replayDatasLeft = replayDatas;
            }
            else
            {
                gi.SetCurrent(roomData._id, roomData.PlayersLog.Last().PlayerId);
                gridGO = ScrollGridRight;
                _replayDatasRight = replayDatas;
            }

            foreach (var ass in roomData.Logs.Values)
            {
                // The InitRoom entry is the starting state already loaded, and the last log entry
                // gets no snapshot or button and is not executed here.
                if (ass.Type == ActionType.InitRoom) continue;
                if (ass == roomData.Logs.Values.Last()) continue;
                // The snapshot is stored before the action runs, so each entry holds the state
                // that action starts from. ReplayRoomData serializes it at once, so the following
                // ExecuteAction leaves it unchanged. A repeated SParams.Id makes Add throw.
                replayDatas.Add(ass.SParams.Id, new ReplayRoomData()
                {
                    ASS = ass,
                    CurrentRoom = GameState.Instance.CurrentRoom,
                    Random = GameState.Instance.Random
                });
                GameController.ExecuteAction(ass.Type, ass.DataJSON, ass.SParams);
            }

            
            // Old buttons are removed first, so reopening a battle does not add a second list.
            Helper.DeleteAllChild(gridGO);
            foreach (var balle in replayDatas)
            {
                SetUpLogButtons(gridGO, balle, playerNumber);
            }

            ReplayScrollLeft.SetActive(true);
            ReplayScrollRight.SetActive(true);


            Debug.Log("Finish calculation");
        }

        /// <summary>
        /// Each button is labeled with its action type. Indexing _currentRoom.Logs with the
        /// snapshot key relies on log keys being equal to SParams.Id.
        /// </summary>
        private void SetUpLogButtons(GameObject gridGO, KeyValuePair<string, ReplayRoomData> replayData, int number)
        {

            var balle = Instantiate(BattleButton);
            balle.transform.SetParent(gridGO.transform);
            balle.transform.localScale = new Vector3(1, 1, 1);
            var text = Helper.GetChildByName(balle, "Text").GetComponent<Text>();
            text.text = replayData.Value.ASS.Type.ToString();
            var ReplayData = replayData;
            // Red marks an action whose sender and receiver room hashes differ.
            if(!_currentRoom.Logs[replayData.Key].SParams.RoomHashReciever.Equals(_currentRoom.Logs[replayData.Key].SParams.RoomHashSender))
            {
                balle.GetComponent<Image>().DOColor(new Color(1, 0, 0), 0);
            }
            balle.GetComponent<Button>().onClick.AddListener(() =>
            {
                InitOnAction(ReplayData, number);
                // After restoring, the label shows the MD5 hash of the restored room, to compare
                // with the other player's list.
                Helper.GetChildByName(balle, "Text").GetComponent<Text>().text = Utils.GetMD5Hash(GameState.Instance.CurrentRoom);
                ReplayScrollLeft.SetActive(false);
                ReplayScrollRight.SetActive(false);
                ControlsGroupe.SetActive(true);
                DebugInfo(ReplayData.Key);
            });
        }

        private void SetButtonListeners()
        {
            PlayNextButton.onClick.AddListener(ExecuteNext);
            OpenActionListButton.onClick.AddListener(() =>
            {
                ReplayScrollLeft.SetActive(true);
                ReplayScrollRight.SetActive(true);
                ControlsGroupe.SetActive(false);
            });
        }

        /// <summary>
        /// Compares the first user's moral between the left and right snapshots and logs map, unit
        /// queue and deck hashes for both snapshots and for the live room.
        /// </summary>
        private void DebugInfo(string key)
        {
            // Past the last action, and for the InitRoom and last entries, there is no snapshot to show.
            if (key == null || !_replayDatasLeft.ContainsKey(key)) return;
            var roomLeft = _replayDatasLeft[key].CurrentRoom;
            var roomRight = _replayDatasRight[key].CurrentRoom;
            // Both sides are queried with the user id from the left snapshot, so the same player
            // is compared.
            if (_replayDatasLeft[key].CurrentRoom.GetUserMoral(_replayDatasLeft[key].CurrentRoom.GetUserIds().First()) != _replayDatasRight[key].CurrentRoom.GetUserMoral(_replayDatasLeft[key].CurrentRoom.GetUserIds().First()))
            {
                Debug.LogError("Moral different");
            }

            DebugInfoRoom(roomLeft);
            DebugInfoRoom(roomRight);

            DebugInfoRoom(GameState.Instance.CurrentRoom);

            Debug.Log(Utils.GetMD5Hash(roomLeft) + " " + Utils.GetMD5Hash(roomRight));
        }

        private void DebugInfoRoom(RoomBushido room)
        {
            Debug.Log("GetMapHashString " + Utils.GetMapHash(room));
            Debug.Log("GetUnitQueueHashString " + Utils.GetUnitQueueHash(room));
            Debug.Log("GetDeckHash " + Utils.GetDeckHash(room));
            Debug.Log("GetDeckHash " + room.GetDeckHashString());
        }

        /// <summary>
        /// Restores GameState to the snapshot taken just before the chosen action and points
        /// _actionCounter at that action, so the next ExecuteNext runs it first.
        /// </summary>
        private void InitOnAction(KeyValuePair<string, ReplayRoomData> replayData, int number)
        {
            GameState.Instance.CurrentRoom = replayData.Value.CurrentRoom;
            GameState.Instance.Random = replayData.Value.Random;
            if (number == 1)
            {
                gi.SetCurrent(_roomData._id, _roomData.PlayersLog.First().PlayerId);
            }
            else
            {
                gi.SetCurrent(_roomData._id, _roomData.PlayersLog.Last().PlayerId);
            }
            // If the key is the third key in Logs, _actionCounter becomes 2.
            _actionCounter = _currentRoom.Logs.Keys.ToList().IndexOf(replayData.Key);
            Debug.Log(string.Format("{0} is equals", _currentRoom.Logs[_currentRoom.Logs.Keys.ElementAt(_actionCounter)].SParams.Id.Equals(replayData.Key)));
            Debug.Log(_actionCounter);

            GameCanvas.SetActive(true);
            GameState.Instance.ViewUpdater = new ReplayViewUpdater();
            Waiter.Instance.Wait(1, () =>
            {
                InitOnMap();
                UICanvas.SetActive(true);
                CardCanvas.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Keeps room, state and random per room id; the _roomId and _userId chosen by SetCurrent or
    /// CreateRoom decide which entry every get and set uses.
    /// </summary>
    class ReplayGameInfo : Logic.LogicBushido.Interfaces.GameInfo
    {
        private Dictionary<string, RoomBushido> _rooms;
        private Dictionary<string, GameState.States> _states;
        private Dictionary<string, Logic.LogicBushido.Interfaces.IRandomManager> _randoms;
        private string _roomId;
        private string _userId;

        public ReplayGameInfo()
        {
            _rooms = new Dictionary<string, RoomBushido>();
            _states = new Dictionary<string, GameState.States>();
            _randoms = new Dictionary<string, Logic.LogicBushido.Interfaces.IRandomManager>();
        }

        public RoomBushido GetCurrentRoom()
        {
            // Returns null while no room is selected; a selected room without an entry first gets
            // a null entry.
            if (_roomId == null) return null;
            if (!_rooms.ContainsKey(_roomId))
            {
                _rooms.Add(_roomId, null);
            }
            return _rooms[_roomId];
        }

        public void SetCurrentRoom(RoomBushido room)
        {
            // The add-then-assign sequence stores the room under the current id whether or not an
            // entry exists.
            if (!_rooms.ContainsKey(_roomId))
            {
                _rooms.Add(_roomId, room);
            }
            _rooms[_roomId] = room;
        }

        public string GetMyId()
        {
            return _userId;
        }

        public GameState.States GetState()
        {
            // A room with no recorded state reports WaitingAnotherPlayer and keeps it as its
            // state.
            if (!_states.ContainsKey(_roomId))
            {
                _states.Add(_roomId, GameState.States.WaitingAnotherPlayer);
            }
            return _states[_roomId];
        }

        public void SetState(GameState.States value)
        {
            if (!_states.ContainsKey(_roomId))
            {
                _states.Add(_roomId, value);
            }
            _states[_roomId] = value;
        }

        public Logic.LogicBushido.Interfaces.IRandomManager GetRandom()
        {
            // Unlike the other getters this one adds no default, so it throws KeyNotFoundException
            // if no random is stored for the current room.
            return _randoms[_roomId];
        }

        public void SetRandom(Logic.LogicBushido.Interfaces.IRandomManager random)
        {
            if (!_randoms.ContainsKey(_roomId))
            {
                _randoms.Add(_roomId, random);
            }
            _randoms[_roomId] = random;
        }

        /// <summary>
        /// Selects the room and gives it a generator seeded with randomKey, the
        /// WaitingAnotherPlayer state and an empty room slot. The Add calls throw if this id was
        /// already created in this instance.
        /// </summary>
        public void CreateRoom(RoomLogData room)
        {
            _roomId = room._id;
            Console.WriteLine(room.randomKey);
            _randoms.Add(_roomId, new RandomManager(room.randomKey));
            _states.Add(_roomId, GameState.States.WaitingAnotherPlayer);
            _rooms.Add(_roomId, null);
        }

        public void SetCurrent(string roomId, string userId)
        {
            _roomId = roomId;
            _userId = userId;
        }
    }

    /// <summary>
    /// Snapshot of one action: the room as JSON text and the random generator as BinaryFormatter
    /// bytes. Each read builds a new object, so playing forward from a restored snapshot leaves the
    /// stored copy unchanged.
    /// </summary>
    public class ReplayRoomData
    {
        public ActionSaveStruct ASS;
        private string _room;
        private byte[] _random;

        public RoomBushido CurrentRoom
        {
            get
            {
                // Read back as MultiplayerRoom, whatever RoomBushido subtype was stored.
                return Utils.FromJson<MultiplayerRoom>(_room);
            }
            set
            {

                _room = Utils.ToJson(value);
            }
        }

        public Logic.LogicBushido.Interfaces.IRandomManager Random
        {
            // The stored generator must deserialize to a RandomManager, or the cast fails.
            get { return deser<RandomManager>(_random); }
            set { _random = Ser(value); }
        }

        private byte[] Ser<T>(T random)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, random);
            // ToArray still returns the buffer after Close.
            ms.Close();
            return ms.ToArray();
        }

        private T deser<T>(byte[] random)
        {
            MemoryStream ms = new MemoryStream(random);
            BinaryFormatter formatter = new BinaryFormatter();
            ms.Position = 0;
            return (T)formatter.Deserialize(ms);
        }
    }

    /// <summary>
    /// Replaces the base round-timer hooks with no-ops during replay.
    /// </summary>
    public class ReplayViewUpdater : GameViewUpdater
    {
        public override void StartFrom(int roundTime)
        {
        }

        public override void InitNewRoundTimer()
        {
        }
    }
}
