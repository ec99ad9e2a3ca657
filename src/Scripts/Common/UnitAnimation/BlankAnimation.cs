/*
 * Does nothing on Play and is complete at once, so it can fill a step in a sequence without any
 * visible effect.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class BlankAnimation : IAnimation
    {
        public BlankAnimation()
        {
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {        
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
