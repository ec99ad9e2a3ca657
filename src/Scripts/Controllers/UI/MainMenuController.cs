/*
 * Runs the main menu's three side-by-side screens (Shop, Main, Collection) by sliding a camera
 * transform along X with DOTween. Each switch also sets which tab button is on, cross-fades the
 * shop button images and decides whether lobby clicks are blocked. Start fills in tooltip data,
 * sizes the side shadows and creates the audio sources. It then restores the last saved screen
 * when the server socket is open and opens Shop otherwise. SwitchScreen is the only method that
 * sets CurrentScreen and saves it, and the button handlers, drag-driven left/right switching and
 * startup all go through it. OnPlayClick checks that a warband has units and then starts the
 * opponent search.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Steam;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Scripts.Controllers.UI
{
    public class MainMenuController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to run Awake is the one MenuScreensController and
        /// other scripts reach.
        /// </summary>
        public static MainMenuController I { get; private  set; }
        #region Inspector variables

        public Image BlockScreen;
        public Transform Map;
        public Transform Camera;
        public RectTransform LeftShadow;
        public RectTransform RightShadow;
        public Transform BottomControllsRoot;
        public Transform SettingRoot;
        public Transform TopRightButtonRoot;
        public Transform ReviewRoot;
        public Transform Indicators;
        public Transform DecorRoot;
        public Transform PlayerLevel;
        public Transform CampaignScrollButton;
        public ShoopController ShopController;
        public SteamFriendsController SteamFriendWindow;
        /// <summary>
        /// True while decor and controls are on screen; ToggleControlls takes its move direction
        /// from it and then flips it.
        /// </summary>
        [Header("Control & Decor Section")]
        private bool _isOn = true;

        public Image NormalCollectButton;
        public Image CollectButton;
        public Image SkirmishButton;
        public Image CampaignButton;
        [Header("Buttons Section")]
        public float FadeTime = 1f;
        public ScreenSwitchButtonController ShopButtonController;
        public ScreenSwitchButtonController MainButtonController;
        public ScreenSwitchButtonController CollectionButtonController;
        public Transform CollectionLabels;
        /// <summary>
        /// The three label Y values are read once in Start from the labels' starting local
        /// positions.
        /// </summary>
        float _collectionLabelsY;
        public Transform SkirmishLabels;
        float _skirmishLabelsY;
        public Transform CampaignLabels;
        float _campaignLabelsY;
        private CanvasGroup _shopNormalCanvasGroup;
        private CanvasGroup _shopSelectCanvasGroup;
        public Button SkirmishB;
        bool _isPlayerLevelShow = false;

        private int _offset = 12;
        public float ScreenSwitchSpeed = 1f;

        /// <summary>
        /// Screens that get the dimmed BlockScreen overlay while the server connection is closed;
        /// Shop is not listed, so it stays undimmed offline.
        /// </summary>
        private List<MenuScreenE> _blockedScreens = new List<MenuScreenE> { MenuScreenE.Collection, MenuScreenE.Main };

        public MenuScreenE CurrentScreen { get; private set; }

        /// <summary>
        /// The order is a contract: Shop=0, Main=1, Collection=2 from left to right.
        /// SwitchToLeftScreen/SwitchToRightScreen step by ±1, and the PlayerPrefs default of 1
        /// means Main, so reordering breaks both.
        /// </summary>
        public enum MenuScreenE
        {
            Shop,
            Main,
            Collection
        }
        #endregion

        #region Nonviewable variables

        [Header("Screen Section")]
        public MenuScreenE StartupScreen;

        public Transform CollectionRoot;
        public Transform MainRoot;
        public Transform ShopRoot;

        public GameObject MenuUI;
        [HideInInspector]
        public bool Animated = true;

        [HideInInspector]
        public bool MoveCamera = false;

        #endregion

        private GameAudioSourceController _gameAudioSourceController;
        private GameAudioSourceController _mainMenuBakcMusic;
        private GameAudioSourceController _mainMenuAmbient;
        private GameAudioSourceController _rollBoard;
        #region Tutorial
        public TooltipTarget TutorialTooltip;
        public TooltipTarget MainCampaingTooltip;
        public TooltipTarget SecondCampaingTooltip;
        public TooltipTarget SurvivalPVEEvent;
        public TooltipTarget PVEEventCastleCapture;
        public TooltipTarget PVEEventNinja;

        public TooltipTarget CasualGameModeTooltip;
        public TooltipTarget NormalGameModeTooltip;
        public TooltipTarget FriendGameModeTooltip;
        #endregion
        #region Start/awake

        private void Awake()
        {
            // Assigned in Awake so that other scripts' Start methods can already use I.
            I = this;
        }


        // Use this for initialization
        public void Start()
        {
            // Tooltip targets get their data before anything can show them: fixed numbers for the
            // campaign and event tooltips, and the BattleType each game-mode tooltip stands for.
            TutorialTooltip.Data = Game.I.Config.TutorialCampaignId;
            MainCampaingTooltip.Data = 1;
            SecondCampaingTooltip.Data = 2;
            SurvivalPVEEvent.Data = 3;
            PVEEventCastleCapture.Data = 4;
            PVEEventNinja.Data = 5;

            CasualGameModeTooltip.Data = BattleType.Casual;
            NormalGameModeTooltip.Data = BattleType.Skirmish;
            FriendGameModeTooltip.Data = BattleType.Friend;


            // dangerZone is how much wider than tall the screen is. For example, 1920x1080 gives
            // 840, so each shadow becomes 1008 wide. Square or portrait screens keep the shadows'
            // authored widths.
            float dangerZone = Screen.width- Screen.height;
            if(dangerZone > 0)
            {
                LeftShadow.sizeDelta = new Vector2(dangerZone * 1.2f, LeftShadow.sizeDelta.y);
                RightShadow.sizeDelta = new Vector2(dangerZone * 1.2f, RightShadow.sizeDelta.y);
            }
            _collectionLabelsY = CollectionLabels.localPosition.y;
            _skirmishLabelsY = SkirmishLabels.localPosition.y;
            _campaignLabelsY = CampaignLabels.localPosition.y;

            // Each sound gets its own GameAudioSourceController component, so each keeps its own
            // clip and play mode.
            _gameAudioSourceController = gameObject.AddComponent<GameAudioSourceController>();
            _gameAudioSourceController.Init("click_menu_button", AudioType.EffectOnce);

            _rollBoard = gameObject.AddComponent<GameAudioSourceController>();
            _rollBoard.Init("board_rolls", AudioType.EffectOnce);

            // Init's return value is stored directly, so Init hands back the controller it
            // configured.
            _mainMenuBakcMusic = gameObject.AddComponent<GameAudioSourceController>().Init("menu", AudioType.BackGroundLoop);
            _mainMenuAmbient = gameObject.AddComponent<GameAudioSourceController>().Init("ambient_menu", AudioType.EffectLoop);

            _mainMenuBakcMusic.Play();
            _mainMenuAmbient.Play();
            // These canvas groups belong to the two shop button images that SwitchScreen
            // cross-fades.
            _shopNormalCanvasGroup = NormalCollectButton.GetComponent<CanvasGroup>();
            _shopSelectCanvasGroup = CollectButton.GetComponent<CanvasGroup>();
            // SkirmishB is wired in code to the same handler as the Main tab: a click sound, then
            // an animated switch to Main.
            SkirmishB.onClick.AddListener(OnMainPageButtonClick);

            // When connected, the saved screen is restored, with 1 (Main) used if no key exists.
            // An unknown saved value such as 7 fails IsDefined and falls back to Main. useAnim is
            // false, so the camera snaps and no roll sound or event fires.
            if (SocketConnection.Instance.ConnectionWithServerOpen)
            {
                var screen = (MenuScreenE)PlayerPrefs.GetInt("ActiveScreen", 1);
                if (!(System.Enum.IsDefined(typeof(MenuScreenE), screen)))
                {
                    screen = MenuScreenE.Main;
                }
                SwitchScreen(screen, false);

            }
            else
            {
                SwitchScreen(MenuScreenE.Shop, false);
            }
        }

        /// <summary>
        /// Shows at most one startup window. The pass tutorial notification wins while that action
        /// exists and is not done. Otherwise the daily quest window opens, once per GameState,
        /// because the flag is set after showing it.
        /// </summary>
        public void ShowStartControlls()
        {
            if (AccountAction.Exists(AccountAction.Type.ViewPassTutorial) && !AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewPassTutorial))
            {
                WindowManager.Instance.Load(WindowManager.WindowName.TutorialNotification);
                TutorNotifWindowController.Instance.Show();
            }
            else if (!GameState.Instance.DailyQuestShowed)
            {
                WindowManager.Instance.Load(WindowManager.WindowName.DailyQuest);
                DailyQuestWindowController.Instance.Show();
                GameState.Instance.DailyQuestShowed = true;
            }
        }

        /// <summary>
        /// The null check matters because Unity calls OnEnable before Start on first activation,
        /// before the music source has been created.
        /// </summary>
        void OnEnable()
        {
            if (_mainMenuBakcMusic != null) _mainMenuBakcMusic.Play();
        }

        void OnDisable()
        {
            _mainMenuBakcMusic.Stop();
        }
        #endregion

        #region Buttons events
        /// <summary>
        /// Tab handlers play the click sound and then switch with animation, so a switch to a
        /// different screen also plays the board roll.
        /// </summary>
        public void OnShopPageButtonClick()
        {
            _gameAudioSourceController.Play();
            SwitchScreen(MenuScreenE.Shop);
        }

        public void OnMainPageButtonClick()
        {
            _gameAudioSourceController.Play();
            SwitchScreen(MenuScreenE.Main);
        }

        public void OnCollectionPageButtonClick()
        {
            _gameAudioSourceController.Play();
            SwitchScreen(MenuScreenE.Collection);
        }

        #endregion


        #region Main segment
        /// <summary>
        /// Tweens the camera back to the current screen's resting X, for example after a drag too
        /// short to switch. The ±256 offsets must match the ones in SwitchScreen, or snapping back
        /// and switching will land in different places. DOKill first stops any camera tween still
        /// running.
        /// </summary>
        public void ResetCameraPosition()
        {
            float moveTo = 0;
            Camera.DOKill();
            switch (CurrentScreen)
            {
                case MenuScreenE.Shop:
                    moveTo = ShopRoot.localPosition.x + 256;
                    break;
                case MenuScreenE.Main:
                    moveTo = MainRoot.localPosition.x;
                    break;
                case MenuScreenE.Collection:
                    moveTo = CollectionRoot.localPosition.x - 256;
                    break;
                default:
                    break;
            }
            Camera.DOLocalMoveX(moveTo, ScreenSwitchSpeed);
        }

        /// <summary>
        /// The Focus methods move the camera to fixed offsets without changing CurrentScreen; a
        /// later ResetCameraPosition or SwitchScreen brings it back.
        /// </summary>
        public void FocusOnUnits()
        {
            Camera.DOLocalMoveX(CollectionRoot.localPosition.x - 120, ScreenSwitchSpeed);
        }

        public void FocusOnCampaignMap()
        {
            Camera.DOLocalMoveX(MainRoot.localPosition.x + 150, ScreenSwitchSpeed);
        }

        public void FocusOnCards()
        {
            Camera.DOLocalMoveX(CollectionRoot.localPosition.x + 1000, ScreenSwitchSpeed);
        }
        #region VISUAL SETTINGS
        public void ToggleControlls()
        {
            // dir is 1 when the controls are hidden and -1 when they are shown. Every root moves
            // with this sign, except the bottom controls, which use -2 times it.
            int dir = !_isOn ? 1 : -1;
            DecorRoot.MoveYOnSize(dir, 0.5f);
            BottomControllsRoot.MoveYOnSize(dir * -2, 0.5f);
            SettingRoot.MoveXOnSize(dir, 0.5f);
            TopRightButtonRoot.MoveXOnSize(dir, 0.5f, 200);
            ReviewRoot.MoveXOnSize(dir, 0.5f);
            CampaignScrollButton.MoveYOnSize(dir, 0.5f);
            
            _isOn = !_isOn;
        }

        public void ShowCampaignScrollButton(bool show)
        {
        }
        #endregion
        /// <summary>
        /// The overlay fades to 0.7 alpha over 1s when offline and the target is in
        /// _blockedScreens, and otherwise fades to 0. The roll sound and GameEventHolder event fire
        /// only for an animated change to a different screen.
        /// </summary>
        public void SwitchScreen(MenuScreenE newScreen, bool useAnim = true)
        {
            if (!SocketConnection.Instance.ConnectionWithServerOpen && _blockedScreens.Contains(newScreen))
            {
                BlockScreen.DOFade(0.7f, 1f);
            }
            else
            {
                BlockScreen.DOFade(0f, 1f);
            }

            if (useAnim && CurrentScreen != newScreen)
            {
                _rollBoard.Play();
                GameEventHolder.Instance.SwitchScreen((int)newScreen);
            }
            CurrentScreen = newScreen;

            // The screen is saved at once with Save, so the next Start can restore it.
            PlayerPrefs.SetInt("ActiveScreen", (int)CurrentScreen);
            PlayerPrefs.Save();
            // Each case sets the camera target, the shop button fade, exactly one tab IsOn and the
            // lobby click blocking.
            float moveTo;

            switch (CurrentScreen)
            {
                case MenuScreenE.Shop:
                    // Shop sits 256 right of its root and Collection 256 left of its root; Main is
                    // centered. For example, ShopRoot at x=-2000 puts the camera at -1744.
                    moveTo = ShopRoot.localPosition.x + 256;

                    ShowCampaignScrollButton(true);
                    // The selected image fades in over FadeTime while the normal one fades out in
                    // half that time, for example 1s and 0.5s.
                    _shopSelectCanvasGroup.DOFade(1, FadeTime);
                    _shopNormalCanvasGroup.DOFade(0, FadeTime / 2);
                    CollectionButtonController.IsOn = false;
                    MainButtonController.IsOn = false;
                    ShopButtonController.IsOn = true;

                    if (useAnim)
                    {
                        Camera.DOLocalMoveX(moveTo, ScreenSwitchSpeed);
                    }
                    else
                    {
                        // Without animation the camera jumps, with Y reset to 0 and Z fixed at
                        // -100.
                        Camera.localPosition = new Vector3(moveTo, 0, -100);
                    }

                    // LobbyController may not exist yet, so it is null-checked. Only Shop blocks
                    // lobby clicks; the other screens unblock them.
                    if (LobbyController.I != null)
                    {
                        LobbyController.I.BlockClicks = true;
                    }
                    break;

                case MenuScreenE.Collection:

                    ShowCampaignScrollButton(false);
                    moveTo = CollectionRoot.localPosition.x - 256;
                    _shopSelectCanvasGroup.DOFade(0, FadeTime);
                    _shopNormalCanvasGroup.DOFade(1, FadeTime / 2);

                    CollectionButtonController.IsOn = true;
                    MainButtonController.IsOn = false;
                    ShopButtonController.IsOn = false;

                    if (useAnim)
                        Camera.DOLocalMoveX(moveTo, ScreenSwitchSpeed).OnComplete(() =>
                        {
                        });
                    else
                    {
                        Camera.localPosition = new Vector3(moveTo, 0, -100);
                    }

                    if (LobbyController.I != null)
                    {
                        LobbyController.I.BlockClicks = false;
                    }
                    break;

                case MenuScreenE.Main:
                    moveTo = MainRoot.localPosition.x;
                    ShowCampaignScrollButton(false);
                    _shopSelectCanvasGroup.DOFade(0, FadeTime);
                    _shopNormalCanvasGroup.DOFade(1, FadeTime / 2);

                    CollectionButtonController.IsOn = false;
                    MainButtonController.IsOn = true;
                    ShopButtonController.IsOn = false;

                    if (useAnim)
                    {
                        Camera.DOLocalMoveX(moveTo, ScreenSwitchSpeed);
                    }
                    else
                    {
                        Camera.localPosition = new Vector3(moveTo, 0, -100);
                    }

                    if (LobbyController.I != null)
                    {
                        LobbyController.I.BlockClicks = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Relies on the enum order. For example, Collection (2) minus 1 gives Main. Shop is the
        /// leftmost screen, so nothing happens there.
        /// </summary>
        internal void SwitchToLeftScreen()
        {
            if (CurrentScreen != MenuScreenE.Shop)
            {
                SwitchScreen(CurrentScreen - 1);
            }
        }

        /// <summary>
        /// Mirrors SwitchToLeftScreen; Collection is the rightmost screen, so nothing happens
        /// there.
        /// </summary>
        internal void SwitchToRightScreen()
        {
            if (CurrentScreen != MenuScreenE.Collection)
            {
                SwitchScreen(CurrentScreen + 1);
            }
        }

        #endregion

        #region Play

        /// <summary>
        /// battleType is the int of BattleType so it can be bound from a button in the Inspector.
        /// Arena checks the arena warband; every other type checks the lobby's selected warband.
        /// </summary>
        public void OnPlayClick(int battleType)
        {
            // An empty warband shows a localized dialog and returns before any state changes or
            // the search begins.
            _gameAudioSourceController.Play();

            if (battleType == (int)BattleType.Arena)
            {
                if (Game.I.Me.ArenaWarband.UniqId.Count == 0)
                {
                    WindowController.I.Show(Helper.GetLocalizationString("loc_no_units_title"), Helper.GetLocalizationString("loc_no_units_text"));
                    return;
                }
            }
            else
            {
                // Assumes LobbyController.I exists for every type other than Arena.
                if (LobbyController.I.SelectedWarband.UniqId.Count == 0)
                {
                    WindowController.I.Show(Helper.GetLocalizationString("loc_no_units_title"), Helper.GetLocalizationString("loc_no_units_text"));
                    return;
                }
            }

            // The state is set to searching before the loader appears. The loader's cancel button
            // calls StopSearchGame, and FindGame sends the cast battle type.
            GameState.Instance.State = GameState.States.SearchApponent;

            _gameAudioSourceController.Play();
            LoaderController.I.StartLoad(LoaderController.TypeLoad.SEARCH_OPPONENT);
            LoaderController.I.SetCancelButtonClick(() =>
            {
                GameState.Instance.Emiter.StopSearchGame();
            });

            GameState.Instance.Emiter.FindGame((BattleType)battleType);
        }
        #endregion
        public void FriendOpen()
        {
            SteamFriendWindow.Show();
        }

        /// <summary>
        /// Loads the arena rating window through WindowManager and then shows it through its static
        /// Instance.
        /// </summary>
        public void OpenArenaRating()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.ArenaRatingWindow);
            ArenaRatingController.Instance.Show();
        }
    }
}
