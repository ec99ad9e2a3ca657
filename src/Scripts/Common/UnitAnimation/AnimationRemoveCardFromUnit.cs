/*
 * Detaches a unit card, by card id, from the unit with the given unique id through the current
 * room. It then reports complete at once, so it never delays the steps after it.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRemoveCardFromUnit : IAnimation
    {
        string _uniqId;
        string _card;
        public AnimationRemoveCardFromUnit(string uniqId, string cardId)
        {
            _uniqId = uniqId;
            _card = cardId;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            GameState.Instance.CurrentRoom.RemoveUnitCardFromUnit( _uniqId, _card);
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
