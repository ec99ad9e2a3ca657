/*
 * Removes a named custom animator from the scene through the controller and completes immediately.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRemoveAnimatorFromScene : IAnimation
    {
        string name;

        public AnimationRemoveAnimatorFromScene(string name)
        {
            this.name = name;
        }

        public void Play(AnimationViewController controller)
        {
            controller.RemoveCustomAnimator(name);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
