/*
 * Runs the client login flow. If no token is stored, it opens the authorization window once config
 * is loaded. If a token is stored, it sends a single login request and then, on each call, checks
 * whether game data and the main menu are ready. Once both are ready, it hides the loader, creates
 * the achievement controller, and opens either the profile window or the main menu start controls.
 * Close clears the sent flag so that the next LogIn sends the request again.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Apple;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using System;
using Object = System.Object;


namespace Assets.Scripts.Controllers
{
    public class OldLogginer : Assets.Logic.LogicBushido.Data.Logginer
    {
        /// <summary>
        /// Keeps repeated LogIn calls from resending the login request until Close resets it.
        /// </summary>
        private bool _authRequestSended;

        public void LogIn()
        {
            if (!PlayerPrefs.HasKey("token"))
            {
                // With no config yet, nothing happens, and a later call has to retry.
                if (Game.I.Config == null)
                    return;

                WindowManager.Instance.Load(WindowManager.WindowName.Authorization);
                AuthorizationController.I.Show(AuthorizationController.I.StartShowPanel);
                LoaderController.I.SetWithBackGround(false);
                LoaderController.I.SuperHide();
            }
            else
            {
                if (!_authRequestSended)
                {
                    GameState.Instance.Token = PlayerPrefs.GetString("token");
                    GameState.Instance.Email = PlayerPrefs.GetString("email");
                    GameState.Instance.Emiter.LogIn();
                    _authRequestSended = true;
                }

                // Runs on every call once data is ready; the next check then needs
                // MainContollsReady before it finishes the login.
                if (GameState.Instance.AllDataReady && MenuController.I != null)
                {
                    MenuController.I.ShowAllControlls();
                    MenuController.I.InitMainControlls();
                }
                if (GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.MainContollsReady)
                {
                    LoaderController.I.Hide();
                    GameState.Instance.Achievement = new GameObject("Achievement").AddComponent<AchievementGameCenterController>();

                    // The profile is shown only when this action is defined and the player has not
                    // done it yet. The close handler records the action, so later logins go
                    // straight to the start controls.
                    if (AccountAction.Exists(AccountAction.Type.ViewProfile)
                        && !AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewProfile))
                    {
                        BackgroundController.I.Show();
                        WindowManager.Instance.Load(WindowManager.WindowName.PlayerProfile);

                        ProfileWindowController.I.SetOnCloseAction(() =>
                        {
                            MainMenuController.I.ShowStartControlls();

                            BackgroundController.I.Hide();
                            AccountAction.Do(AccountAction.Type.ViewProfile);
                        });

                        // Sets the tab group's alpha to 0 before the profile opens on its Kamon
                        // content.
                        ProfileWindowController.I.TabsGroup.alpha = 0;
                        ProfileWindowController.I.SuperShow(ProfileWindowController.ContentType.Kamon);
                    }
                    else
                    {                    
                        MainMenuController.I.ShowStartControlls();
                    }
                }
            }
        }
        /// <summary>
        /// Returns without sending when Helper.EmptyString reports the token empty. Otherwise it
        /// sends the JoinToLobby action over SocketCloud with the token serialized to JSON.
        /// </summary>
        public void JoinToLobby()
        {
            if (Helper.EmptyString(GameState.Instance.Token))
                return;
            var dt = new JSONObject();
            Helper.SendAction(ServiceState.Instance.SocketCloud, "JoinToLobby",
                new JSONObject(Utils.ToJson(GameState.Instance.Token)), true);

        }

        public void Close()
        {
            _authRequestSended = false;
        }

        public void OnSuccessAuth()
        {
        }
    }
}
