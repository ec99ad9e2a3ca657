/*
 * Credits campaign coins and opens the end-of-battle campaign window with the win flag and coin
 * count. The step is held until that window closes.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationOpenEndCampaignBattleWindow : IAnimation
    {
        int coins;
        bool winner;
        public AnimationOpenEndCampaignBattleWindow(bool winner, int coins = -1)
        {
            this.coins = coins;
            this.winner = winner;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // Only a positive count is credited, and only in a SinglePlayerRoom. With the default
            // -1, or with 0, nothing is added, but the window still receives that value.
            if (coins > 0)
            {
                var room = GameState.Instance.CurrentRoom as SinglePlayerRoom;
                if (room != null) room.CampaignHelper.AddCoins(coins);
            }
            WindowManager.Instance.Load(WindowManager.WindowName.EndBattleCampaignWindow);
            EndBattleCampaignController.Instance.InitWindow(winner, coins);
        }
        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.EndBattleCampaignWindow);
        }
        #endregion
    }
}
