/*
 * Opens the new-mode-available window and holds this step until WindowManager reports that window
 * inactive. Play loads the window through WindowManager first, then calls Show on its controller.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationNewModeAvailable : IAnimation
    {
        public AnimationNewModeAvailable()
        {
        }

        #region IAnimation implementation
        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.NewModeAvailable);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.NewModeAvailable);
            NewModeAvailableWindowController.I.Show();
        }
        #endregion
    }
}
