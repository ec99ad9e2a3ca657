/*
 * Clears every unit from the animation controller in one step, passing true to ClearUnits, and
 * finishes at once.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationCleareAllUnits : IAnimation
    {

        public AnimationCleareAllUnits()
        {
        }

        public void Play(AnimationViewController controller)
        {
            controller.ClearUnits(true);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
