/*
 * Asks the game's view updater to recompute the selected unit's available moves, then reports
 * complete at once so the next step is not delayed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationUpdateAvailableMove : IAnimation
    {
        public AnimationUpdateAvailableMove()
        {
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
