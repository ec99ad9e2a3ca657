/*
 * During a replay, shows the card being played and finishes when the card view's play effect calls
 * back; outside replays it finishes at once. Completion is held in _isFinish, which is set either
 * directly in Play or by Finish.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationMyCardPlay : IAnimation
    {
        public AnimationMyCardPlay(Card card)
        {
            _card = card;
        }

        #region IAnimation implementation
        private Card _card;
        private bool _isFinish;

        public void Play(AnimationViewController controller)
        {
            // Only a GameReplayRoom gets the visual. The card object is filled without init,
            // activated, and then run through EnemyCardPlay with Finish as its callback.
            if (GameState.Instance.CurrentRoom as GameReplayRoom != null)
            {
                GameObject newCardGO = ReplayCardViewHelper.I.FillCardGONotInit(_card);
                OneCardController oneCardController = newCardGO.GetComponent<OneCardController>();
                oneCardController.gameObject.SetActive(true);
                oneCardController.EnemyCardPlay(Finish); 
            }
            else
                _isFinish = true;
        }

        private void Finish()
        {
            _isFinish = true;
        }

        public bool IsComplete()
        {
            return _isFinish;
        }
    }

    #endregion
}
