/*
 * Shows a card played by the opponent: builds the card's GameObject without init, activates it and
 * starts its enemy-play animation, which sets _isFinish through the Finish callback.
 */
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class EnemyPlayCardAnimation : IAnimation
    {
        private Card _card;
        private bool _isFinish;

        public EnemyPlayCardAnimation(Card card)
        {
            _card = card;
        }

        public void Play(AnimationViewController controller)
        {
            GameObject cardG = CardController.I.FillCardGONotInit(_card);
            OneCardController cardO = cardG.GetComponent<OneCardController>();
            cardO.gameObject.SetActive(true);
            cardO.EnemyCardPlay(Finish);
        }
        private void Finish()
        {
            _isFinish = true;
        }


        public bool IsComplete()
        {
            // Stays false until OneCardController invokes Finish; if that callback never fires,
            // this never completes.
            return _isFinish;
        }
    }
}
