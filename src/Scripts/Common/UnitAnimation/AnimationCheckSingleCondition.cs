/*
 * Runs the current room's CheckSingleCondition, with the room taken as a SinglePlayerRoom, in
 * order after the steps queued before it, finishing at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationCheckSingleCondition : IAnimation
    {

        public AnimationCheckSingleCondition()
        {
        }

        public void Play(AnimationViewController controller)
        {
            (GameState.Instance.CurrentRoom as SinglePlayerRoom).CheckSingleCondition();
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
