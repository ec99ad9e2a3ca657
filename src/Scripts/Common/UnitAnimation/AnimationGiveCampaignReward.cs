/*
 * Shows a stored campaign reward in the campaign reward window. It counts as finished only once
 * that window is no longer active, so whatever comes next waits for the window to close.
 */
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationGiveCampaignReward : IAnimation
    {
        private GetterCampaignRewardData _reward;

        public AnimationGiveCampaignReward(GetterCampaignRewardData reward)
        {
            _reward = reward;
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.CampaignReward);
        }

        public void Play(AnimationViewController controller)
        {
            // The window is loaded before the reward is handed to its controller's Show.
            WindowManager.Instance.Load(WindowManager.WindowName.CampaignReward);
            CampaignRewardWindowController.Instance.Show(_reward);
        }
    }
}
