/*
 * Rerolls the hand through CardController, then waits until the room reports AllReady rather than
 * until the reroll visuals end.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ReRollCardAnimation : IAnimation
    {
        public ReRollCardAnimation()
        {
        }

        public bool IsComplete()
        {
            return GameState.Instance.CurrentRoom.AllReady;
        }

        public void Play(AnimationViewController controller)
        {
            CardController.I.ReRollHand();
        }
    }
}
