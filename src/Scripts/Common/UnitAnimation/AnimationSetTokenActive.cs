/*
 * Marks the map token on a hex as active through MapViewController and completes at once, so the
 * next step runs without waiting.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSetTokenActive : IAnimation
    {
        Hex _hex;

        public AnimationSetTokenActive(Hex hex)
        {
            _hex = hex;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            MapViewController.I.SetTokenActive(_hex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
