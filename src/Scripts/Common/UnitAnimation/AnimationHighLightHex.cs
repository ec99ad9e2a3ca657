/*
 * Keeps one hex given at construction and, when played, has the map view controller highlight it.
 * It finishes immediately, so the next step is not held back.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationHighLightHex : IAnimation
    {
        private Hex _hex;

        public AnimationHighLightHex(Hex hex)
        {
            _hex = hex;
        }

        public void Play(AnimationViewController controller)
        {
            MapViewController.I.HighLightHex(_hex);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
