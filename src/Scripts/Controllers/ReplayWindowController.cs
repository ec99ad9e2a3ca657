/*
 * Lists replays on three tabs, ten to a page, and starts the chosen one. The Self tab reads replay
 * metadata and replays from the local database. The New and Popular tabs ask the emitter for the
 * page list and the replay count, and the results come back through the public ShowByList,
 * SetPageCountByReplayCount and SetReplayAndPlay. A chosen replay goes into the static
 * CurrentReplay and CurrentMetaReplay, the GameReplay scene is loaded, and then
 * ReplayViewController.Init reads those statics. Changing the tab resets the page, refills the ten
 * row slots and rebuilds the page tabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// ReSharper disable ForCanBeConvertedToForeach

namespace Assets.Scripts.Controllers
{
    public class ReplayWindowController : BaseWindowController
    {
        public static ReplayWindowController Instance { get; private set; }
        /// <summary>
        /// Zero-based index of the page shown; every page holds ten replays.
        /// </summary>
        private int _currentPage;
        private ReplayMetaData.SortType _windowType;
        public GameObject ReplayElementPrefab;
        private ReplayMetaData _selectedReplayMeta;
        public GameObject Grid;
        public Text TitleText;
        /// <summary>
        /// Static so it is still there after the GameReplay scene replaces this one.
        /// </summary>
        public static ReplayData CurrentReplay;
        public static ReplayMetaData CurrentMetaReplay;

        public Button LoadDisplay;
        public Button LoadDisplaySelf;
        public Button EditButton;

        List<ReplayElementController> _controllerList;


        /// <summary>
        /// Page index to its tab button, so SetPage can highlight the tab.
        /// </summary>
        private Dictionary<int, Button> _buttons = new Dictionary<int, Button>();
        private int _pageCount = 1;

        ///PAGE
        public GameObject PageTabPrefab;
        public Transform PageParent;

        public List<Toggle> WindowTypeButtons;
        public GameObject ButtonSelf;

        void Awake()
        {
            Instance = this;
            try
            {
                Instance = this;
                InitButtons();
                Init();


                SetClicks();
                SetWindowTitle();


                // The toggles are indexed by the SortType's integer value, so their order in the
                // list must follow the enum.
                WindowTypeButtons[(int) _windowType].isOn = true;
                ChangeReplayWindowType(_windowType);
            }
            catch (Exception e)
            {
                // Any exception during setup is logged rather than thrown, and the window may then
                // be only partly set up.
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void SetWindowTitle()
        {
            switch (_windowType)
            {
                case ReplayMetaData.SortType.New:
                    TitleText.text = Helper.GetLocalizationString("loc_replay_new_title");
                    break;
                case ReplayMetaData.SortType.Popular:
                    TitleText.text = Helper.GetLocalizationString("loc_replay_rating_title");
                    break;
                case ReplayMetaData.SortType.Self:
                    TitleText.text = Helper.GetLocalizationString("loc_replay_user_title");
                    break;
            }
        }

        private void SetClicks()
        {
            LoadDisplay.onClick.AddListener(() =>
            {
                if (_selectedReplayMeta == null)
                    return;
                WindowController.I.ShowSpinner(null);
                // Only requests the replay; playback starts once the data is passed to
                // SetReplayAndPlay.
                GameState.Instance.Emiter.GetReplay(_selectedReplayMeta.ReplayId);
            });
            LoadDisplaySelf.onClick.AddListener(() =>
            {
                if (_selectedReplayMeta == null)
                {
                    WindowController.I.HideSpinner();
                    return;
                }
                // The local load runs as the spinner's callback, and the spinner is hidden on each
                // path out.
                WindowController.I.ShowSpinner(() =>
                {


                    var replay = Service.Instance.DataBase.GetField<ReplayData>(_selectedReplayMeta.ReplayId, true);
                    // If no replay is stored under that id, the spinner is hidden and the callback
                    // returns.
                    if (replay == null)
                    {
                        WindowController.I.HideSpinner();
                        return;
                    }

                    CurrentReplay = replay;
                    CurrentMetaReplay = _selectedReplayMeta;

                    StartCoroutine(LoadLevel());
                    WindowController.I.HideSpinner();
                });
            });
            EditButton.onClick.AddListener(() =>
            {
                if (_selectedReplayMeta == null)
                    return;
                var list = Service.Instance.DataBase.GetField<List<ReplayMetaData>>("ReplayMetaList", false);
                if (list == null)
                    return;
                // The selected meta is looked up again by ReplayId in the stored list, and the
                // edit window opens only when a match exists.
                var meta = list.FirstOrDefault(x => x.ReplayId != null && x.ReplayId.Equals(_selectedReplayMeta.ReplayId));
                if (meta == null)
                    return;

                WindowManager.Instance.Load(WindowManager.WindowName.ReplayEditWindow, null);
                ReplayEditWindowController.Instance.Show(meta);
            });
        }

        public void NextPage()
        {
            // Stops on the last page; with 3 pages and page 2 shown, 3 <= 3 returns.
            if (_pageCount <= _currentPage + 1)
                return;
            SetPage(_currentPage + 1);
        }

        public void PrevPage()
        {
            if (_currentPage <= 0)
                return;
            SetPage(_currentPage - 1);
        }

        public void SetReplayAndPlay(ReplayData data)
        {
            WindowController.I.HideSpinner();
            CurrentMetaReplay = _selectedReplayMeta;
            CurrentReplay = data;
            StartCoroutine(LoadLevel());
        }

        private void InitButtons()
        {
            int count = 0;
            foreach (var button in WindowTypeButtons)
            {
                // Copies the loop counter so that each toggle's lambda keeps its own sort value
                // and not the final count.
                int sortInt = count;
                // Clears earlier listeners so running this again does not add handlers twice.
                button.onValueChanged.RemoveAllListeners();
                button.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                    {
                        ChangeReplayWindowType((ReplayMetaData.SortType)sortInt);
                    }
                });
                count++;
            }
        }

        public void ChangeReplayWindowType(ReplayMetaData.SortType type)
        {
            _windowType = type;
            // The list is filled before the page count changes, so the page is reset to the first
            // one, which every tab has.
            _currentPage = 0;
            FillCurrent();

            InitPages();
            SetWindowTitle();
        }

        private void InitPages()
        {
            switch (_windowType)
            {
                case ReplayMetaData.SortType.Self:                    
                    var list = Service.Instance.DataBase.GetField<List<ReplayMetaData>>("ReplayMetaList", false);
                    int replayPageCount = 1;
                    if (list != null)
                    {
                        // Rounds up to whole pages of ten: 25 entries give 24/10+1 = 3, and an
                        // empty list gives -1/10+1 = 1 because integer division truncates toward
                        // zero.
                        replayPageCount = ((list.Count -1)/ 10) + 1;
                    }
                    SetPageCount(replayPageCount);
                    break;
                case ReplayMetaData.SortType.Popular:
                case ReplayMetaData.SortType.New:
                    // The server tabs get their page count later, when SetPageCountByReplayCount
                    // is called with the count.
                    GameState.Instance.Emiter.GetReplayCount(_windowType);
                    break;
            }
        }

        public void SetPageCountByReplayCount(int replayCount)
        {
            int replayPageCount = 1;
            // Same rounding as the Self tab: 10 replays give one page and 11 give two.
            replayPageCount = ((replayCount - 1) / 10) + 1;
            SetPageCount(replayPageCount);
        }

        private void SetPageCount(int pageCount)
        {
            // Drops the old tabs and rebuilds them from scratch, so calling it again leaves no
            // stale buttons.
            _buttons.Clear();
            _pageCount = pageCount;
            Helper.DeleteAllChild(PageParent);
            for (int i = 0; i < pageCount; i++)
            {
                var tabObj = Instantiate(PageTabPrefab);
                var pageText = Helper.GetChildByName(tabObj, "PageText").GetComponent<Text>();
                var button = tabObj.GetComponent<Button>();

                // Copied per iteration so that each tab's click handler opens its own page.
                int page = i;

                pageText.text = (page + 1).ToString();

                button.onClick.AddListener(() => { SetPage(page); });

                if (!_buttons.ContainsKey(page))
                    _buttons.Add(page, button);

                if (page == _currentPage)
                    button.Select();

                tabObj.transform.SetParent(PageParent);
                // Resets the scale after parenting so that the tabs show at their prefab size.
                tabObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

        }


        private IEnumerator LoadLevel()
        {
            // Single mode replaces the current scene; the loop waits one frame at a time until
            // loading ends.
            var asyncLoadLevel = SceneManager.LoadSceneAsync("GameReplay", LoadSceneMode.Single);
            while (!asyncLoadLevel.isDone)
            {
                yield return null; // wait until next frame, then continue execution from here (loop continues)
            }
            // Init reads the static CurrentReplay set before the load started.
            ReplayViewController.Instance.Init();
            WindowController.I.HideSpinner();
            Hide();
        }

        /// <summary>
        /// Init for items replay
        /// </summary>
        public void Init()
        {
            _controllerList = new List<ReplayElementController>();
            // Makes ten fixed row slots, one per replay on a page; ShowByList and the paging code
            // assume this count.
            for (var i = 0; i < 10; i++)
            {
                var go = Instantiate(ReplayElementPrefab);
                var controller = go.GetComponent<ReplayElementController>();
                _controllerList.Add(controller);
                go.transform.SetParent(Grid.transform);
            }
            foreach (var replayElementController in _controllerList)
            {
                replayElementController.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// SHOW WINDOW WITH ALL PARAMS
        /// </summary>
        public void ShowCurrent()
        {            
            Show();
            FillCurrent();
        }

        private void FillCurrent()
        {
            switch (_windowType)
            {
                case ReplayMetaData.SortType.Self:
                    ShowSelf();
                    break;
                case ReplayMetaData.SortType.New:
                    ShowNew();
                    break;
                case ReplayMetaData.SortType.Popular:
                    ShowRaiting();
                    break;
            }
        }

        private void SetPage(int page)
        {
            // Highlights the tab when it exists, then refills the list for that page.
            if (_buttons.ContainsKey(page))
                _buttons[page].Select();
            _currentPage = page;
            FillCurrent();
        }

        private void ShowRaiting()
        {
            ShowButtons(false);
            // Sends the request only; the rows are filled when the list comes back to ShowByList.
            GameState.Instance.Emiter.GetReplayList(_windowType, _currentPage);
        }

        private void ShowNew()
        {
            ShowButtons(false);
            GameState.Instance.Emiter.GetReplayList(_windowType, _currentPage);
        }

        private void ShowSelf()
        {
            // Hides the server load button and shows the Self tab's button group.
            ShowButtons(true);
            var list = Service.Instance.DataBase.GetField<List<ReplayMetaData>>("ReplayMetaList", false) ?? new List<ReplayMetaData>();
            // Only the ten entries of the current page are passed to ShowByList.
            ShowByList(list.Skip(_currentPage * 10).Take(10).ToList());
        }

        private void ShowButtons(bool self)
        {
            LoadDisplay.gameObject.SetActive(!self);
            ButtonSelf.SetActive(self);
        }

        public void ShowByList(List<ReplayMetaData> list)
        {
            // Fills slot i from list[i] and hides slots with no entry; entries past the tenth are
            // ignored.
            for (int i = 0; i < 10; i++)
            {
                if (list.Count > i)
                {
                    _controllerList[i].gameObject.SetActive(true);
                    _controllerList[i].Fill(list[i]);
                }
                else
                {
                    _controllerList[i].gameObject.SetActive(false);
                }
            }
            // Preselects the first replay and highlights its slot. With an empty list, nothing is
            // highlighted and the earlier selection stays in _selectedReplayMeta.
            if (list.Count > 0)
            {
                Select(list.First());
                _controllerList[0].Selected.SetActive(true);
            }
        }

        public void Select(ReplayMetaData replayMeta)
        {
            // Clears every highlight, so the caller has to mark the chosen slot itself.
            foreach (var replayElementController in _controllerList)
            {
                replayElementController.Selected.SetActive(false);
            }
            _selectedReplayMeta = replayMeta;
        }
    }
}
