/*
 * A singleton loading overlay survives scene loads and shows a title, cursor, optional background
 * and blur for each kind of wait, then hides itself. StartLoad picks the mode and sets the
 * visuals. Update polls by mode: in START it logs in once the socket connection is open, and in
 * MAIN_MENU_LOAD it hides once the menu is ready. A 1.5-second window that starts after the blur
 * is enabled blocks polling, and any Hide call made during it is deferred until it ends. SuperHide
 * tears everything down and runs a one-shot callback.
 */
using System;
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Loader
{
    public class LoaderController : MonoBehaviour
    {
        /// <summary>
        /// Update reacts only to START and MAIN_MENU_LOAD; other modes just set title text and
        /// position, and wait for an outside Hide.
        /// </summary>
        public enum TypeLoad
        {
            START, SEARCH_OPPONENT, LOADING, MAIN_MENU_LOAD, LOADING_WITH_FIREND,
            WAIT_LOAD_OPPONENT, WAIT_RE_ROLL, WAIT_FINISH_BATTLE, WAIT_REPLAY, RECONNECT
        }

        public GameObject LoaderRoot;
        public GameObject ParentLoader;
        public GameObject StartContent;
        public GameObject Cursor;
        public Text TitleText;
        public Transform Target;
        public float MaxValue;
        public float Speed;
        public Button CancelSearchButton;

        private Tweener _tween;
        private bool _dataIsLoaded;
        /// <summary>
        /// Set by START, MAIN_MENU_LOAD or SetWithBackGround, and cleared only in SuperHide. Other
        /// modes leave a value set earlier in place, so a background requested before StartLoad is
        /// still shown.
        /// </summary>
        private bool _withBackground;
        /// <summary>
        /// True while the post-blur window runs; Update skips its polling and Hide defers during
        /// it.
        /// </summary>
        private bool _timeOuted;
        /// <summary>
        /// Records a Hide that arrived during the window, so the coroutine can replay it.
        /// </summary>
        private bool _needHide;
        /// <summary>
        /// One-shot callback, invoked and cleared by SuperHide.
        /// </summary>
        private Action _actionAfterHide;

        /// <summary>
        /// Used only for START; every other mode uses NormalTweenerPosition for ParentLoader.
        /// </summary>
        public Vector2 StartTweenerPosition;
        public Vector2 NormalTweenerPosition;

        [HideInInspector]
        public bool IsShow;

        /// <summary>
        /// Defaults to START, the first enum member, so Start() runs the START mode unless
        /// StartLoad was called earlier.
        /// </summary>
        private TypeLoad _typeLoad;

        public TypeLoad TypeLoading
        {
            get { return _typeLoad; }
        }

        /// <summary>
        /// Assigned in Awake, so the instance that woke most recently wins.
        /// </summary>
        public static LoaderController I { get; private set; }

        private void Awake()
        {
            I = this;
            // Keeping LoaderRoot across scene loads lets the overlay cover scene transitions.
            DontDestroyOnLoad(LoaderRoot);
        }

        public void Start()
        {
            try
            {
                // Update's START branch calls LogIn on this, so it must be set before the first
                // frame.
                GameState.Instance.Logginer = new AndroidLogInController();
                StartLoad(_typeLoad);
                // Removing before adding keeps JoinToRoom subscribed once even if this runs again.
                GameEventHolder.Instance.OnJoinToRoom -= JoinToRoom;
                GameEventHolder.Instance.OnJoinToRoom += JoinToRoom;
            }
            catch (Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        private void JoinToRoom(string obj)
        {
            CancelSearchButton.gameObject.SetActive(false);
            TitleText.text = Helper.GetLocalizationString("loc_loading");

            // If 30 seconds after joining a room the active scene is still not "Game", the search
            // is stopped.
            Waiter.Instance.Wait(30f, delegate()
            {
                if (!SceneManager.GetActiveScene().name.Equals("Game"))
                {
                    GameState.Instance.Emiter.StopSearchGame();
                }
            });
        }

        public void StartLoad(TypeLoad type)
        {
            IsShow = true;
            _typeLoad = type;
            // Hidden for every mode; only SEARCH_OPPONENT turns it back on.
            CancelSearchButton.gameObject.SetActive(false);
            switch (_typeLoad)
            {
                case TypeLoad.START:
                    Cursor.SetActive(false);
                    StartContent.SetActive(true);
                    _withBackground = true;
                    ParentLoader.transform.localPosition = StartTweenerPosition;
                    TitleText.text = "Loading...";
                    break;
                case TypeLoad.SEARCH_OPPONENT:
                    {
                        TitleText.text = Helper.GetLocalizationString("loc_search_opponent");
                        CancelSearchButton.gameObject.SetActive(true);
                        ParentLoader.transform.localPosition = NormalTweenerPosition;
                        if (TipsController.Instance != null)
                            TipsController.Instance.ShowNext();
                    }
                    break;
                case TypeLoad.MAIN_MENU_LOAD:
                    {
                        TitleText.text = Helper.GetLocalizationString("loc_loading");      
                        ParentLoader.transform.localPosition = NormalTweenerPosition;
                        _withBackground = true;
                        if (TipsController.Instance != null)
                            TipsController.Instance.ShowNext();
                    }
                    break;
                case TypeLoad.LOADING:
                case TypeLoad.LOADING_WITH_FIREND:
                    {
                        TitleText.text = Helper.GetLocalizationString("loc_loading");
                        ParentLoader.transform.localPosition = NormalTweenerPosition;
                        if (TipsController.Instance != null)
                            TipsController.Instance.ShowNext();
                    }
                    break;
                case TypeLoad.WAIT_RE_ROLL:
                    TitleText.text = Helper.GetLocalizationString("loc_wait_opponent");
                    ParentLoader.transform.localPosition = NormalTweenerPosition;
                    break;
                case TypeLoad.WAIT_REPLAY:
                    TitleText.text = Helper.GetLocalizationString("loc_wait_replay");
                    ParentLoader.transform.localPosition = NormalTweenerPosition;
                    break;
                case TypeLoad.WAIT_LOAD_OPPONENT:
                    TitleText.text = Helper.GetLocalizationString("loc_wait_opponent");
                    ParentLoader.transform.localPosition = NormalTweenerPosition;
                    break;
                case TypeLoad.WAIT_FINISH_BATTLE:
                    // If the room already has its finish-battle response, the method returns
                    // before the root is activated. IsShow and the mode have already been set
                    // above.
                    if (GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.ResponseFinishBattle)
                        return;
                    TitleText.text = Helper.GetLocalizationString("loader_wait_finish_battle");
                    ParentLoader.transform.localPosition = NormalTweenerPosition;
                    break;
                case TypeLoad.RECONNECT:
                    TitleText.text = Helper.GetLocalizationString("loading_title_reconnect");
                    ParentLoader.transform.localPosition = NormalTweenerPosition;
                    break;
            }
            if (_withBackground)
            {
                BackgroundController.I.Show();
            }
            LoaderRoot.SetActive(true);
            // START skips the blur and the timeout window, so a Hide in START mode acts at once.
            // Other modes start the window from the blur callback.
            if (type != TypeLoad.START)
                BlurController.Instance.EnableBlur(true, () => StartCoroutine(SetTimeout()));
        }

        public void Update()
        {
            if (_timeOuted)
                return;
            switch (_typeLoad)
            {
                case TypeLoad.START:
                    if (SocketConnection.Instance.ConnectionWithServerOpen)
                    {
                        // This runs every frame while the mode stays START and the connection is
                        // open, so LogIn can be called repeatedly until the mode changes.
                        GameState.Instance.Logginer.LogIn();
                    }
                    break;
                case TypeLoad.MAIN_MENU_LOAD:
                    if (MenuController.I != null && MenuController.I.Ready)
                    {
                        MenuController.I.ShowAllControlls();
                        // Hide may be deferred if the window has started by now.
                        Hide();
                    }
                    break;
            }
        }

        public void OnEnable()
        {
        }

        public void OnDisable()
        {

        }

        /// <summary>
        /// Only reactivates the root; title, mode and background stay as they were.
        /// </summary>
        public void Show()
        {
            LoaderRoot.SetActive(true);
        }

        public void SetCancelButtonClick(UnityEngine.Events.UnityAction callback)
        {
            // Clearing first means only the latest callback responds to the cancel button.
            CancelSearchButton.onClick.RemoveAllListeners();
            CancelSearchButton.onClick.AddListener(callback);
        }

        /// <summary>
        /// Bypasses the timeout window and deferral, and restores the defaults that START mode
        /// changed.
        /// </summary>
        public void SuperHide()
        {
            IsShow = false;
            BlurController.Instance.EnableBlur(false, null);
            if (_withBackground)
            {
                BackgroundController.I.Hide();
            }

            // START hides the cursor and shows StartContent; this reverts both for the next load.
            if (!Cursor.activeSelf)
                Cursor.SetActive(true);
            if (StartContent.activeSelf)
                StartContent.SetActive(false);
            
            _needHide = false;
            _withBackground = false;
            LoaderRoot.SetActive(false);

            if (_actionAfterHide != null)
            {
                _actionAfterHide();
                // Cleared after the call, so a callback set from inside it is discarded.
                _actionAfterHide = null;
            }

            if (TipsController.Instance != null)
                TipsController.Instance.Hide();
        }

        public void SetActionAfterHide(Action callback)
        {
            _actionAfterHide = callback;
        }

        public void Hide()
        {
            if (_timeOuted)
            {
                _needHide = true;
                return;
            }
            SuperHide();
        }

        /// <summary>
        /// Example: StartLoad(LOADING) enables blur, and its callback starts this at time T. A Hide
        /// at T+0.5 only sets _needHide. At T+1.5 the flag is cleared and Hide runs SuperHide.
        /// </summary>
        IEnumerator SetTimeout()
        {
            _timeOuted = true;
            yield return new WaitForSeconds(1.5f);
            _timeOuted = false;
            if (_needHide)
            {
                Hide();
            }
        }

        /// <summary>
        /// Must be called before StartLoad to show the background, and before hiding so that it is
        /// hidden again.
        /// </summary>
        public void SetWithBackGround(bool b)
        {
            _withBackground = b;
        }
    }
}
