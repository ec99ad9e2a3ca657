/*
 * Asks the iOS tools singleton to show the app rating prompt and completes immediately.
 */
using Assets.Scripts.Apple;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRateApp : IAnimation
    {
        public AnimationRateApp()
        {
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // Without an iOSTools instance the request is skipped, and the step still completes.
            if (iOSTools.Instance == null)
                return;

            iOSTools.Instance.RateApp();
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
