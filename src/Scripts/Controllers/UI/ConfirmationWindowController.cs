using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI {
    /// <summary>
    /// Modal yes/no dialog. It hides itself in Awake, so Instance is set even though the window
    /// starts inactive.
    /// </summary>
    public class ConfirmationWindowController : BaseWindowController {
        public static ConfirmationWindowController Instance { get; private set; }

        public Text Title;
        public Text Message;
        public Text ConfrimButtonText;
        public Text CancelButtonText;
        public Button Confirm;
        public Button Cancel;

        private void Awake() {
            Instance = this;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Title, message and button texts are localization keys, not display text. The confirm
        /// listeners are replaced on every call. The cancel listeners are only replaced when a
        /// cancel action is passed, so otherwise the cancel button keeps whatever listeners it had
        /// before.
        /// </summary>
        public void Show(string title, string message, UnityAction actionOnConfirmClick, UnityAction actionOnCancelClick = null, string ConfrimText = "confirm_window_confirm", string CancelText = "confirm_window_cancel") {
            try {
                Title.text = Helper.GetLocalizationString(title);
                ConfrimButtonText.text = Helper.GetLocalizationString(ConfrimText);
                CancelButtonText.text = Helper.GetLocalizationString(CancelText);
                Message.text = Helper.GetLocalizationString(message);

                Confirm.onClick.RemoveAllListeners();
                Confirm.onClick.AddListener(actionOnConfirmClick);
                Confirm.onClick.AddListener(() => {
                    Hide();
                });

                if (actionOnCancelClick != null) {
                    Cancel.onClick.RemoveAllListeners();
                    Cancel.onClick.AddListener(actionOnCancelClick);
                    Cancel.onClick.AddListener(() => {
                        Hide();
                    });
                }

                base.Show();
            }
            catch (Exception e) {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
