/*
 * Runs the password-reset window. Show clears the email field and sets localized texts before
 * calling base Show. OnForgotPassClick sends the address through SiteSocketConnection only after
 * InputFieldTextValidator accepts it, and Hide returns to the login panel.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class ForgotPassWindowController : BaseWindowController
    {
        public InputField EmailInput;
        public Text EmailInputDescription;
        public Text ForgotPassTextTitle;
        public Text ForgotPassDescriptionTitle;
        public Text ForgotPassButtonText;

        public static ForgotPassWindowController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            // Registers Instance and then starts hidden until Show is called.
            gameObject.SetActive(false);
        }

        public override void Show()
        {
            try
            {
                EmailInput.text = string.Empty;

                ForgotPassTextTitle.text = Helper.GetLocalizationString("forgot_pass_wind_title");
                ForgotPassDescriptionTitle.text = Helper.GetLocalizationString("forgot_pass_wind_description");
                ForgotPassButtonText.text = Helper.GetLocalizationString("forgot_pass_wind_send_button");
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public override void Hide()
        {
            // The authorization window is loaded and switched to its login panel before this
            // window hides, so closing always leads back to login.
            WindowManager.Instance.Load(WindowManager.WindowName.Authorization);
            AuthorizationController.I.Show(AuthorizationController.PanelType.LOGIN);
            base.Hide();
        }

        public void OnForgotPassClick()
        {
            if (InputFieldTextValidator.ValidEmail(EmailInput, EmailInputDescription))
            {
                SiteSocketConnection.ForgotPassword(EmailInput.text);
            }
        }
    }
}
