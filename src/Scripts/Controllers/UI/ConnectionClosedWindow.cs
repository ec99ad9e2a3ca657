/*
 * Lost-connection popup with a retry button. Show notes whether the background was visible before
 * LoaderController.SuperHide runs and shows it again afterwards, then localizes its texts.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI {
    public class ConnectionClosedWindow : BaseWindowController {
        public static ConnectionClosedWindow I { get; private set; }

        public Text Title;
        public Text ButtonRepeatText;

        private void Awake() {
            I = this;
            gameObject.SetActive(false);
        }

        public override void Show() {
            try {
                var isBackgroudShow = BackgroundController.I.gameObject.activeSelf;
                LoaderController.I.SuperHide();
                if (isBackgroudShow) {
                    BackgroundController.I.Show();
                }
                Title.text = Helper.GetLocalizationString("loc_lost_connection");
                ButtonRepeatText.text = Helper.GetLocalizationString("loc_repeat");

                base.Show();
            }
            catch (Exception e) {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Requests a reconnect and hides the popup straight away.
        /// </summary>
        public void ReplyConnect() {
            SocketConnection.Instance.DoReconnect();
            Hide();
        }
    }
}
