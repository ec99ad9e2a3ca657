/*
 * Runs the Game Center login on iOS and the steps that follow it. LogIn asks for authentication
 * once, then checks on each call whether the game data and menu are ready. When they are, it shows
 * the menu and on a first visit the player profile window. JoinToLobby sends a lobby join over the
 * cloud socket, either with Game Center verification data or with saved login data plus the login
 * hash. Close clears the flag, so the next LogIn asks for authentication again.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Apple;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Controllers
{
    public class iOSLogInController : Logginer
    {
        /// <summary>
        /// Keeps Authenticate to one request until Close resets it.
        /// </summary>
        private bool _authRequestSended;

        //метод вызывает попытку залогинится
        public void LogIn()
        {
            if (!_authRequestSended)
            {
                iOSTools.Instance.Authenticate();
                _authRequestSended = true;
            }


            // если все данные загружены - то мы вывели кнопки
            if (GameState.Instance.AllDataReady && MenuController.I != null)
            {
                // Runs on every call once data is ready, even while MainContollsReady is still
                // false.
                MenuController.I.ShowAllControlls();
                MenuController.I.InitMainControlls();
            }
            
            // Hiding the loader and creating the achievement controller wait for the main controls
            // to be ready.
            if (GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.MainContollsReady)
            {
                LoaderController.I.Hide();

                // Every call that reaches here makes a new "Achievement" GameObject and stores its
                // controller in GameState.
                GameState.Instance.Achievement = new UnityEngine.GameObject("Achievement").AddComponent<AchievementGameCenterController>();

                // Вначале смотрим на наличие действий отключающих обращение к последующим окнам
                if (!AccountAction.Exists(AccountAction.Type.ViewProfile) ||
                    AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewProfile))
                {
                    MainMenuController.I.ShowStartControlls();
                }
                else
                {
                    // First visit: the profile window is loaded, given a close action, then shown
                    // on the Kamon tab with its tabs hidden.
                    BackgroundController.I.Show();
                    WindowManager.Instance.Load(WindowManager.WindowName.PlayerProfile);
                    ProfileWindowController.I.SetOnCloseAction(() =>
                    {
                        MainMenuController.I.ShowStartControlls();
                        BackgroundController.I.Hide();
                        // Recording the action on close means later logins go straight to the
                        // start controls.
                        AccountAction.Do(AccountAction.Type.ViewProfile);
                    });
                    ProfileWindowController.I.TabsGroup.alpha = 0f;
                    ProfileWindowController.I.SuperShow(ProfileWindowController.ContentType.Kamon);
                }
            }
        }

        //метод вызывает приглашение на вход в лобби
        public void JoinToLobby()
        {
            // Game Center verification data takes priority. Without it the saved login data is
            // used, and with neither nothing is sent.
            if (iOSTools.VerificationData != null)
                Helper.SendAction(ServiceState.Instance.SocketCloud, "JoinToLobbyByGameCenter", new JSONObject(Utils.ToJson(iOSTools.VerificationData)), true);
            else
            {
                var logInSavedPalyerData = iOSTools.GetSavedLogInData();
                if (logInSavedPalyerData != null)
                {
                    var data = new JSONObject(Utils.ToJson(logInSavedPalyerData));

                    // The stored login hash is sent along with the saved player data.
                    data.AddField("hash", GameState.Instance.LogInHash);

                    Helper.SendAction(ServiceState.Instance.SocketCloud, "JoinToLobbyByUniqueHash", data, true);
                }
            }
        }

        //метод очищает аунтентификационные данные
        public void Close()
        {
            // Only the request flag is reset; verification and saved data are left as they are.
            _authRequestSended = false;
        }

        public void OnSuccessAuth()
        {
        }
    }
}
