/*
 * Refreshes the view in this order: selected-unit moves, bases, timeline and the hand event. It is
 * done at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShowAvailableMoveAnimation : IAnimation
    {
        public ShowAvailableMoveAnimation()
        {
        }

        public void Play(AnimationViewController controller)
        {  
            // While paused nothing is refreshed, yet the animation still completes.
            if (GameState.Instance.State == GameState.States.Pause)
                return;

            GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
            GameState.Instance.ViewUpdater.UpdateBases();
            GameState.Instance.ViewUpdater.UpdateTimeLine();
            GameEventHolder.Instance.OnHandDeckChange(GameState.Instance.CurrentRoom.GetMyHand());
      
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
