/*
 * Opens the guide book window on a given page with its buttons hidden, and stays incomplete while
 * that window is active.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    class GuideBookOpenAnimation : IAnimation
    {
        private int page;

        public GuideBookOpenAnimation(int page)
        {
            this.page = page;
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.GuideBook, null);
            // Button hiding and page choice run inside the callback passed to Show rather than
            // straight after the Show call.
            GuideBookController.Instance.Show(() =>
            {
                GuideBookController.Instance.ShowButtons(false);
                GuideBookController.Instance.OpenBookPage(page);
            });

        }

        public bool IsComplete()
        {
            // Completion follows the window, so it ends when the GuideBook window is closed.
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.GuideBook);
        }
    }
}
