/*
 * Opens the campaign reward window with a chest reward for the given win count and stays
 * incomplete while that window is active, so the animation lasts until the player closes it.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationArenaChestReward : IAnimation
    {
        int _winCount;

        public AnimationArenaChestReward(int winCount)
        {
            _winCount = winCount;
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.CampaignReward);
        }

        public void Play(AnimationViewController controller)
        {
            // The window is loaded before its controller's Instance is used to show the chest.
            WindowManager.Instance.Load(WindowManager.WindowName.CampaignReward);
            CampaignRewardWindowController.Instance.Show(CampaignMisisionReward.RewardType.Chest, _winCount);
        }
    }
}
