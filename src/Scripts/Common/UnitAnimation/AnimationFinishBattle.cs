/*
 * In single-player games playing this does nothing. Otherwise it pauses the current room without
 * lines and starts the loader in its wait-finish-battle mode. It reports complete at once, so
 * nothing waits on the loader.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI.Loader;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationFinishBattle : IAnimation
    {
        public AnimationFinishBattle()
        {
        }

        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            if (GameState.Instance.IsSinglePlayer)
                return;

            GameState.Instance.CurrentRoom.PauseGameNoLines();
            LoaderController.I.StartLoad(LoaderController.TypeLoad.WAIT_FINISH_BATTLE);
        }
    }
}
