/*
 * Ends the battle by executing a GiveUpAction through GameController with empty StringParams. It
 * reports complete immediately, so no animation is shown for it.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class EndBattleNoAnimation : IAnimation
    {
        public EndBattleNoAnimation()
        {
        }
        #region IAnimation implementation
        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            GameController.ExecuteAction(ActionType.GiveUpAction, new StringParams());
        }
        #endregion
    }
}
