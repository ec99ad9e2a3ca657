/*
 * Single-instance confirmation dialog. Show localizes every text, rebinds the button listeners and
 * then opens through the base window, logging any exception instead of throwing it.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI {
    public class ConfirmationWindowController : BaseWindowController {
        public static ConfirmationWindowController Instance { get; private set; }

        public Text Title;
        public Text Message;
        public Text ConfrimButtonText;
        public Text CancelButtonText;
        public Button Confirm;
        public Button Cancel;

        /// <summary>
        /// Registers the instance and starts hidden until Show is called.
        /// </summary>
        private void Awake() {
            Instance = this;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Title, message and button texts are localization keys, not display text. The confirm
        /// and cancel listeners are replaced on every call. With no cancel action, the cancel
        /// button keeps only the listeners its scene gives it.
        /// </summary>
        public void Show(string title, string message, UnityAction actionOnConfirmClick, UnityAction actionOnCancelClick = null, string ConfrimText = "confirm_window_confirm", string CancelText = "confirm_window_cancel") {
            try {
                Title.text = Helper.GetLocalizationString(title);
                ConfrimButtonText.text = Helper.GetLocalizationString(ConfrimText);
                CancelButtonText.text = Helper.GetLocalizationString(CancelText);
                Message.text = Helper.GetLocalizationString(message);

                // Confirm runs the caller's action first and then hides the dialog, in the order
                // the listeners are added.
                Confirm.onClick.RemoveAllListeners();
                Confirm.onClick.AddListener(actionOnConfirmClick);
                Confirm.onClick.AddListener(() => {
                    Hide();
                });

                Cancel.onClick.RemoveAllListeners();
                if (actionOnCancelClick != null) {
                    Cancel.onClick.AddListener(actionOnCancelClick);
                    Cancel.onClick.AddListener(() => {
                        Hide();
                    });
                }

                // The base Show runs last, so if setup throws, the dialog is not opened.
                base.Show();
            }
            catch (Exception e) {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
