/*
 * Loads and shows the campaign-in-development window, and counts as complete only once that window
 * is no longer active.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationCampaignOnDev : IAnimation
    {
        public AnimationCampaignOnDev()
        {
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.CampaignOnDev);
            CampaignOnDevController.Instance.Show();
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.CampaignOnDev);
        }
    }
}
