/*
 * Starts a camera move to a hex with both controller flags set and reports done at once, so the
 * move does not hold up what follows.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class MoveCameraToHexAnimation : IAnimation
    {
        private Hex _hex;


        public MoveCameraToHexAnimation(Hex hex)
        {
            _hex = hex;
        }

        public void Play(AnimationViewController controller)
        {
            controller.MoveCameraToHex(_hex, true, true);
        }
        public bool IsComplete()
        {
            return true;
        }
    }
}
