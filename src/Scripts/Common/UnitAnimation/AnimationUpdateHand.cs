/*
 * Redraws the hand from the current room's GetMyHand and completes immediately. If no
 * CardController instance exists, the refresh is skipped and the step still completes.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationUpdateHand : IAnimation
    {
        public AnimationUpdateHand()
        {
        }

        #region IAnimation implementation
        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            if (CardController.I != null)
                CardController.I.UpdateHand(GameState.Instance.CurrentRoom.GetMyHand());
        }
        #endregion
    }
}
