/*
 * Builds inactive card objects for replays from CardPrefab and keeps them under this object; Awake
 * stores the instance in the static I, so callers need the scene object loaded.
 */
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class ReplayCardViewHelper : MonoBehaviour
    {
        public static ReplayCardViewHelper I;

        public GameObject CardPrefab;

        void Awake()
        {
            I = this;
        }

        public GameObject FillCardGONotInit(Card card)
        {
            GameObject card_go = Instantiate(CardPrefab);

            var newCard = card_go.GetComponent<CardViewController>();

            // Only the card's StaticId is passed to the view; the rest of the card is not used
            // here.
            newCard.Init(card.StaticId);
            var onecard_controller = card_go.AddComponent<OneCardController>();
            onecard_controller.CardView = newCard;

            // Returned inactive, so the caller decides when to show it.
            card_go.SetActive(false);

            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            card_go.transform.SetParent(this.transform, false);
            card_go.transform.localScale = new Vector3(1.2f, 1.2f, 1);

            return card_go;
        }
    }
}
