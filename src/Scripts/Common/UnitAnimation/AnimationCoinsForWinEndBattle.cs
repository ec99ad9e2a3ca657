/*
 * Shows the campaign reward window with a coin reward and blocks the queue while that window stays
 * active.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationCoinsForWinEndBattle : IAnimation
    {
        private int _coinsForWin;

        public AnimationCoinsForWinEndBattle(int coinsForWin)
        {
            _coinsForWin = coinsForWin;
        }

        public bool IsComplete()
        {
            // Done only once the CampaignReward window is no longer active, so later steps wait
            // until it closes.
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.CampaignReward);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.CampaignReward, null);
            CampaignRewardWindowController.Instance.Show(CampaignMisisionReward.RewardType.Coins, _coinsForWin);
        }
    }
}
