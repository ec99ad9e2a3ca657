/*
 * Drives a settings window whose controls edit the shared Game.I.Settings directly while the
 * window is open. Each time the window is enabled, a clone of those settings is kept in
 * _gameSettings, and on disable that stored object is cloned back into Game.I.Settings. Closing
 * through Toogle or Cancel therefore rolls every edit back, while Accept and AcceptInGame first
 * point _gameSettings at the live settings so the edits survive. SettingMode decides which extra
 * controls are filled in: replay speed and dice slow motion for Replayer, and resolution, window
 * mode and language for Lobby. The window is closed by Escape, by a click outside it, or through
 * the MenuController blocker button that Toogle sets up.
 */
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Core;
using Assets.Scripts.Controllers.UI.Loader;

using Logic = Assets.Logic.LogicBushido;
using Core = Assets.Logic.LogicBushido.Core;


using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Assets.Scripts.Tools;
using System;
using Assets.Scripts.Apple;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Controllers.UI.Setting
{
    using Data = Assets.Logic.LogicBushido.Data;

    class SettingController : MonoBehaviour
    {
        /// <summary>
        /// Selects which mode-specific controls InitControll fills in; Game mode fills in only the
        /// shared volume, emotion and hide-objects controls.
        /// </summary>
        public enum Mode
        {
            Lobby,
            Game,
            Replayer
        }
        /// <summary>
        /// Localization keys for the window-mode label, not display text.
        /// </summary>
        const string _FULLSCREEN = "loc_fullscreen";
        const string _WINDOWED = "loc_windowed";

        public Mode SettingMode;
        public Toggle SoundToogle;
        public Toggle MusicToogle;
        public Toggle EmotionsToogle;
        public Toggle HideObjectsToogle;
        public Toggle DiceSlowSpeedToogle;
        public Text LocalizationText;

        public Text ResolutionText;
        public Text FullScreenText;

        public GameObject LogOutButton;
        public GameObject ResoulutionGameObject;
        public GameObject WindowModeGameObject;
        public GameObject ExitGameObject;
        public GameObject GameCenterLogIn;
        public GameObject GuideBook;
        public Button BlockClick;

        public static SettingController Instance { get; private set; }

        /// <summary>
        /// Lobby-only list of resolutions offered for cycling, built in InitControll; it stays null
        /// in the other modes.
        /// </summary>
        List<Resolution> availableResolutions;
        int resolutionIndex;

        /// <summary>
        /// Snapshot that OnDisable writes back into Game.I.Settings; it holds either a clone taken
        /// on enable or, after an accept, the live settings object itself.
        /// </summary>
        private Data.GameSettings _gameSettings;

        public Scrollbar MusicVolume;
        public Scrollbar SoundVolume;
        public Scrollbar ReplaySpeed;

        public GameObject MusicOff;
        public GameObject SoundOff;

        private GameAudioSourceController _markAudio;

        /// <summary>
        /// Registers the singleton, adds the audio source used for the confirmation sound, and caps
        /// rendering at 30 fps with vsync off so the frame rate cap applies. It also hides the four
        /// optional buttons when they are assigned.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            _markAudio = this.gameObject.AddComponent<GameAudioSourceController>().Init("mark", AudioType.EffectOnce);

            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;

            if (LogOutButton != null)
            {
                LogOutButton.SetActive(false);
            }

            if (ResoulutionGameObject != null)
            {
                ResoulutionGameObject.SetActive(false);
            }

            if (WindowModeGameObject != null)
            {
                WindowModeGameObject.SetActive(false);
            }

            if (ExitGameObject != null)
            {
                ExitGameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            InitControll();
        }

        void OnDisable()
        {
            // Restores whichever object _gameSettings holds. After a plain close this is the
            // snapshot from enable, so changes made through the controls are undone here.
            if (_gameSettings != null)
            {
                Data.Game.I.Settings = Data.GameSettings.Clone(_gameSettings);  
            }

            // Pushes the restored emotion and big-object flags into the live views so they match
            // the settings that were just restored.
            if (EmotionsController.Instance != null)
            {
                EmotionsController.Instance.DisableEmotionOpponent = Data.Game.I.Settings.DisableEmotions;
            }

            if (MapViewController.I != null)
            {
                MapViewController.I.ToogleBigObjects();
            }
        }

        private PointerEventData _pe;
        private List<RaycastResult> _hits = new List<RaycastResult>();

        /// <summary>
        /// Runs only while the left mouse button is held. It raycasts the UI at the pointer and
        /// closes the window when the pointer is over UI that has no CloseWindowHolder-tagged
        /// object, or over any MenuButton-tagged object. When nothing is hit, the window stays
        /// open.
        /// </summary>
        void FixedUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                _pe = new PointerEventData(EventSystem.current);
                _pe.position = Input.mousePosition;
                EventSystem.current.RaycastAll(_pe, _hits);

                if (_hits.Count > 0)
                {
                    if (!_hits.Any(x => x.gameObject.tag.Equals("CloseWindowHolder")) || 
                        _hits.Any(x => x.gameObject.tag.Equals("MenuButton")))
                    {
                        if (this.gameObject.activeSelf)
                        {
                            Toogle();
                        }
                    }                        
                }
            }
        }

        /// <summary>
        /// Takes the snapshot before touching any control, then fills each control from the live
        /// settings.
        /// </summary>
        private void InitControll()
        {
            _gameSettings = Data.GameSettings.Clone(Data.Game.I.Settings);

            #region VOLUME
            // Stored volumes are whole numbers from 0 to 100, and the scrollbars use 0 to 1, so 55
            // is shown as 0.55.
            MusicVolume.value = Game.I.Settings.MusicVolume / 100f;
            MusicVolume.onValueChanged.AddListener(MusicVolumeChange);

            SoundVolume.value = Game.I.Settings.SoundVolume / 100f;
            SoundVolume.onValueChanged.AddListener(SoundVolumeChange);

            CheckOffVolume();

            if (SettingMode == Mode.Replayer)
            {
                DiceSlowSpeedToogle.isOn = Game.I.Settings.DiceSlowMotion;

                ReplaySpeed.value = Game.I.Settings.ReplaySpeed / 100f;
                ReplaySpeed.onValueChanged.AddListener(ReplaySpeedChange);
            }

            if (EmotionsToogle != null)
            {
                EmotionsToogle.isOn = Game.I.Settings.DisableEmotions;
            }

            if (HideObjectsToogle != null)
            {
                HideObjectsToogle.isOn = Game.I.Settings.HideBigObjects;
            }
            #endregion

            if (SettingMode == Mode.Lobby)
            {
                if (SteamManager.Initialized)
                {
                    LogOutButton.SetActive(false);
                }

                #region LocalizationA
                // This raw language code is shown only if the switch below has no matching case.
                LocalizationText.text = Game.I.Settings.Localization;
                #endregion

                #region RESOLUTION
                // Keeps only sizes at least 1024 wide with an aspect ratio below 1.8. For example,
                // 1920x1080 (about 1.78) stays and 2560x1080 (about 2.37) is dropped.
                availableResolutions = Screen.resolutions.Where(x => x.width > 1023 && (float)x.width / (float)x.height < 1.8f).ToList();

                // If the saved size is not in the filtered list, the last entry is shown and also
                // written into the live settings. When the list is empty, the label is left
                // unchanged.
                if (availableResolutions.Any(x => x.width == Game.I.Settings.ResolutionWidth && x.height == Game.I.Settings.ResolutionHight))
                {
                    ResolutionText.text = Game.I.Settings.ResolutionWidth + "x" + Game.I.Settings.ResolutionHight;
                }
                else if (availableResolutions.Count > 0)
                {
                    var maxRes = ResolutionToString(availableResolutions[availableResolutions.Count - 1]);
                    ResolutionText.text = maxRes;
                    Game.I.Settings.ResolutionWidth = availableResolutions[availableResolutions.Count - 1].width;
                    Game.I.Settings.ResolutionHight = availableResolutions[availableResolutions.Count - 1].height;
                }
                #endregion

                #region WINDOW
                FullScreenText.text = Game.I.Settings.FullScreen ? Helper.GetLocalizationString(_FULLSCREEN) : Helper.GetLocalizationString(_WINDOWED);
                #endregion

                #region LOCALIZATION
                // Replaces the code with its localized name for the five codes listed; any other
                // code keeps the raw text set above.
                switch (Game.I.Settings.Localization)
                {
                    case "en":
                        LocalizationText.text = Helper.GetLocalizationString("setting_menu_elem_loc_en");
                        break;
                    case "ru":
                        LocalizationText.text = Helper.GetLocalizationString("setting_menu_elem_loc_ru");
                        break;
                    case "de":
                        LocalizationText.text = Helper.GetLocalizationString("setting_menu_elem_loc_de");
                        break;
                    case "fr":
                        LocalizationText.text = Helper.GetLocalizationString("setting_menu_elem_loc_fr");
                        break;
                    case "es":
                        LocalizationText.text = Helper.GetLocalizationString("setting_menu_elem_loc_es");
                        break;
                }
                #endregion
            }
        }

        /// <summary>
        /// Clears the failed Game Center auth flag and asks the socket connection to reconnect.
        /// </summary>
        public void OnLogInByGameCenterClick()
        {
            iOSTools.GameCenterAuthFailed = false;
            SocketConnection.Instance.DoReconnect();
        }

        /// <summary>
        /// Shows each off icon when its volume is exactly 0. It is called after every slider
        /// change, so dragging a slider back above 0 hides the icon again.
        /// </summary>
        private void CheckOffVolume()
        {
            if (Game.I.Settings.MusicVolume == 0)
            {
                MusicOff.SetActive(true);
            }
            else
            {
                if (MusicOff.activeSelf)
                {
                    MusicOff.SetActive(false);
                }
            }

            if (Game.I.Settings.SoundVolume == 0)
            {
                SoundOff.SetActive(true);
            }
            else
            {
                if (SoundOff.activeSelf)
                {
                    SoundOff.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Converts the 0 to 1 scrollbar value to a whole percentage by truncating, so 0.557
        /// becomes 55.
        /// </summary>
        private void ReplaySpeedChange(float volume)
        {
            Game.I.Settings.ReplaySpeed = (int)(volume * 100f);
        }

        private void SoundVolumeChange(float volume)
        {
            Game.I.Settings.SoundVolume = (int)(volume * 100f);

            CheckOffVolume();
        }

        private void MusicVolumeChange(float volume)
        {
            Game.I.Settings.MusicVolume = (int)(volume * 100f);

            CheckOffVolume();
        }

        /// <summary>
        /// Escape opens or closes the window from whichever state it is in.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Toogle();
            }
        }

        /// <summary>
        /// Flips the window's active state. The branch that follows depends on the new state, and
        /// closing here runs OnDisable, which restores the snapshot.
        /// </summary>
        public void Toogle()
        {
            this.gameObject.SetActive(!this.gameObject.activeSelf);

            if (this.gameObject.activeSelf)
            {
                if (MenuController.I != null)
                {
                    // While the window is open, a click on the menu blocker closes it, and that
                    // listener then removes itself. Enabling raycastTarget lets the blocker catch
                    // clicks behind the window.
                    MenuController.I.BlockClick.onClick.RemoveAllListeners();
                    MenuController.I.BlockClick.onClick.AddListener(() =>
                    {
                        Toogle();
                        MenuController.I.BlockClick.onClick.RemoveAllListeners();
                    });

                    MenuController.I.BlockClick.GetComponent<Image>().raycastTarget = true;
                }
            }
            else
            {
                if (MenuController.I != null)
                {
                    MenuController.I.BlockClick.GetComponent<Image>().raycastTarget = false;
                }
                
                // Closing also asks WindowManager to unload the Settings window.
                WindowManager.Instance.UnLoad(WindowManager.WindowName.Settings);
            }
        }

        /// <summary>
        /// Calls GameAudioSourceController's static sound check, then plays the confirmation sound.
        /// </summary>
        public void CheckSound()
        {
            GameAudioSourceController.CheckSound();
            _markAudio.Play();
        }

        public void CheckMusic()
        {
            GameAudioSourceController.CheckMusic();
            _markAudio.Play();
        }

        /// <summary>
        /// A toggle that is on means emotions are disabled, matching how InitControll fills it.
        /// This method requires EmotionsController.Instance to exist.
        /// </summary>
        public void CheckEmotion()
        {
            Game.I.Settings.DisableEmotions = EmotionsToogle.isOn;
            EmotionsController.Instance.DisableEmotionOpponent = Game.I.Settings.DisableEmotions;
        }

        /// <summary>
        /// Hiding big objects applies at once when a map view exists.
        /// </summary>
        public void CheckHideObjects()
        {
            Game.I.Settings.HideBigObjects = HideObjectsToogle.isOn;
            if (MapViewController.I != null)
            {
                MapViewController.I.ToogleBigObjects();
            }
        }

        public void CheckDiceSlowMotion()
        {
            Game.I.Settings.DiceSlowMotion = DiceSlowSpeedToogle.isOn;
        }

        /// <summary>
        /// Moves forward through the configured language list and wraps to the start. With 5
        /// languages, index 4 goes to 0. An unlisted current code has index -1, so Next selects
        /// index 0.
        /// </summary>
        public void NextLocalization()
        {
            int currentIndex = GetCurrentLocalizationIndex();
            int newIndex = Game.I.Config.Localization.Languages.Count - 1 != currentIndex ? currentIndex + 1 : 0;
            ChangeLocalization(newIndex);
        }

        static int GetCurrentLocalizationIndex()
        {
            return Game.I.Config.Localization.Languages.IndexOf(Game.I.Settings.Localization);
        }

        public void PrevLocalization()
        {
            int currentIndex = GetCurrentLocalizationIndex();
            // Moves backward and wraps from index 0 to the last language.
            int newIndex = currentIndex != 0 ? currentIndex - 1 : Game.I.Config.Localization.Languages.Count - 1;
            ChangeLocalization(newIndex);
        }

        /// <summary>
        /// Stores the language code at newIndex and shows its localized name using a key built from
        /// that code.
        /// </summary>
        public void ChangeLocalization(int newIndex)
        {
            Game.I.Settings.Localization = Game.I.Config.Localization.Languages[newIndex];
            LocalizationText.text = Helper.GetLocalizationString($"setting_menu_elem_loc_{Game.I.Settings.Localization}");

            // If the guide book is open, it is destroyed and replaced with a new instance of the
            // GuideBook prefab under WindowController.I, placed at its local origin.
            if (GuideBookController.Instance != null)
            {
                GameObject.Destroy(GuideBookController.Instance.gameObject);
                GameObject win = GameObject.Instantiate(GuideBook);
                win.transform.SetParent(WindowController.I.transform, true);
                win.transform.localPosition = Vector3.zero;
            }
        }

        public void ChangeResolution(int count)
        {
            // Steps from the current entry and wraps at both ends. With 4 entries, index 3 plus 1
            // gives 4, and 4 % 4 is 0. Index 0 minus 1 gives -1, which is reset to 3. If the
            // current size is not listed, FindIndex returns -1, so Next lands on 0.
            if (availableResolutions.Count == 0)
            {
                return;
            }
            resolutionIndex = availableResolutions.FindIndex(x => x.width == Game.I.Settings.ResolutionWidth && x.height == Game.I.Settings.ResolutionHight) + count;
            if (resolutionIndex < 0)
            {
                resolutionIndex = availableResolutions.Count - 1;                
            }
            // The modulo only matters for the upper overflow, because the lower end was already
            // reset to Count - 1 above.
            Game.I.Settings.ResolutionWidth = availableResolutions[resolutionIndex % availableResolutions.Count].width;
            Game.I.Settings.ResolutionHight = availableResolutions[resolutionIndex % availableResolutions.Count].height;
            var resolution = ResolutionToString(availableResolutions[resolutionIndex % availableResolutions.Count]);
            ResolutionText.text = resolution;
        }

        public void ChangeResolutionNext()
        {
            ChangeResolution(1);
        }

        public void ChangeResolutionPrev()
        {
            ChangeResolution(-1);
        }

        /// <summary>
        /// Only flips the stored flag and updates its label; nothing in this method resizes the
        /// screen.
        /// </summary>
        public void ChangeFullScreen()
        {
            Game.I.Settings.FullScreen = !Game.I.Settings.FullScreen;
            FullScreenText.text = Game.I.Settings.FullScreen ? Helper.GetLocalizationString(_FULLSCREEN) : Helper.GetLocalizationString(_WINDOWED);
        }

        /// <summary>
        /// Pointing the snapshot at the live settings makes the restore in OnDisable keep the
        /// edits. The settings are then sent through the game state emitter, and the Menu scene is
        /// reloaded behind the loader.
        /// </summary>
        public void Accept()
        {
            _gameSettings = Data.Game.I.Settings;

            Assets.Logic.LogicBushido.Core.GameState.Instance.Emiter.SaveGameSettings(Game.I.Settings);

            LoaderController.I.StartLoad(LoaderController.TypeLoad.MAIN_MENU_LOAD);
            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Keeps and sends the edits in the same way as Accept, but only hides the window instead
        /// of reloading the scene. Hiding it runs OnDisable, which writes the kept settings back.
        /// </summary>
        public void AcceptInGame()
        {
            _gameSettings = Data.Game.I.Settings;

            Assets.Logic.LogicBushido.Core.GameState.Instance.Emiter.SaveGameSettings(Game.I.Settings);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Closes through Toogle, so OnDisable reverts the edits to the snapshot.
        /// </summary>
        public void Cancel()
        {
            Toogle();
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// Formats a resolution as width x height, for example 1920x1080.
        /// </summary>
        private string ResolutionToString(Resolution res)
        {
            return res.width + "x" + res.height;
        }
    }
}
