/*
 * Loads the RankUp window and shows it with the rating held before the change, staying incomplete
 * while the window is active.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Data;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class RankUpAnimation : IAnimation
    {
        private Rating _oldRating;

        public RankUpAnimation(Rating oldRating)
        {
            _oldRating = oldRating;
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.RankUp);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.RankUp, null);
            RankUpWindow.I.Show(_oldRating);
        }
    }
}
