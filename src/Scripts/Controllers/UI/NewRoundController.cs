/*
 * A round banner that shows the upcoming round number and then hides itself after DurationShow
 * seconds through Waiter. Awake registers I, turns off the base window's Sound and deactivates the
 * object so it starts hidden.
 */
using System;
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class NewRoundController : BaseWindowController
    {
        public static NewRoundController I { get; private set; }

        public Text RoundNumber;
        public Text RoundText;
        public float DurationShow = 1;

        private void Awake()
        {
            I = this;
            Sound = false;
            gameObject.SetActive(false);
        }

        public override void Show()
        {
            try
            {
                // With no current room, nothing is shown.
                if (GameState.Instance.CurrentRoom == null)
                {
                    return;
                }
                // The localized label is set only when the text is empty, so a prefilled label is
                // kept.
                if (RoundText.text == string.Empty)
                {
                    RoundText.text = Helper.GetLocalizationString("loc_round");
                }
                // RoundNow is offset by one for display, so RoundNow 0 shows "1".
                RoundNumber.text = (GameState.Instance.CurrentRoom.RoundNow + 1).ToString();
                base.Show();
                PlayApplyAudio();
                // Waiter calls HideWindowNoCor after DurationShow, which hides the window through
                // base.Hide.
                Waiter.Instance.Wait(DurationShow, HideWindowNoCor);
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        private void HideWindowNoCor()
        {
            base.Hide();
        }

        private IEnumerator HideWindow()
        {
            yield return new WaitForSeconds(DurationShow);
            base.Hide();
        }
    }
}
