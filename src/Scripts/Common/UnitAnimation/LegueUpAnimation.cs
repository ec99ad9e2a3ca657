/*
 * Loads the LegueUp window, shows it through its controller, and stays incomplete until that
 * window is no longer active.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class LegueUpAnimation : IAnimation
    {
        public LegueUpAnimation()
        {
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.LegueUp);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.LegueUp, null);
            LegueUpWidnowController.I.Show();
         }
    }
}
