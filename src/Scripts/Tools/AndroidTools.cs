/*
 * Handles Google Play Games sign-in on Android through a lazily created singleton component that
 * survives scene loads. InitPlugin must run first: it configures and activates the Play Games
 * platform and caches the Android package manager that IsPlayServicesAvailable queries.
 * AuthByGoolgeGame authenticates directly when the Play Games app is installed. Otherwise it
 * starts GooglePlayWaiter, which offers the install once and polls every two seconds until the app
 * appears, then retries authentication.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class AndroidTools : MonoBehaviour
    {
        public delegate void SocialAuthCallback(bool success);

        /// <summary>
        /// Set once the install prompt has been shown, so later polling passes do not show it
        /// again.
        /// </summary>
        private bool _installRequestSended = false;
        private bool _isAuth = false;

        private static AndroidTools _instance;
        private AndroidJavaObject _packageManager;

        public bool IsAuth
        {
            get { return _isAuth; }
        }

        public static AndroidTools Instance
        {
            // The first access creates a persistent GameObject to host the component, so
            // coroutines started on it keep running across scene loads.
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("AndroidTools");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<AndroidTools>();
                }

                return _instance;
            }
        }

        public bool IsPlayServicesAvailable()
        {
            AndroidJavaObject launchIntent = null;
            try
            {
                // A null launch intent means the package is not installed. Before InitPlugin,
                // _packageManager is null and the call throws; the exception is caught and the
                // result is reported as unavailable.
                launchIntent = _packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.google.android.play.games");
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e.Message);
            }

            return !(launchIntent == null);
        }

        public void AuthByGoolgeGame(SocialAuthCallback callback)
        {
            if (!IsPlayServicesAvailable())
            {
                StartCoroutine(GooglePlayWaiter(callback));
                return;
            }

            // The result is stored in _isAuth before the callback runs, so GooglePlayWaiter sees
            // it on its next check.
            Social.localUser.Authenticate((bool success) =>
            {
                _isAuth = success;
                callback.Invoke(success);
            });
        }

        public void InitPlugin()
        {
            PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
            PlayGamesClientConfiguration config =
                builder.RequestServerAuthCode(false).RequestIdToken().Build();
            PlayGamesPlatform.InitializeInstance(config);

            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();

            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            _packageManager = jo.Call<AndroidJavaObject>("getPackageManager");

            // GooglePlayWaiter shows the install prompt only when
            // ConfirmationWindowController.Instance is not null, so this window is loaded up
            // front.
            WindowManager.Instance.Load(WindowManager.WindowName.Confirmation, null);
        }

        /// <summary>
        /// Each pass does one of three things. On the first pass where the app is missing and the
        /// window exists, it shows the install prompt. Once the app is installed and not yet
        /// authenticated, it waits 2 s, retries AuthByGoolgeGame and ends. In every other case it
        /// waits 2 s and starts a fresh copy of itself, so polling continues.
        /// </summary>
        public IEnumerator GooglePlayWaiter(SocialAuthCallback callback)
        {
            if (!IsPlayServicesAvailable() && !_installRequestSended && ConfirmationWindowController.Instance != null)
            {
                _installRequestSended = true;

                ConfirmationWindowController.Instance.Show(
                    "googleplaygames_title",
                    "googleplaygames_install",
                    () => { Application.OpenURL("market://details?id=com.google.android.play.games"); },
                    null,
                    "button_install",
                    "button_cancel");
            }
            else if (!_isAuth && IsPlayServicesAvailable())
            {
                yield return new WaitForSeconds(2);

                AuthByGoolgeGame(callback);
                yield break;
            }

            yield return new WaitForSeconds(2);

            StartCoroutine(GooglePlayWaiter(callback));
        }
    }
}
