/*
 * Drives an admin scene for building, recording and replaying game unit tests. A map button or a
 * stored-test button builds a test room through InitRoom, which swaps the GameState services for
 * test versions; after a short Waiter delay the map view is initialized. StartTestRecord sends a
 * reinit action through the action sender, and StopRecord then lists the sender's recorded results
 * as buttons that open TurnResultHUD. TestAllTests runs stored tests without the replay view and
 * reports each one through AllTestResultHud. Update and SetUnitToMap share _currentUnitData to
 * place one unit per mouse click.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Validator;
using Assets.Scripts.Tools;
using Assets.Bot;
using Assets.Scripts.Common;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestControllerStart : MonoBehaviour
    {
        public GameObject StartScreen;
        public GameObject MapScroll;
        public GameObject Content;
        public Button StartNewTestButton;
        public Button CheckTest;
        public Button CheckAllTest;
        public Button CheckAllTestVisual;
        public Button ButtonPrefab;
        public GameObject UICanvas;
        public GameObject CardCanvas;
        public GameObject GameCanvas;
        public GameObject WindowCanvas;
        public GameObject WorkHUD;
        public GameObject RecordHUD;
        public GameObject ReplayHUD;
        public GameObject UnitCreateHUD;
        public GameObject CardCreateHUD;
        public GameObject RandomHUD;
        public GameObject SaveTestHUD;
        public TurnResultHudController TurnResultHUD;
        public AllTestResultHudController AllTestResultHud;

        public bool IsRecord = false;
        /// <summary>
        /// Unit waiting to be placed; while it is non-null, Update places it on the next left click
        /// and then resets it to null.
        /// </summary>
        private UnitAdderData _currentUnitData;
        public GameObject Camera;
        /// <summary>
        /// Set in Awake, so the last awakened instance wins; UnitTestInit reaches ShowAllTests
        /// through it.
        /// </summary>
        public static UnitTestControllerStart Instance;

        private void Awake()
        {
            Instance = this;
            // Enabling and then disabling leaves the UI canvas inactive, but it has been active
            // once, so Unity has run Awake on its components.
            UICanvas.SetActive(true);
            UICanvas.SetActive(false);
        }

        private void TurnCanvases(bool isOn)
        {
            GameCanvas.SetActive(isOn);
        }

        public void StartNewTest()
        {
            // Keeps the window canvas alive across scene loads; the same call is made in
            // ShowAllTests.
            DontDestroyOnLoad(WindowCanvas);

            StartScreen.SetActive(false);
            MapScroll.SetActive(true);
            var i = 0;
            foreach (MapStatic it in Game.I.Maps.Maps)
            {
                GameObject button = Instantiate(ButtonPrefab.gameObject);
                // Copies the index for each iteration so each button's lambda keeps its own map
                // index. Capturing i directly would give every button the final count.
                int tempI = i;
                button.GetComponent<Button>().onClick.AddListener(() =>
                {
                    InitRoom(tempI);

                    TurnCanvases(true);

                    // The map view is set up only after the wait, once the room and the game
                    // canvas from the lines above are in place.
                    Waiter.Instance.Wait(1, delegate
                    {
                        Camera.SetActive(false);
                        GameState.Instance.State = GameState.States.BlockClick;


                        MapViewController.I.gameObject.SetActive(true);
                        MapViewController.I.InitMap();
                        WorkHUD.SetActive(true);
                        MapScroll.SetActive(false);
                    });
                });


                Helper.GetChildByName(button, "Text").GetComponent<Text>().text = it.Name;
                button.transform.SetParent(Content.transform, false);
                i++;
            }
        }


        /// <summary>
        /// The index is the map's position in Game.I.Maps.Maps, which is passed on as the mapId for
        /// MapData.
        /// </summary>
        private void InitRoom(int id)
        {
            var room = UnitTestRoom.CreateRoom(id);
            InitRoom(room);
        }

        /// <summary>
        /// Replaces every GameState service with a test implementation. view chooses
        /// ReplayViewUpdater for interactive use or ValidatorViewUpdater for the batch run in
        /// TestAllTests.
        /// </summary>
        private void InitRoom(RoomBushido room, bool view = true)
        {
            Game.I.Settings = new GameSettings();

            GameState.Instance.SetGameInfoController(new UnitTestGameInfo());
            GameState.Instance.ActionSender = new UnitTestActionSender();
            GameState.Instance.ActionFactory = new UnitTestActionFactory();
            GameState.Instance.Logger = new DebugClientLogger();
            GameState.Instance.Emiter = new EmptyEmitter();
            GameState.Instance.ValidatorReporter = new ClientReportValidation();
            if (view)
            {
                GameState.Instance.ViewUpdater = new ReplayViewUpdater();
            }
            else
            {
                GameState.Instance.ViewUpdater = new ValidatorViewUpdater();
            }
            

            // The room is assigned last, after the logger, sender and view updater it may use are
            // in place.
            GameState.Instance.CurrentRoom = room;
        }

        public void CreateUnit()
        {
            WorkHUD.SetActive(false);
            UnitCreateHUD.SetActive(true);
        }

        public void CreateCard()
        {
            WorkHUD.SetActive(false);
            CardCreateHUD.SetActive(true);
        }

        public void CreateRandom()
        {
            WorkHUD.SetActive(false);
            RandomHUD.SetActive(true);
        }

        /// <summary>
        /// Placement happens in Update on the next left click, not here.
        /// </summary>
        public void SetUnitToMap(UnitAdderData unitData)
        {
            _currentUnitData = unitData;
        }

        public void GetAllTestTo()
        {
            UnitTestInit.Instance.GetAllTests();
        }

        /// <summary>
        /// Starts a recording by marking the room's first turn and sending a ReinitAfterHash action
        /// that carries the whole room. Stored tests are later rebuilt from that action's Data.
        /// </summary>
        public void StartTestRecord()
        {
            var content = new ReinitParams();

            // GameState.Instance.Random is read before the reinit and written back after it. The
            // random source in place before recording is therefore the one in place afterwards,
            // whatever the reinit does.
            var currentRandom = GameState.Instance.Random;
            (GameState.Instance.CurrentRoom as UnitTestRoom).SetFirstTurn();
            content.Room = GameState.Instance.CurrentRoom;
            content.Random = 3;
            content.UserId = "admin";

            UICanvas.SetActive(true);
            CardCanvas.SetActive(true);
            GameState.Instance.ActionSender.SendAction(ActionType.ReinitAfterHash, Utils.ToJson(content));

            GameState.Instance.Random = currentRandom;

            WorkHUD.SetActive(false);
            IsRecord = true;
            RecordHUD.SetActive(true);
        }

        /// <summary>
        /// Replaces the list content with one button per recorded action. Any action with no entry
        /// in nowResults under its Id gets no button.
        /// </summary>
        public void StopRecord()
        {
            RecordHUD.SetActive(false);
            MapScroll.SetActive(true);
            ReplayHUD.SetActive(true);

            Helper.DeleteAllChild(Content);

            UnitTestActionSender currentActionSender =
                GameState.Instance.ActionSender as UnitTestActionSender;
            foreach (var result in currentActionSender.Results)
            {
                if (currentActionSender.nowResults.ContainsKey(result.Id))
                {
                    GameObject button = Instantiate(ButtonPrefab.gameObject);
                    // Per-iteration copy, so each button opens its own result.
                    UnitTestSaveActionScruct tempRes = result;
                    button.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OpenResult(tempRes, currentActionSender.nowResults[tempRes.Id]);
                    });

                    Helper.GetChildByName(button, "Text").GetComponent<Text>().text =
                        result.ActionType.ToString();
                    button.transform.SetParent(Content.transform, false);
                }
            }
        }

        private void OpenResult(UnitTestSaveActionScruct result, TestStepResult nowResult)
        {
            TurnResultHUD.gameObject.SetActive(true);

            MapScroll.SetActive(false);
            ReplayHUD.SetActive(false);
            TurnResultHUD.Init(result, nowResult);
        }

        /// <summary>
        /// Replays the recorded actions in their stored order through the test action sender.
        /// </summary>
        public void PlayTest()
        {
            UnitTestActionSender currentActionSender =
                GameState.Instance.ActionSender as UnitTestActionSender;
            foreach (var result in currentActionSender.Results)
            {
                (GameState.Instance.ActionSender as UnitTestActionSender).ReplayAction(result);
            }
        }

        public void SaveTest()
        {
            SaveTestHUD.SetActive(true);
        }

        /// <summary>
        /// Sends StartNewRound with Param set to 1.
        /// </summary>
        public void StartNewRound()
        {
            var content = new IntParams();
            content.Param = 1;
            GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, content);
        }

        // Update is called once per frame
        void Update()
        {
            if (_currentUnitData != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Converts the mouse's screen position to a map hex, then adds the unit to the
                    // room and sets up its view.
                    _currentUnitData.UnitHex =
                        MapViewHelper.I.WorldToHex(Input.mousePosition);
                    Debug.LogError(_currentUnitData.UnitHex);

                    GameState.Instance.CurrentRoom.AddUnitToMap(_currentUnitData, true);


                    AnimationViewController.I.SetupSingleUnit(
                        _currentUnitData.UnitDynamic.UniqId);

                    WorkHUD.SetActive(true);
                    // Clearing the pending data stops later clicks from placing the same unit
                    // again.
                    _currentUnitData = null;
                }
            }
        }

        /// <summary>
        /// Every test runs in the single room rebuilt from the first test's reinit data, with the
        /// non-visual view updater. Only each test's action list is swapped per iteration.
        /// </summary>
        public void TestAllTests(List<UnitTest> tests)
        {
            StartScreen.SetActive(false);
            MapScroll.SetActive(false);

            AllTestResultHud.gameObject.SetActive(true);

            // First throws InvalidOperationException if tests is empty or the first test has no
            // ReinitAfterHash action.
            var reinit =
                Utils.DeSerialize<ReinitParams>(tests.First().Actions.First(x => x.ActionType == ActionType.ReinitAfterHash).Data);
            InitRoom(reinit.Room, false);
            
            foreach (var test in tests)
            {
                (GameState.Instance.ActionSender as UnitTestActionSender).Results = test.Actions;
                (GameState.Instance.ActionSender as UnitTestActionSender).AssertAllResults();
                AllTestResultHud.ShowTestResult((GameState.Instance.ActionSender as UnitTestActionSender).AssertAllResults(), test);
            }
        }

        /// <summary>
        /// Lists stored tests as buttons. A button rebuilds the room from its own test's reinit
        /// data, loads that test's actions, computes the current results after the delay and then
        /// shows them through StopRecord.
        /// </summary>
        public void ShowAllTests(List<UnitTest> tests)
        {
            DontDestroyOnLoad(WindowCanvas);

            StartScreen.SetActive(false);
            MapScroll.SetActive(true);
            // Clearing first keeps only one handler, bound to the latest list, when this is called
            // more than once.
            CheckAllTest.onClick.RemoveAllListeners();
            CheckAllTest.onClick.AddListener(() => TestAllTests(tests));
            foreach (UnitTest test in tests)
            {
                GameObject button = Instantiate(ButtonPrefab.gameObject);
                // Per-iteration copy of the test captured by the click lambda.
                var currentTest = test;
                button.GetComponent<Button>().onClick.AddListener(() =>
                {
                    var reinit =
                        Utils.DeSerialize<ReinitParams>(currentTest.Actions.First(x => x.ActionType == ActionType.ReinitAfterHash).Data);
                    InitRoom(reinit.Room);
                    TurnCanvases(true);
                    UICanvas.SetActive(true);

                    CardCanvas.SetActive(true);

                    (GameState.Instance.ActionSender as UnitTestActionSender).Results = currentTest.Actions;

                    Waiter.Instance.Wait(1, delegate
                    {
                        Camera.SetActive(false);
                        GameState.Instance.State = GameState.States.BlockClick;


                        MapViewController.I.gameObject.SetActive(true);
                        MapViewController.I.InitMap();

                        (GameState.Instance.ActionSender as UnitTestActionSender).FillNowResults();

                        // StopRecord clears Content and replaces the test buttons with one button
                        // per action of the chosen test.
                        StopRecord();
                    });
                });

                Helper.GetChildByName(button, "Text").GetComponent<Text>().text = test.TestName;
                button.transform.SetParent(Content.transform, false);
            }
        }
    }
}
