/*
 * Removes the map token view on a given hex through MapViewController. Nothing is waited on, so
 * the step completes as soon as Play returns.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRemoveMapToken : IAnimation
    {
        Hex _hex;
        public AnimationRemoveMapToken(Hex hex)
        {
            _hex = hex;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            MapViewController.I.RemoveMapToken(_hex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
