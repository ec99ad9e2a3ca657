/*
 * Waits on the shared Waiter and completes when the Waiter's callback sets _isFinish.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationPause : IAnimation
    {
        int pause;
        bool _isFinish;
        public AnimationPause(int pause)
        {
            this.pause = pause;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
           // The callback given to Waiter is the only place _isFinish becomes true, so the step
           // stays incomplete until Waiter fires it.
           Waiter.Instance.Wait(3, () => { _isFinish = true; });
        }

        public bool IsComplete()
        {
            return _isFinish;
        }
        #endregion

    }
}
