/*
 * Opens the campaign shop window when played and stays incomplete until that window is no longer
 * active, so it lasts as long as the shop is open.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationCampaignShopOpen : IAnimation
    {
        int page;

        public AnimationCampaignShopOpen()
        {
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.CampaignShopWindow);
            CampaignShopWindow.Instance.Show();
        }
        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.CampaignShopWindow);
        }
    }
}
