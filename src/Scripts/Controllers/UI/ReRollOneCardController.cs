/*
 * Click handler on a card view that marks or unmarks the card for a reroll in the shared
 * CardController.I.SelectedCardForReRoll list. It shows or hides the view's cross to match. Init
 * must supply the card before any click, and every exception is logged.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class ReRollOneCardController : MonoBehaviour, IPointerClickHandler
    {
        private Assets.Logic.LogicBushido.Data.Cards.Card _card;
        public CardViewController ViewController;

        private void Awake()
        {
            // Replaces any Inspector value with the CardViewController on the same object.
            ViewController = GetComponent<CardViewController>();
        }

        public void Init(Assets.Logic.LogicBushido.Data.Cards.Card card)
        {
            this._card = card;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            try
            {
                // Once the reroll has happened, all clicks are ignored.
                if (CardController.I.IsReRolled)
                {
                    return;
                }
                // Matching here is by UniqId. A new card is refused once the list holds as many
                // entries as GetMyCountCardInDeck returns, but unmarking a selected card is still
                // allowed.
                if (!CardController.I.SelectedCardForReRoll.Any(x => x.UniqId == _card.UniqId) && CardController.I.SelectedCardForReRoll.Count >= GameState.Instance.CurrentRoom.GetMyCountCardInDeck())
                {
                    return;
                }
                // Toggles the card: a selected card is unmarked and removed, and any other card is
                // marked and added.
                if (CardController.I.SelectedCardForReRoll.Contains(_card))
                {
                    ViewController.CrossRoot.SetActive(false);
                    CardController.I.SelectedCardForReRoll.Remove(_card);
                }
                else
                {
                    ViewController.CrossRoot.SetActive(true);
                    CardController.I.SelectedCardForReRoll.Add(_card);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
