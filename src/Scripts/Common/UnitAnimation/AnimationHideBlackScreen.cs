using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;

namespace Assets.Scripts.Common.UnitAnimation
{
    /// <summary>
    /// Waits for the black screen fade to finish before letting the next animation start.
    /// </summary>
    public class AnimationHideBlackScreen : IAnimation
    {
        private bool _animationComplete;

        public AnimationHideBlackScreen()
        {
        }

        public bool IsComplete()
        {
            return _animationComplete;
        }

        public void Play(AnimationViewController controller)
        {
            // With no UI helper there is nothing to hide, so the animation completes at once
            // and the queue moves on.
            if (GameUIHelper.Instance != null)
            {
                // The callback sets the flag only once the hide has finished.
                GameUIHelper.Instance.HideBlackScreen(() => _animationComplete = true);
            }
            else
            {
                _animationComplete = true;
            }
        }
    }
}
