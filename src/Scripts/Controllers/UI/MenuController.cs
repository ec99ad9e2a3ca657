/*
 * Holds the top-level menu UI roots. Awake registers the static I, sets Ready, and makes small
 * displays scale by width. ShowAllControlls turns the UI roots on once. InitMainControlls prepares
 * the lobby cards with SilentModeInit raised for the length of the call. The remaining methods
 * open the friends, replay and settings windows through WindowManager.
 */
using JetBrains.Annotations;
using UnityEngine;
using System.Security.Policy;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Steam;
using Assets.Scripts.Tools;
using DG.Tweening;
using Assets.Logic.LogicBushido.Core;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class MenuController : MonoBehaviour
    {

        public static MenuController I { get; private set; }
        #region Inspector Variables
        public CanvasScaler ControlCanvasScaler;
        public GameObject UIRoot;
        public GameObject DecorAndCOntrollsRoot;
        public GameObject ControlCanvas;
        public GameObject LobbyRoot;
        public Transform SteamFriendsRoot;
        public Transform SettingsRoot;
        public Button FriendPlayButton;
        public Button BlockClick;
        [HideInInspector]
        public bool Ready;
        [HideInInspector]
        public bool SilentModeInit;
        #endregion

        private bool _sceneLoaded = false;
        #region Start/awake
        private void Awake()
        {
            I = this;
            Ready = true;

            // For displays smaller than 5.5 by Helper.GetPhysicalDisplaySize, matchWidthOrHeight 0
            // makes the CanvasScaler scale by width alone.
            if (Tools.Helper.GetPhysicalDisplaySize() < 5.5f)
            {
                ControlCanvasScaler.matchWidthOrHeight = 0;
            }

        }

        #endregion

        public void ShowAllControlls()
        {
            // _sceneLoaded makes this run only once; later calls return without touching the
            // roots.
            if (_sceneLoaded) return;
            _sceneLoaded = true;

            UIRoot.SetActive(true);
            ControlCanvas.SetActive(true);
            DecorAndCOntrollsRoot.SetActive(true);
            LobbyRoot.SetActive(true);
        }
        public void InitMainControlls()
        {
            // SilentModeInit is true only while the cards are set up below. With no
            // LobbyCardsController yet, the lobby's CardsList is activated; otherwise fully shown
            // cards are hidden.
            SilentModeInit = true;
            if (LobbyCardsController.I == null)
                LobbyController.I.CardsList.SetActive(true);
            else if (LobbyCardsController.I.FullShowed)
                LobbyCardsController.I.Hide();
            SilentModeInit = false;

        }

        /// <summary>
        /// Stays false until a LobbyCardsController exists and reports Ready.
        /// </summary>
        public bool MainContollsReady
        {
            get
            {
                return LobbyCardsController.I != null && LobbyCardsController.I.Ready;
            }
        }

        public void ShowSteamFriendsWindow()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.SteamFriends);
            SteamFriendsController.Instance.Show();
        }

        public void ShowReplayListWindow()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.ReplayWindow);
            ReplayWindowController.Instance.ShowCurrent();
        }

        /// <summary>
        /// Acts as a toggle: it unloads Settings if active, and otherwise loads it under
        /// SettingsRoot.
        /// </summary>
        public void ToggleSetting()
        {
            if (WindowManager.Instance.WindowIsActive(WindowManager.WindowName.Settings))
                WindowManager.Instance.UnLoad(WindowManager.WindowName.Settings);
            else
                WindowManager.Instance.Load(WindowManager.WindowName.Settings, SettingsRoot);
        }
    }
}
