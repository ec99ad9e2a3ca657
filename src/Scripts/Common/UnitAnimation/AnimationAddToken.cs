/*
 * Places a map token of the given type on a hex through the current room's token manager when
 * played, and reports completion at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationAddToken : IAnimation
    {

        private Hex _hex;
        private MapTokenType _tokenType;


        public AnimationAddToken(Hex hex, MapTokenType type)
        {
            _hex = hex;
            _tokenType = type;
        }

        public void Play(AnimationViewController controller)
        {
            // The literal true is passed through to ApplyNewToken unchanged.
            GameState.Instance.CurrentRoom.MapTokenManager.ApplyNewToken(_hex, _tokenType, true);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
