/*
 * Sends game statistics to the DevToDev analytics SDK. Building an instance starts the SDK with
 * the current user id and game version. Level-up and tutorial events are then passed straight to
 * the SDK.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using UnityEngine;
using Analytics = DevToDev.Analytics;


namespace Assets.Scripts.DevToDevAnalitics
{
    public class DevToDevStatistics : CrossStatistics
    {
        const string winAppId = "YOUR_WIN_APP_ID";
        const string winAppSecret = "YOUR_WIN_APP_SECRET";

        const string androidAppId = "YOUR_ANDROID_APP_ID";

        const string androidAppSecret = "YOUR_ANDROID_APP_SECRET";

        const string iosAppId = "";
        const string iosAppSecret = "";

        /// <summary>
        /// Init runs here, so Game.I.Me must already exist when an instance is created.
        /// </summary>
        public DevToDevStatistics()
        {
            Init();
        }

        /// <summary>
        /// The user id and version are assigned before Initialize is called. The Android
        /// credentials are passed on every platform.
        /// </summary>
        public void Init()
        {
            Analytics.UserId = Game.I.Me.UserId;
            Analytics.ApplicationVersion = GameState.GAME_VERSION.ToString();
            Analytics.Initialize(androidAppId, androidAppSecret);
        }

        public void LevelUp(int level)
        {

            // The level number goes to the SDK unchanged.
            Analytics.LevelUp(level);
        }

        public void Tutorial(int level)
        {
            Analytics.Tutorial(level);
        }


    }
}
