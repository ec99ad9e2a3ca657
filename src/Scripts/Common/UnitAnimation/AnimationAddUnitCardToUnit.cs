/*
 * Adds a card id to a unit in the current room, looked up by the unit's unique id, when played; it
 * finishes at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationAddUnitCardToUnit : IAnimation
    {
        private string _uniqId;
        private string _card;

        public AnimationAddUnitCardToUnit(string uniqId, string cardId)
        {
            _uniqId = uniqId;
            _card = cardId;
        }

        public void Play(AnimationViewController controller)
        {
            GameState.Instance.CurrentRoom.AddUnitCardToUnit(_uniqId, _card);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
