/*
 * Opens the new season window and holds this step until WindowManager no longer reports it active.
 * Play loads the window before calling Show on NewSeasonWindowController.I.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSeasonRewardAvailable : IAnimation
    {
        public AnimationSeasonRewardAvailable()
        {
        }

        #region IAnimation implementation
        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.NewSeason);

        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.NewSeason);
            NewSeasonWindowController.I.Show();
        }
        #endregion
    }

}
