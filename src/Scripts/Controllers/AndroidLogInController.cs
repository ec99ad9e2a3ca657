/*
 * Runs the Android sign-in flow through the Logginer interface. LogIn is meant to be called again
 * and again: on the first call it starts a device-id login or account creation, and on later calls
 * it waits until game data and the main menu controls are ready, then hides the loader and shows
 * the beta window, followed by an optional profile window. OnSuccessAuth signs in to Google Play
 * Games and passes the ID token on to either log in or bind it to the saved account. Close resets
 * the one-time auth flag.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using Assets.Scripts.Tools.Android;
using GooglePlayGames;
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class AndroidLogInController : Logginer
    {
        /// <summary>
        /// This is set after the first Auth so that repeated LogIn calls send only one login or
        /// create request. Close clears it, so the next LogIn authenticates again.
        /// </summary>
        private bool _authRequestSended = false;

        #region Ctor
        public AndroidLogInController()
        {
        }

        #endregion

        #region  Interface impl
        public void Close()
        {
            _authRequestSended = false;
        }

        public void JoinToLobby()
        {
            // Nothing is sent when no login data has been saved yet.
            LogInSavedData loginData = Service.Instance.DataBase.GetField<LogInSavedData>("LogInSavedData", false);

            if (loginData != null)
            {
                // The saved login data is serialized to JSON and given the session's LogInHash
                // before it is sent over the cloud socket.
                JSONObject jsonObj = new JSONObject(Utils.ToJson(loginData));
                jsonObj.AddField("hash", GameState.Instance.LogInHash);
                Helper.SendAction(ServiceState.Instance.SocketCloud, "JoinToLobbyByUniqueHash", jsonObj, true);
            }
        }

        public void LogIn()
        {
            if (!_authRequestSended)
            {
                Auth();
                _authRequestSended = true;
            }

            if (GameState.Instance.AllDataReady)
            {
                if (MenuController.I != null)
                {
                    MenuController.I.ShowAllControlls();
                    MenuController.I.InitMainControlls();
                }
            }

            // The menu's main controls must be ready as well as the data. Only then is the loader
            // hidden and the beta window opened.
            if (GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.MainContollsReady)
            {
                LoaderController.I.Hide();

                GameState.Instance.Achievement = new GameObject("Achievement").AddComponent<GoogleGamesAchievement>();

                BackgroundController.I.Show();

                WindowManager.Instance.Load(WindowManager.WindowName.Beta);
                BetaWindowController.Instance.Show();
                BetaWindowController.Instance.SetOnCloseAction(() =>
                {
                    // The profile window is shown only until ViewProfile is recorded. Its close
                    // action calls AccountAction.Do, so PlayerIsDoneAction returns true next time
                    // and the else branch is taken instead.
                    if (AccountAction.Exists(AccountAction.Type.ViewProfile) && !AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewProfile))
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.PlayerProfile);
                        ProfileWindowController.I.SetOnCloseAction(() =>
                        {
                            MainMenuController.I.ShowStartControlls();

                            BackgroundController.I.Hide();
                            AccountAction.Do(AccountAction.Type.ViewProfile);
                        });
                        // The tab group is made invisible with alpha 0, so only the Kamon content
                        // shows.
                        ProfileWindowController.I.TabsGroup.alpha = 0;
                        ProfileWindowController.I.SuperShow(ProfileWindowController.ContentType.Kamon);
                    }
                    else
                    {
                        BackgroundController.I.Hide();
                        MainMenuController.I.ShowStartControlls();
                    }
                });
            }
        }

        public void OnSuccessAuth()
        {
            AndroidTools.Instance.InitPlugin();

            // A failed Google sign-in is only logged here, with no retry or fallback.
            AndroidTools.Instance.AuthByGoolgeGame((success) =>
            {
                if (success)
                {
                    Debug.LogError("Auth success");
                    LogInOrBind();
                }
                else
                {
                    Debug.LogError("Auth error");
                }
            });
        }
        #endregion

        #region Private methods

        private void Auth()
        {
            GameState.Instance.Logger = new ClientLogger();
            GameState.Instance.InstanceHelper = new GameInstanceHelper();
            Service.Instance.InitFields();

            LogInSavedData loginData = Service.Instance.DataBase.GetField<LogInSavedData>("LogInSavedData", false);

            // A missing record or an empty uuid means there is no local account yet, so one is
            // created. Otherwise the stored identity logs in.
            if (loginData == null || loginData.uuid.Equals(string.Empty))
            {
                GameState.Instance.Emiter.CreateAccountByUniqId();
            }
            else
            {
                GameState.Instance.Emiter.LoginByUniqId(loginData);
            }
        }

        private static void LogInOrBind()
        {
            // The Play Games ID token is used for a new Google Play login when no local account
            // exists, or to bind the Google account to the saved account.
            string code = PlayGamesPlatform.Instance.GetIdToken();

            LogInSavedData loginData = Service.Instance.DataBase.GetField<LogInSavedData>("LogInSavedData", false);

            if (loginData == null || loginData.uuid.Equals(string.Empty))
            {
                GameState.Instance.Emiter.LoginByGooglePlayAccount(code);
            }
            else
            {
                GameState.Instance.Emiter.BindGooglePlayAccount(loginData, code);
            }
        }

        #endregion
    }
}
