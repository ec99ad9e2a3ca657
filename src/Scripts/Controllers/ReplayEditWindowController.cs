/*
 * Window for editing a stored replay. Show opens the window, fills the titles, player names and
 * battle line, and rewires both buttons for the given replay. Confirm shows a spinner, loads the
 * replay data by id and sends it together with its metadata if the data is found. Cancel deletes
 * the replay data and its metadata entry, then refreshes the replay list to its Self view.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class ReplayEditWindowController : BaseWindowController
    {
        public static ReplayEditWindowController Instance { get; private set; }

        public Text Title;
        public Text Message;
        public Text ConfrimButtonText;
        public Text CancelButtonText;
        public Text LeftPlayerNameText;
        public Text RightPlayerNameText;
        public Text BattleDescription;

        public Button Confirm;
        public Button Cancel;

        /// <summary>
        /// Set on every Show; the Confirm handler reads this field when it is clicked.
        /// </summary>
        private ReplayMetaData _currentReplay;

        void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);
            }
            catch (System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        public void Show(ReplayMetaData replay)
        {
            try
            {
                Show();
                _currentReplay = replay;
                Title.text = Helper.GetLocalizationString("edit_replay_window_title");
                Message.text = Helper.GetLocalizationString("edit_replay_window_description");
                LeftPlayerNameText.text = replay.LeftName;
                RightPlayerNameText.text = replay.RightName;
                ConfrimButtonText.text = Helper.GetLocalizationString("loc_send_replay");
                CancelButtonText.text = Helper.GetLocalizationString("loc_remove_replay");
                      // Shows the localized battle type, the level word and the raw Level, without
                      // the +1 that ReplayElementController adds for single battles.
                      BattleDescription.text = string.Format("{0} {1} {2}", Helper.GetLocalizationString(replay.BattleType.ToString()),  Helper.GetLocalizationString("loc_level_lowercase"), replay.Level);

                // Listeners are cleared on every Show so that handlers from an earlier replay do
                // not stack and fire twice.
                Confirm.onClick.RemoveAllListeners();
                Confirm.onClick.AddListener(() =>
                {
                    WindowController.I.ShowSpinner(() =>
                    {
                        var getterVal =
                            Service.Instance.DataBase.GetField<ReplayData>(_currentReplay.ReplayId, true);
                        // The spinner is hidden and the window closed even when no data was found,
                        // in which case nothing is sent.
                        if (getterVal != null)
                        {
                            GameState.Instance.Emiter.SendReplay(_currentReplay, getterVal);
                        }
                        WindowController.I.HideSpinner();
                        Hide();
                    });
                    
                });

            
                Cancel.onClick.RemoveAllListeners();
                Cancel.onClick.AddListener(() =>
                {
                    RemoveReplay(replay.ReplayId);
                    Hide();
                });
            }
            catch (System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        /// <summary>
        /// Deletes the replay's data field, removes every metadata entry with that id from
        /// ReplayMetaList and saves the list back. It then reloads the replay window's Self list so
        /// the removed entry disappears.
        /// </summary>
        private void RemoveReplay(string replayId)
        {
            Service.Instance.DataBase.RemoveField(replayId);
            var list = Service.Instance.DataBase.GetField<List<ReplayMetaData>>("ReplayMetaList");
            list.RemoveAll(x => x.ReplayId == replayId);
            Service.Instance.DataBase.SaveField<List<ReplayMetaData>>("ReplayMetaList", list);
            ReplayWindowController.Instance.ChangeReplayWindowType(ReplayMetaData.SortType.Self);
        }
    }
}
