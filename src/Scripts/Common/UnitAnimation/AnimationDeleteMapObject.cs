/*
 * Removes whatever map object sits on the stored hex through the map view controller and finishes
 * at once, letting the next queued step start straight after.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationDeleteMapObject : IAnimation
    {
        private Hex _hex;
        public AnimationDeleteMapObject(Hex hex)
        {
            _hex = hex;
        }

        public void Play(AnimationViewController controller)
        {
            MapViewController.I.RemoveMapObjectOnHex(_hex);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
