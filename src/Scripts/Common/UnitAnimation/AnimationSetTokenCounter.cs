/*
 * Sets the counter shown on the map token at a hex to a given number through MapViewController,
 * then reports complete at once.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSetTokenCounter : IAnimation
    {
        int _count;
        Hex _hex;

        public AnimationSetTokenCounter(int count, Hex hex)
        {
            _count = count;
            _hex = hex;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            MapViewController.I.SetTokenCounter(_count, _hex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
