/*
 * A MonoBehaviour that holds per-platform credential constants and a nested MonoBehaviour that
 * starts DevToDev analytics when it starts.
 */
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using Analytics = DevToDev.Analytics;

namespace Assets.Scripts.DevToDevAnalitics
{
    public class DevToDevWorker : MonoBehaviour
    {        
        const string winAppId = "YOUR_WIN_APP_ID";
        const string winAppSecret = "YOUR_WIN_APP_SECRET";

        const string androidAppId = "";
        const string androidAppSecret = "";

        const string iosAppId = "";
        const string iosAppSecret = "";


        /// <summary>
        /// This is a separate component type nested inside the worker. Only its own Start runs the
        /// setup, so it must be attached to a GameObject in its own right.
        /// </summary>
        public class YourBehaviourScript : MonoBehaviour
        {
            // здесь инициализируем статистику
            void Start()
            {
                // The game version is set before Initialize, so it is in place when the SDK
                // starts.
                Analytics.ApplicationVersion = GameState.GAME_VERSION.ToString();
                Analytics.Initialize(System.String.Empty, System.String.Empty);
            }


        }



    }
}
