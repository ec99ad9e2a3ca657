/*
 * Shows smoke over a list of hexes by handing the list, plus one target hex, to the controller's
 * ShowSmoke. The step does not wait for the effect and completes at once.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSmokeHexes : IAnimation
    {
        List<Hex> _hexes;
        Hex _targetHex;

        public AnimationSmokeHexes(List<Hex> hexes, Hex hex)
        {
            _hexes = hexes;
            _targetHex = hex;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            controller.ShowSmoke(_hexes, _targetHex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
