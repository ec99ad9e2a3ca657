/*
 * Pauses the game through the current room's PauseGame and reports complete immediately, so it
 * does not hold up the steps after it.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationPauseGame : IAnimation
    {         
        public AnimationPauseGame()
        {
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            GameState.Instance.CurrentRoom.PauseGame();
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
