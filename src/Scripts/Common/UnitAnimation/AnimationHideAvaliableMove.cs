/*
 * Asks the game state's view updater to hide the available-move display when played. It reports
 * itself complete immediately.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationHideAvaliableMove : IAnimation
    {
        public AnimationHideAvaliableMove()
        {
        }

        public void Play(AnimationViewController controller)
        {
            GameState.Instance.ViewUpdater.HideAvaliableMove();
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
