/*
 * Removes a unit, by its unique id, from the current room's queue when this step is played, not
 * when it is built, and reports done immediately.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationDeleteUnitFromQueue : IAnimation
    {
        private string _uniqId;

        public AnimationDeleteUnitFromQueue(string uniqId)
        {
            _uniqId = uniqId;
        }

        public void Play(AnimationViewController controller)
        {
            GameState.Instance.CurrentRoom.DeleteUnitFromQueue(_uniqId);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
