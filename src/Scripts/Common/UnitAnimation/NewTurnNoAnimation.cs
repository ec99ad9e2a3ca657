/*
 * Starts a new round without any animation: the room timer is initialised first, then the
 * new-round event is raised, and it is done at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class NewTurnNoAnimation : IAnimation
    {
        public NewTurnNoAnimation()
        {
        }

        public void Play(AnimationViewController controller)
        {
            GameState.Instance.CurrentRoom.InitTimer();
            GameEventHolder.Instance.NewRoundStart();
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
