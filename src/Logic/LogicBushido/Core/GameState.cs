/*
 * A lazily created singleton that carries the client's session fields and the game-wide factories,
 * managers and helpers, which other code reaches through GameState.Instance. The room, state, own
 * id and random manager are not stored here. They are forwarded to a GameInfo object, a
 * ClientGameInfo by default, which SetGameInfoController can replace. Map and DynamycMap are both
 * derived from the current room, so a room must be set before they are read. Setting State raises
 * the game state change event.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Conditions;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.BlankClasses;
using Assets.Logic.LogicBushido.BuffView;

namespace Assets.Logic.LogicBushido.Core{
    public class GameState{
        private bool _isView = true;
        public bool IsView
        {
            get
            {
                return _isView;
            }
            set
            {
                _isView = value;
            }
        }
        public enum States{
            WaitingAnotherPlayer,
            ReadyForNewRound,
            MyRound,
            EnemyRound,
            TargetSelect,
            CharInfoShow,
            Pause,
            SearchApponent,
            BlockClick,
            UnitTest,
            Replay,
            None
        }

        /// <summary>
        /// This field is static and public, so one value is shared process-wide and can be
        /// reassigned while the game runs.
        /// </summary>
        public static int GAME_VERSION = 7;

        public List<int> OpenedCampaignDescription = new List<int>();

        public string Token = string.Empty;
        public string Email = string.Empty;

        public bool StartNewRoundShow = true;

        public List<string> SteamFriendsListIDs = new List<string>();

        public string LogInHash = string.Empty;

        private GameState.States _state;

        private Logginer _logginer;
        public Logginer Logginer{
            get{
                return _logginer;
            }
            set{
                _logginer = value;
            }
        }

        public IAchievement Achievement;
        public bool AllDataReady = false;

        /// <summary>
        /// change from other control
        /// </summary>
        private GameInfo _gameInfo;
        public GameState.States State{
            get{
                return _gameInfo.GetState();
            }
            set{
                // The state is logged only when a logger is assigned. The event fires after the
                // new state is stored, so listeners read the new value.
                if (Logger != null){
                    Logger.Log("state - " + value);
                }
                _gameInfo.SetState(value);
                GameEventHolder.Instance.GameStateChange();
            }
        }

        private bool _dailyQuestShowed = false;

        public bool DailyQuestShowed{
            get{
                return _dailyQuestShowed;
            }
            set{
                _dailyQuestShowed = value;
            }
        }

        public RoomBushido CurrentRoom{
            get{ return _gameInfo.GetCurrentRoom();}
            set{_gameInfo.SetCurrentRoom(value);}
        }

        /// <summary>
        /// Read-only here. For a ClientGameInfo the id is empty when Game.I.Me is null.
        /// </summary>
        public string MyId{
            get{ return _gameInfo.GetMyId();}
        }

        /// <summary>
        /// Every get and every set is logged under the "Random" tag, so Logger must be assigned
        /// before this property is used.
        /// </summary>
        public IRandomManager Random{
            get{
                Logger.Log("Random","Get");
                return _gameInfo.GetRandom();
            }
            set{
                Logger.Log("Random", "Set");
                _gameInfo.SetRandom(value);
            }
        }

        /// <summary>
        /// Looks up the static map in Game.I.Maps by the MapDataId of the current room's map. This
        /// property and DynamycMap both read CurrentRoom through Instance.
        /// </summary>
        public MapStatic Map{
            get{return Game.I.Maps.Maps[GameState.Instance.CurrentRoom.GetMap().MapDataId]; }
        }

        public MapData DynamycMap{
            get { return GameState.Instance.CurrentRoom.GetMap(); }
        }
        public CreateRoomData RoomData;
        public PlayerLeaveInfo LeaveInfo;

        public IInstanceHelper InstanceHelper;

        public SinglePlayerActions SinglePlayerActions;

        public IHistoryManager HistoryManager;

        public ILogger Logger;

        public IReportValidation ValidatorReporter;

        public IActionSender ActionSender;

        public ViewUpdater ViewUpdater;

        public string Localization;

        /// <summary>
        /// The order matters here. _gameInfo is created first because the State assignment below
        /// forwards to it and raises GameStateChange, and with _gameInfo null that call would
        /// throw. Logger is still null at that point, so the initial state is not logged.
        /// </summary>
        protected GameState(){
            _gameInfo = new ClientGameInfo();
            LeaveInfo = new PlayerLeaveInfo();
            HistoryManager = new GameHistoryManager();
            Achievement = new EmptyAchievement();
            InstanceHelper = new BlankInstanceHelper();
            State = GameState.States.WaitingAnotherPlayer;
            Localization = "ru";

            ActionFactory = new GameActionFactory();
            TargeterFactory = new UnitTargeterFactory();
            ConditionFactory = new ConditionFactory();
            BuffViewDeleteConditionChecker = new BuffViewDeleteConditionChecker();

            Token = string.Empty;

            LogInHash = "LOGIN_HASH_PLACEHOLDER";
        }

        private static GameState _instance;

        public ICampaign CampainController;

        public BuffViewDeleteConditionChecker BuffViewDeleteConditionChecker;

        public ActionFactory ActionFactory;

        public TargeterFactory TargeterFactory;

        public EmitController Emiter;

        public ConditionFactory ConditionFactory;

        /// <summary>
        /// Replaces the info object, so CurrentRoom, State, MyId and Random then read from and
        /// write to the new one. Values held by the old object are not copied over.
        /// </summary>
        public void SetGameInfoController(GameInfo gi){
            _gameInfo = gi;
        }

        public static GameState Instance
        {
            // Created on first access through ??. The constructor is protected, so this property
            // is how outside code gets the instance.
            get{ return _instance ?? (_instance = new GameState()); }
        }

        /// <summary>
        /// Asks the current room for the enemy id, so a room must be set.
        /// </summary>
        public string EnemyId{
            get{ return CurrentRoom.GetEnemyId(); }
        }

        public bool IsSinglePlayer;
    }
}
