/*
 * Singleton feedback window with subject and message fields. While it is open, Show makes the
 * BlockClick image a click-outside-to-close target. Hide clears both fields and releases the
 * blocker. Send passes both texts to SendReview only when neither is empty, then closes the form
 * and shows a thank-you message.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class ReviewForm : BaseWindowController
    {
        public InputField SubjectField;
        public InputField MessageField;
        public Image BlockClick;

        public static ReviewForm I { get; private set; }

        private void Awake()
        {
            try
            {
                I = this;
                // Starts hidden. Hide writes to both input fields, so they must already be
                // assigned when Awake runs.
                this.Hide();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public override void Show()
        {
            try
            {
                base.Show();
                if (this.BlockClick != null)
                {
                    // Clearing the listeners first stops repeated Show calls from stacking close
                    // handlers.
                    this.BlockClick.GetComponent<Button>().onClick.RemoveAllListeners();
                    this.BlockClick.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        Hide();
                        // The handler removes itself after closing, so a later click on the
                        // blocker does nothing until Show wires it again.
                        this.BlockClick.GetComponent<Button>().onClick.RemoveAllListeners();
                    });
                    this.BlockClick.raycastTarget = true;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public override void Hide()
        {
            base.Hide();
            this.SubjectField.text = string.Empty;
            this.MessageField.text = string.Empty;
            if (this.BlockClick != null)
            {
                this.BlockClick.raycastTarget = false;
            }
        }

        public void Toggle()
        {
            // Uses the base window's active flag to decide which way to switch.
            if (IsActive)
            {
                this.Hide();
            }
            else
            {
                this.Show();
            }
        }

        public void Send()
        {
            // Only exactly empty text blocks sending; whitespace-only text is still sent.
            if (this.SubjectField.text == String.Empty || this.MessageField.text == String.Empty)
            {
                return;
            }

            GameState.Instance.Emiter.SendReview(this.SubjectField.text, this.MessageField.text);
            Hide();
            WindowController.I.Show(titleText: "Спасибо за ваш отзыв!", messageText: "Вы успешно отправили отзыв. Спасибо за ваше участие!");
        }
    }
}
