using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Bot;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Validator;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Data;
using Assets.Scripts.Single;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// The view of a headless battle: the validator's view that also plays, one per frame and main queue
    /// first (as AnimationViewController does), the client animations that drive the game on
    /// (EndRoundNo, StartNewRound, StartNewTurn, CheckSingleCondition, EndCampaignMap, EndBattle, pause),
    /// built by the client's AnimationFactory; and runs the mission script on CheckSinglePlayerCondition
    /// as GameViewUpdater does while a battle view exists. Every animation type is recorded.
    /// </summary>
    public class HeadlessView : ValidatorViewUpdater, ViewUpdater
    {
        static readonly HashSet<AnimationType> Played = new HashSet<AnimationType>
        {
            AnimationType.EndRoundNo, AnimationType.StartNewRound, AnimationType.StartNewTurn,
            AnimationType.CheckSingleCondition, AnimationType.EndCampaignMap, AnimationType.EndBattle,
            AnimationType.PauseGame, AnimationType.UnPauseGame
        };

        readonly IAnimationFactory _factory = new AnimationFactory();
        readonly List<IAnimation> _main = new List<IAnimation>();
        readonly List<IAnimation> _second = new List<IAnimation>();
        public readonly List<AnimationType> Animations = new List<AnimationType>();
        public readonly List<object[]> Params = new List<object[]>();
        public int SurrenderCalls;

        public new void AddAnimation(AnimationType type, object p1 = null, object p2 = null, object p3 = null, object p4 = null)
        {
            Animations.Add(type);
            Params.Add(new[] { p1, p2, p3, p4 });
            if (Played.Contains(type)) _main.Add(_factory.GetAnimation(type, p1, p2, p3, p4));
        }

        public new void AddAnimationSecond(AnimationType type, object p1 = null, object p2 = null, object p3 = null, object p4 = null)
        {
            Animations.Add(type);
            Params.Add(new[] { p1, p2, p3, p4 });
            if (Played.Contains(type)) _second.Add(_factory.GetAnimation(type, p1, p2, p3, p4));
        }

        public new void CheckSinglePlayerCondition()
        {
            if (GameState.Instance.CurrentRoom != null) GameState.Instance.CurrentRoom.CheckSingleCondition();
        }

        public new void Surrender()
        {
            SurrenderCalls++;
        }

        public bool Idle => _main.Count == 0 && _second.Count == 0;

        public void Clear()
        {
            _main.Clear();
            _second.Clear();
        }

        /// <summary>Plays the next queued animation, if any (errors are logged, as the client does).</summary>
        public void PlayNext()
        {
            var queue = _main.Count > 0 ? _main : _second;
            if (queue.Count == 0) return;
            var anim = queue[0];
            queue.RemoveAt(0);
            try
            {
                anim.Play(null);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public int Count(AnimationType type) => Animations.Count(x => x == type);
    }

    /// <summary>Plays the view's animations on the frames, as the battle scene's AnimationViewController does.</summary>
    public class AnimationPlayer : MonoBehaviour
    {
        public HeadlessView View;
        public RecordingActionFactory Actions;

        private void Update()
        {
            if (GameState.Instance.CurrentRoom == null) return;
            View.PlayNext();
        }
    }

    /// <summary>The logic part of the battle scene's InitRoom.Start for a single-player room.</summary>
    public class HeadlessInitRoom : MonoBehaviour
    {
        private void Start()
        {
            var room = GameState.Instance.CurrentRoom as SinglePlayerRoom;
            if (room == null) return;
            room.SetUnitDirections();
            room.SetCustomAnimators();
            GameState.Instance.ViewUpdater.CheckSinglePlayerCondition();
        }
    }

    /// <summary>The human side: on its turn, with nothing left to animate, it makes one move per frame.</summary>
    public class HeadlessPlayer : MonoBehaviour
    {
        public Func<RoomBushido, bool> Act;

        private void Update()
        {
            var room = GameState.Instance.CurrentRoom;
            var view = GameState.Instance.ViewUpdater as HeadlessView;
            if (Act == null || room == null || view == null || !view.Idle || !room.IsGameStarted || room.BattleFinished) return;
            if (GameState.Instance.State == GameState.States.Pause || !room.IsMyTurn()) return;
            Act(room);
        }
    }

    /// <summary>
    /// The game's action factory, recording each action that is really played (not the AI's trial runs, which
    /// run under the validator's view) with the id of the side that played it.
    /// </summary>
    public class RecordingActionFactory : ActionFactory
    {
        readonly ActionFactory _inner;
        public readonly List<Tuple<ActionType, string, string>> Played = new List<Tuple<ActionType, string, string>>();

        public RecordingActionFactory(ActionFactory inner) { _inner = inner; }

        public BushidoAction GetAction(ActionType type, object data, ActionServiceParams asParams = null)
        {
            if (GameState.Instance.ViewUpdater is HeadlessView)
                Played.Add(Tuple.Create(type, GameState.Instance.CurrentRoom?.GetSelectedUnit?.OwnerId,
                    data == null ? null : data as string ?? Assets.Logic.LogicBushido.Tools.Utils.ToJson(data)));
            return _inner.GetAction(type, data, asParams);
        }

        public int Count(ActionType type, string owner = null) => Played.Count(x => x.Item1 == type && (owner == null || x.Item2 == owner));
    }

    /// <summary>An emitter that records what the game sends to the server (nothing is sent).</summary>
    public class RecordingEmitter : EmptyEmitter, EmitController
    {
        public readonly List<RoomBushido.SingleGameData> CampaignProgress = new List<RoomBushido.SingleGameData>();
        public readonly List<Tuple<int, int, CampaignSaveStruct>> CampaignStates = new List<Tuple<int, int, CampaignSaveStruct>>();
        public readonly List<int> CampaignResets = new List<int>();
        public readonly List<int> CampaignStateRemovals = new List<int>();
        public readonly List<AchievementStats> AchievementStats = new List<AchievementStats>();
        public int FinishBattleCalls;

        public new void SaveCampaignProgress(RoomBushido.SingleGameData roomData) { CampaignProgress.Add(roomData); }
        public new void SaveCampaignState(int campaignId, int missionId, CampaignSaveStruct state) { CampaignStates.Add(Tuple.Create(campaignId, missionId, state)); }
        public new void ResetCampaignProgress(int campaignId) { CampaignResets.Add(campaignId); }
        public new void RemoveCampaignState(int campaignId) { CampaignStateRemovals.Add(campaignId); }
        public new void ChangeAchievementStat(AchievementStats stats) { AchievementStats.Add(Utils.Clone(stats)); }
        public new void FinishBattle() { FinishBattleCalls++; }

        static class Utils
        {
            public static AchievementStats Clone(AchievementStats s) =>
                Assets.Logic.LogicBushido.Tools.Utils.FromJson<AchievementStats>(Assets.Logic.LogicBushido.Tools.Utils.ToJson(s));
        }
    }

    /// <summary>
    /// A campaign session as the client runs it: the headless set-up (Headless.Start) plus the client's
    /// campaign parts: ClientCampaignController as the ICampaign, CampaignController (the campaign screen)
    /// and WindowController on plain objects with blank placeholders, the file database under a folder of
    /// the session (UNITY_PERSISTENT_DATA_PATH), a recording emitter, and a "Game" scene whose roots are the
    /// headless view, its animation player, InitRoom's logic and the human player. It loads none of the
    /// host's scenes (no login, no menu), hence its own copies of the campaign screen and the window layer;
    /// the client's campaign screen is the Menu scene's (FollowedTests).
    /// </summary>
    public sealed class CampaignSession : IDisposable
    {
        public readonly string Folder;
        public readonly bool OwnsFolder;

        public HeadlessView View;
        public RecordingActionFactory Actions;
        public RecordingEmitter Emitter;
        public Headless.TestLogger Logger;
        public HeadlessPlayer Player;
        public Func<RoomBushido, bool> Strategy;
        public readonly List<string> EngineErrors = new List<string>();
        readonly TextWriter _oldOut;
        readonly string _oldPersistent, _oldData;

        public CampaignSession(string folder = null)
        {
            OwnsFolder = folder == null;
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "campaign-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            _oldPersistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            _oldData = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Headless.Root, "data"));
            _oldOut = Console.Out;
            Console.SetOut(new EngineLog(this, _oldOut));

            Headless.Start();
            var gs = GameState.Instance;
            Logger = (Headless.TestLogger)gs.Logger;
            gs.InstanceHelper = new GameInstanceHelper();
            Service.Instance.InitFields();
            gs.Emiter = Emitter = new RecordingEmitter();
            gs.CampainController = new ClientCampaignController();
            SceneManager.SceneBuilder = BuildScene;
            BuildCampaignScreen();
        }

        /// <summary>
        /// The campaign screen: CampaignController with blank placeholders; and the window layer that stays
        /// across scenes (WindowController, which the end of a lost mission shows again).
        /// </summary>
        void BuildCampaignScreen()
        {
            var wcGo = new GameObject("WindowController");
            wcGo.SetActive(false);
            var wc = wcGo.AddComponent<WindowController>();
            var windowParent = new GameObject("WindowParent");
            windowParent.AddComponent<Image>();
            wc.Window = new GameObject("Window");
            wc.Window.transform.SetParent(windowParent.transform);
            windowParent.transform.SetParent(wcGo.transform);
            GameObject.DontDestroyOnLoad(wcGo);
            wcGo.SetActive(true);
            BuildCampaignController();
        }

        void BuildCampaignController()
        {
            var ccGo = new GameObject("CampaignController");
            ccGo.SetActive(false);
            var cc = ccGo.AddComponent<CampaignController>();
            cc.Unit = new GameObject("Unit").transform;
            cc.DynamicObjects = new GameObject("DynamicObjects").transform;
            cc.CoinsGO = new GameObject("CoinsGO");
            cc.CoinsCount = new GameObject("CoinsCount").AddComponent<Text>();
            cc.OpenWarbandButton = new GameObject("OpenWarbandButton");
            cc.ChangeDiferentButton = new GameObject("ChangeDiferentButton");
            cc.RefreshCampaignButton = new GameObject("RefreshCampaignButton");
            cc.ChangeDiferentButtons = new List<GameObject> { new GameObject("Easy"), new GameObject("Normal"), new GameObject("Hard"), new GameObject("Insane") };
            cc.CampaignBack = new GameObject("CampaignBack").AddComponent<Image>();
            cc.CampignNameText = new GameObject("CampignNameText").AddComponent<Text>();
            cc.CampaignViewer = ccGo.AddComponent<Animator>();
            cc.ReplayIcon = new GameObject("ReplayIcon");
            ccGo.SetActive(true);
        }

        /// <summary>The roots of the "Game" scene.</summary>
        void BuildScene(string scene)
        {
            if (scene == "Menu") BuildCampaignController();
            if (scene != "Game") return;
            View = new HeadlessView();
            GameState.Instance.ViewUpdater = View;
            GameState.Instance.ActionFactory = Actions = new RecordingActionFactory(GameState.Instance.ActionFactory);
            var go = new GameObject("GameScene");
            go.AddComponent<AnimationPlayer>().View = View;
            go.AddComponent<HeadlessInitRoom>();
            Player = go.AddComponent<HeadlessPlayer>();
            Player.Act = Strategy;
        }

        /// <summary>
        /// The player opens the campaign's scroll, then starts a mission the way CampaignController.StartMission
        /// does past its loading screen (which needs the menu scene's UI): the client's SinglePlayerActionController
        /// runs the mission's actions, and StartSingleMap starts it.
        /// </summary>
        public void StartMission(int campaignId, int mission)
        {
            // Back from a battle, the menu scene (with the campaign screen) is loaded first.
            if (CampaignController.I == null)
            {
                SceneManager.LoadScene("Menu");
                FrameRunner.Step();
            }
            // As the campaign screen reopens the last scroll (the button's first-time event description
            // window is a menu-scene window).
            CampaignController.I.ShowCampaignScroll(campaignId, false);
            GameState.Instance.SinglePlayerActions = new SinglePlayerActionController();
            GameController.ExecuteAction(ActionType.StartSingleMap, mission);
        }

        /// <summary>
        /// What the server's answer to a finished mission leads to on the client (EventHandler queues
        /// EndCampaignMap): the battle map is left.
        /// </summary>
        public bool LeaveFinishedMission()
        {
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.EndCampaignMap);
            return RunUntil(() => GameState.Instance.CurrentRoom == null, 100);
        }

        /// <summary>Steps frames of <paramref name="dt"/> seconds until done; false if maxFrames ran out.</summary>
        public bool RunUntil(Func<bool> done, int maxFrames = 20000, float dt = 0.5f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                FrameRunner.Step(dt);
                if (GameState.Instance.CurrentRoom is SinglePlayerRoom room) LastRoom = room;
            }
            return done();
        }

        /// <summary>The battle's room (the computer's turns put a copy of it in place), or the last one once it is left.</summary>
        public SinglePlayerRoom Room => GameState.Instance.CurrentRoom as SinglePlayerRoom ?? LastRoom;
        public SinglePlayerRoom LastRoom;

        /// <summary>Exceptions the engine stand-in caught and logged, and the ones the code logged itself.</summary>
        public List<string> Errors => EngineErrors.Concat(Logger.Exceptions).ToList();

        public void Dispose()
        {
            Console.SetOut(_oldOut);
            FrameRunner.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _oldPersistent);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", _oldData);
            if (OwnsFolder)
            {
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        /// <summary>Keeps the exceptions that the engine stand-in writes to the console.</summary>
        sealed class EngineLog : TextWriter
        {
            readonly CampaignSession _s;
            readonly TextWriter _inner;
            public EngineLog(CampaignSession s, TextWriter inner) { _s = s; _inner = inner; }
            public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
            public override void Write(char value) { }
            public override void WriteLine(string value)
            {
                if (value != null && value.StartsWith("Exception: ")) _s.EngineErrors.Add(value);
            }
        }
    }
}
