/*
 * Runs the iOS account flow from one scene object, which Awake stores as the static Instance. A
 * player with no saved uuid from KeyChain gets a new account, and a player with one logs in with
 * it. A successful Game Center sign-in produces signature data, kept in a static field, that
 * LogInOrBind sends either as a Game Center login or as a bind to the saved account. A failed
 * sign-in sets a static flag that stops the retry in OnSuccessAuth. On resume from a pause the
 * server is pinged, and the socket reconnects if SocketConnection.Ping is still false after
 * PingTimeout.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using System;
using UnityEngine;

namespace Assets.Scripts.Apple
{
    public class iOSTools : MonoBehaviour
    {
        #region APP_REVIEW

        /// <summary>
        /// Delay passed to Waiter before the ping result is checked after a resume.
        /// </summary>
        public float PingTimeout = 2;
        /// <summary>
        /// Store id put into the itms-apps link that OpenMarket opens.
        /// </summary>
        string _appId = "YOUR_APP_STORE_ID";

        #endregion

        #region OnAppPause

        /// <summary>
        /// Pause state from the previous callback, so a reconnect is tried only on a real change
        /// from paused to resumed and not on every unpause event.
        /// </summary>
        public bool AppPaused;

        void OnApplicationPause(bool paused)
        {
            // The old value is read before it is overwritten on the next line; swapping the two
            // lines would stop the reconnect.
            if (!paused && AppPaused) { ReconnectIfNeed(); }
            AppPaused = paused;
        }

        void ReconnectIfNeed()
        {
            // The ping is sent first, so that by the time the wait ends SocketConnection.Ping can
            // show whether an answer arrived.
            GameState.Instance.Emiter.Ping();
            Waiter.Instance.Wait(PingTimeout,
                () => { if (!SocketConnection.Ping) { SocketConnection.Instance.DoReconnect(); } });
        }

        #endregion

        #region GAME_CENTER

        /// <summary>
        /// Set true once a Game Center signature has been generated.
        /// </summary>
        public static bool GameCenterInited;
        /// <summary>
        /// Set only by OnFailed; while it is true, OnSuccessAuth stops calling Authenticate again.
        /// </summary>
        public static bool GameCenterAuthFailed;

        bool _socialAuthenticated;

        /// <summary>
        /// Signature data from the last successful Game Center sign-in, or null until OnSuccess has
        /// run; LogInOrBind and BindUniqIdToAccount do nothing while it is null.
        /// </summary>
        static VerificationPlayerData _verificationData;

        public static VerificationPlayerData VerificationData
        {
            get { return _verificationData; }
        }

        #endregion

        #region MonoBeh and Instance

        public static iOSTools Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }
        #endregion

        #region MonoErrors

        /// <summary>
        /// Fields sent to the server for a Game Center login or bind. PublicKey holds the key URL,
        /// the numeric timestamp is kept as a string, and UserName starts empty until OnSuccess
        /// fills it in.
        /// </summary>
        public class VerificationPlayerData
        {
            public VerificationPlayerData(string publicKeyUrl, ulong timestamp, string signature, string salt, string playerID, string bundleID)
            {
                PublicKey = publicKeyUrl;
                Timestamp = timestamp.ToString();
                Signature = signature;
                Salt = salt;
                PlayerId = playerID;
                BundleId = bundleID;
                UserName = string.Empty;
            }

            public string PublicKey;
            public string Timestamp;
            public string Signature;
            public string Salt;
            public string PlayerId;
            public string BundleId;
            public string UserName;
        }
        #endregion

        #region AUTH

        public void RateApp()
        {
            AppraterScript.ShowRaterPopup();
        }

        public void OpenMarket()
        {
            Application.OpenURL(string.Format("itms-apps://itunes.apple.com/app/id{0}", _appId));
        }

        public void Authenticate()
        {
            CreateOrLogInByUniqueId();
        }


        public void OnSuccessAuth()
        {
            // Если не агентифицирован, то еще раз пробуем авторицироваться
            // до тех пор пока пользователь не разрешит или запретит
            if (!Social.localUser.authenticated && !GameCenterAuthFailed)
            {
                Social.localUser.Authenticate(OnLocalAuthenticateResult);
            }
        }

        /// <summary>
        /// Static, so it works without Instance. A missing record or an empty uuid leads to account
        /// creation, and anything else to a login with the saved data.
        /// </summary>
        public static void CreateOrLogInByUniqueId()
        {
            var data = GetSavedLogInData();
            if (data == null || data.uuid.Equals(string.Empty))
            {
                GameState.Instance.Emiter.CreateAccountByUniqId();
            }
            else
            {
                GameState.Instance.Emiter.LoginByUniqId(data);
            }
        }
        #endregion

        #region GAME_CENTER

        /// <summary>
        /// Already signed in means the signature can be made at once; otherwise Social sign-in runs
        /// first and its callback generates the signature.
        /// </summary>
        public void AuthenticateGameCenter()
        {
            if (Social.localUser.authenticated)
                GameCenterSignature.Generate(OnSuccess, OnFailed);
            else
                Social.localUser.Authenticate(OnLocalAuthenticateResult);
        }

        public void OnLocalAuthenticateResult(bool success)
        {
            if (success)
            {
                Debug.Log("local authentication is success");
                GameCenterSignature.Generate(OnSuccess, OnFailed);
            }
            else
            {
                Debug.Log("local authentification is failed");
                GameCenterAuthFailed = false;
            }
        }

        /// <summary>
        /// Parses the JSON string from KeyChain into LogInSavedData; callers treat a null result
        /// and an empty uuid alike as no saved account.
        /// </summary>
        public static LogInSavedData GetSavedLogInData()
        {
            string data = KeyChain.BindGetKeyChainUser();
            return JsonUtility.FromJson<LogInSavedData>(data);
        }

        public static void ClearSavedLogInData()
        {
            KeyChain.BindDeleteKeyChainUser();
        }

        /// <summary>
        /// Returns early if the current player's GameCenterPlayerId already matches the signed
        /// player, so no duplicate login or bind is sent. Otherwise a player with no saved uuid
        /// logs in by Game Center, and one with a saved uuid has the Game Center account bound to
        /// it.
        /// </summary>
        public static void LogInOrBind()
        {
            if (_verificationData == null ||
                Logic.LogicBushido.Data.Game.I.Me.GameCenterPlayerId == _verificationData.PlayerId)
            { return; }
            var data = GetSavedLogInData();
            if (data == null || data.uuid.Equals(string.Empty))
            {
                GameState.Instance.Emiter.LoginByGameCenter(_verificationData);
            }
            else
            {
                GameState.Instance.Emiter.BindGameCenterAccount(data, _verificationData);
            }
        }

        /// <summary>
        /// Needs both Game Center data and a saved uuid; if either is missing, nothing is sent.
        /// </summary>
        public void BindUniqIdToAccount()
        {
            if (_verificationData == null)
            { return; }
            var data = GetSavedLogInData();
            if (data != null && !data.uuid.Equals(string.Empty))
            {
                GameState.Instance.Emiter.BindUniqueIdToGameCenter(data, _verificationData);
            }
        }

        /// <summary>
        /// Static and marked MonoPInvokeCallback because the native Game Center plugin calls it
        /// directly under AOT compilation, which needs a static target.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(GameCenterSignature.OnSucceeded))]
        public static void OnSuccess(string PublicKeyUrl, ulong timestamp, string signature, string salt, string playerID, string alias, string bundleID)
        {
            Debug.Log("auth in the Game Center is successfully");
            GameCenterInited = true;

            _verificationData = new VerificationPlayerData(PublicKeyUrl, timestamp, signature, salt, playerID, bundleID);
            // The alias argument is not stored; the user name is taken from Social.localUser after
            // the constructor has set it to empty.
            _verificationData.UserName = Social.localUser.userName;

            LogInOrBind();
        }

        /// <summary>
        /// Native failure callback; the flag it sets ends the retry loop in OnSuccessAuth.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(GameCenterSignature.OnFailed))]
        public static void OnFailed(string Reason)
        {
            Debug.LogError("auth in the Game Center is failed! " + Reason);
            GameCenterAuthFailed = true;
        }
        #endregion
    }
}
