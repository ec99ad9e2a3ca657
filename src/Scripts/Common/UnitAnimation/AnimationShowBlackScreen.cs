/*
 * Fades in the black screen through GameUIHelper and holds the step until the fade's callback sets
 * _animationComplete.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationShowBlackScreen : IAnimation
    {
        bool _animationComplete;
        public AnimationShowBlackScreen()
        {
        }
        #region IAnimation implementation
        /// <summary>
        /// Stays false from construction until Play either receives the fade callback or finds no
        /// GameUIHelper.
        /// </summary>
        public bool IsComplete()
        {
            return _animationComplete;
        }

        public void Play(AnimationViewController controller)
        {
            // With no GameUIHelper instance there is no fade, so this step completes at once.
            if (GameUIHelper.Instance != null)
                GameUIHelper.Instance.ShowBlackScreen(() => { _animationComplete = true; });
            else
                _animationComplete = true;
        }
        #endregion
    }
}
