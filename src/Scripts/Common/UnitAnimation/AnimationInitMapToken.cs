/*
 * Creates the view of a map token of a given type on a hex and, when asked, also marks it active
 * and turns off the rays on that hex. All the work happens inside Play, so IsComplete reports done
 * at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationInitMapToken : IAnimation
    {
        MapTokenType _type;
        Hex _hex;
        bool _activateImmidiate;
        public AnimationInitMapToken(MapTokenType type, Hex hex, bool activate = false)
        {
            _type = type;
            _hex = hex;
            _activateImmidiate = activate;
        }
        #region IAnimation implementation

        public void Play(AnimationViewController controller)
        {
            MapViewController.I.InitMapToken(_type, _hex);

            // Activation is optional; with the default constructor argument false, the token is
            // only created.
            if (_activateImmidiate)
            {
                GameState.Instance.ViewUpdater.SetTokenActive(_hex);
                MapViewController.I.SetRayesOff(_hex);
            }
        }

        public bool IsComplete()
        {
            return true;
        }

        #endregion
    }
}
