/*
 * Binds account-related server events on the site socket to UI reactions and emits account
 * requests as JSON. Subscribe must run before these events arrive; none of the handlers read the
 * event payload. Each reply shows a localized notification window. Forgot-password replies also
 * hide the forgot window and return to the login panel when the notification closes, while
 * reset-password replies relate to the profile window.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Data;
namespace Assets.Scripts.Core
{
    public class SiteSocketConnection
    {
        /// <summary>
        /// Event names must match the server's strings exactly, including the spelling "Succesful".
        /// </summary>
        public static void Subscribe()
        {
            SocketConnection.Instance.SiteSocket.On("ConnectedToSocket", Connected);
            SocketConnection.Instance.SiteSocket.On("AccountCreated", AccountCreated);
            SocketConnection.Instance.SiteSocket.On("AccountExist", AccountExist);

            SocketConnection.Instance.SiteSocket.On("WrongBetaKey", WrongBetaKey);

            SocketConnection.Instance.SiteSocket.On("ForgotPassSuccesful", OnForgotPassSuccessful);
            SocketConnection.Instance.SiteSocket.On("ResetPassSuccesful", OnResetPassSuccessful);
            SocketConnection.Instance.SiteSocket.On("ForgotPassErrTimeout", OnForgotPassErrTimeout);
            SocketConnection.Instance.SiteSocket.On("ResetPassErrTimeout", OnResetPassErrTimeout);
            SocketConnection.Instance.SiteSocket.On("ForgotPassErrEmail", OnForgotPassErrEmail);
            SocketConnection.Instance.SiteSocket.On("ResetPassErrPassword", OnResetPassErrPassword);
        }

        /// <summary>
        /// Only sets the flag; nothing else happens on connect.
        /// </summary>
        public static void Connected(SocketIOEvent e)
        {
            SocketConnection.Instance.SiteSocketConnected = true;
        }

        public static void AccountCreated(SocketIOEvent e)
        {
            WindowController.I.Show(
                Helper.GetLocalizationString("ui_notification_window_title"),
                Helper.GetLocalizationString("ui_succesfull_register"));
            // Runs after the user closes the notification. The authorization window is loaded
            // before its login panel is selected.
            WindowController.I.AddActionOnClose(() =>
            {
                WindowManager.Instance.Load(WindowManager.WindowName.Authorization);
                AuthorizationController.I.Show(AuthorizationController.PanelType.LOGIN);
            });
        }

        public static void AccountExist(SocketIOEvent e)
        {
            // If the authorization window is not open, the reply is dropped without any message.
            if (AuthorizationController.I != null)
            {
                InputFieldTextValidator.SetError(AuthorizationController.I.RegisterEmailFieldDescription,
                    Helper.GetLocalizationString("ui_account_exists"));
            }
        }

        public static void WrongBetaKey(SocketIOEvent e)
        {
            if (AuthorizationController.I != null)
            {
                InputFieldTextValidator.SetError(AuthorizationController.I.BetaTestKeyFieldDescription,
                    Helper.GetLocalizationString("ui_wrong_betatest_key"));
            }
        }

        public static void OnForgotPassSuccessful(SocketIOEvent e)
        {
            // Unlike the profile window in the reset handlers, this controller is used without a
            // null check.
            ForgotPassWindowController.Instance.Hide();
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_successful_title"), 
                Helper.GetLocalizationString("wnd_notif_forgot_pass_successful_msg"));
            // Unlike AccountCreated, no window is loaded first, so AuthorizationController.I must
            // still exist when the notification closes.
            WindowController.I.AddActionOnClose(() =>
            {
                AuthorizationController.I.Show(AuthorizationController.PanelType.LOGIN);
            });
        }

        public static void OnResetPassSuccessful(SocketIOEvent e)
        {
            if (ProfileWindowController.I != null)
            {
                ProfileWindowController.I.Hide();
            }
            // Reuses the forgot-password texts and adds no close action, so the user stays on the
            // current screen.
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_successful_title"),
                Helper.GetLocalizationString("wnd_notif_forgot_pass_successful_msg"));
        }

        public static void OnForgotPassErrTimeout(SocketIOEvent e)
        {
            ForgotPassWindowController.Instance.Hide();
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_title"),
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_timeout"));
            WindowController.I.AddActionOnClose(() =>
            {
                AuthorizationController.I.Show(AuthorizationController.PanelType.LOGIN);
            });
        }

        public static void OnResetPassErrTimeout(SocketIOEvent e)
        {
            // As in the success case, the profile window may be closed by the time the reply arrives.
            if (ProfileWindowController.I != null)
            {
                ProfileWindowController.I.Hide();
            }
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_title"),
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_timeout"));
        }

        public static void OnForgotPassErrEmail(SocketIOEvent e)
        {

            ForgotPassWindowController.Instance.Hide();
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_title"),
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_email"));
            WindowController.I.AddActionOnClose(() =>
            {
                AuthorizationController.I.Show(AuthorizationController.PanelType.LOGIN);
            });
        }

        /// <summary>
        /// The profile window is not hidden here, so the user can enter the passwords again.
        /// </summary>
        public static void OnResetPassErrPassword(SocketIOEvent e)
        {
            WindowController.I.Show(
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_title"),
                Helper.GetLocalizationString("wnd_notif_forgot_pass_err_password"));
        }

        #region Emit

        /// <summary>
        /// Keys are lowercase here but capitalized in the other requests; each must match what the
        /// server expects.
        /// </summary>
        public static void CreateAccount(string email, string password)
        {
            var json = new JSONObject();
            json.AddField("email", email);
            json.AddField("password", password);
            SocketConnection.Instance.SiteSocket.Emit("CreateAccount", json);
        }

        public static void ForgotPassword(string email)
        {
            var json = new JSONObject();
            json.AddField("Email", email);
            SocketConnection.Instance.SiteSocket.Emit("ForgotPass", json);
        }

        public static void ResetPass(string oldPassword, string newPassword)
        {
            var json = new JSONObject();
            // Requires a logged-in user, since the id comes from Game.I.Me.
            json.AddField("UserId", Game.I.Me.UserId);
            json.AddField("OldPassword", oldPassword);
            json.AddField("NewPassword", newPassword);
            SocketConnection.Instance.SiteSocket.Emit("ResetPass", json);
        }

        #endregion

    }
}
