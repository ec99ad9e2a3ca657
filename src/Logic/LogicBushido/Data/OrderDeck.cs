/*
 * Keeps a player's order cards in three lists: a draw pile (_deck), a hand of at most four drawn
 * cards (_hand), and unit cards (_unitCards) that count as held but never enter the pile. InitDeck
 * fills the pile and draws the opening hand with a local random source. ReRoll, NewRoundCard and
 * GetRandomCard draw with named streams from GameState.Instance.Random. Only the three lists are
 * written to JSON (opt-in), so the random source is rebuilt lazily after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Interfaces;
using Newtonsoft.Json;

namespace Assets.Logic.LogicBushido.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OrderDeck
    {
        /// <summary>
        /// Default stream key passed to GameState.Instance.Random.GetRandom when drawing.
        /// </summary>
        private const string DECK = "Deck";
        /// <summary>
        /// Caps _hand only; unit cards are not counted, so Hand can return more than four cards.
        /// </summary>
        private const int HandSize = 4;

        [JsonProperty]
        private List<Card> _deck;
        [JsonProperty]
        private List<Card> _hand;
        [JsonProperty]
        private List<Card> _unitCards;
        /// <summary>
        /// Has no JsonProperty, so it is null after deserialization until _rnd fills it.
        /// </summary>
        private IBushidoRandom _random;

        public OrderDeck()
        {
            _deck = new List<Card>();
            _hand = new List<Card>();
            _unitCards = new List<Card>();
        }

        /// <summary>
        /// Creates a BushidoRandom on first use; only the opening-hand draw in InitDeck uses this
        /// source.
        /// </summary>
        private IBushidoRandom _rnd
        {
            get
            {
                if (_random == null)
                {
                    _random = new BushidoRandom();
                }
                return _random;
            }
        }

        /// <summary>
        /// The new lists hold the same Card references as the original. A non-null _random is
        /// shared, so draws from either deck advance the same sequence.
        /// </summary>
        public OrderDeck Clone()
        {
            var clone = new OrderDeck();
            clone._deck = new List<Card>(_deck);
            clone._hand = new List<Card>(_hand);
            clone._unitCards = new List<Card>(_unitCards);
            clone._random = _random;
            return clone;
        }

        /// <summary>
        /// Builds a new list on every call, unit cards first, so adding to or removing from the
        /// result leaves the deck unchanged.
        /// </summary>
        public List<Card> Hand
        {
            get
            {
                var hand = new List<Card>();
                hand.AddRange(_unitCards);
                hand.AddRange(_hand);
                return hand;
            }
        }

        /// <summary>
        /// Replaces the pile and the drawn hand but leaves _unitCards as they are. The null checks
        /// cover lists left null by deserialization. If cards holds fewer than four, the hand gets
        /// all of them; for example 3 cards give a hand of 3 and an empty pile.
        /// </summary>
        public void InitDeck(List<Card> cards)
        {
            if (_deck == null)
            {
                _deck = new List<Card>();
            }
            if (_hand == null)
            {
                _hand = new List<Card>();
            }
            if (_unitCards == null)
            {
                _unitCards = new List<Card>();
            }

            _deck.Clear();
            _deck.AddRange(cards);
            _hand.Clear();
            for (int i = 0; i < HandSize; i++)
            {
                if (_deck.Count == 0)
                {
                    break;
                }
                _hand.Add(GetLocalRandomFromDeck());
            }
        }

        public void Add(Card card)
        {
            _deck.Add(card);
        }

        /// <summary>
        /// Concatenates the StaticId of each drawn card in hand order with no separator; unit cards
        /// are left out, and the same cards in a different order give a different string.
        /// </summary>
        public string GetHash()
        {
            var builder = new StringBuilder();
            foreach (var card in _hand)
            {
                builder.Append(card.StaticId);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Moves the card only when it is in the hand and not already in the pile; a card not found
        /// in the hand is left where it is.
        /// </summary>
        private void ReturnToDeck(Card card)
        {
            if (_hand.Contains(card) && !_deck.Contains(card))
            {
                _deck.Add(card);
                _hand.Remove(card);
            }
        }

        /// <summary>
        /// Replacements are drawn before the old cards go back, so a card being rerolled cannot be
        /// drawn again in the same call. Old cards are matched by UniqId. When the pile runs out,
        /// the null draws are skipped: with a hand of 4, rerolling 2 against a pile of 1 draws one
        /// card, returns two and leaves a hand of 3.
        /// </summary>
        public void ReRoll(List<Card> cards, string randomId = DECK)
        {
            var newCards = new List<Card>();
            for (int i = 0; i < cards.Count; i++)
            {
                newCards.Add(GetRandomFromDeck(randomId));
            }

            foreach (var card in cards)
            {
                var handCard = _hand.FirstOrDefault(x => x.UniqId == card.UniqId);
                ReturnToDeck(handCard);
            }

            foreach (var newCard in newCards)
            {
                if (newCard != null)
                {
                    AddToHand(newCard);
                }
            }
        }

        /// <summary>
        /// Each id gets a new Guid as its UniqId, so calling this twice with the same ids gives
        /// cards that no longer match the earlier ones in UseCard or IsCardInMyHand.
        /// </summary>
        public void InitUnitCards(List<string> cards)
        {
            _unitCards.Clear();
            foreach (var cardId in cards)
            {
                _unitCards.Add(new Card(cardId, Guid.NewGuid().ToString()));
            }
        }

        /// <summary>
        /// Removes the chosen card from the pile, so the same entry cannot be drawn twice; returns
        /// null on an empty pile.
        /// </summary>
        private Card GetLocalRandomFromDeck()
        {
            if (_deck.Count == 0)
            {
                return null;
            }
            var card = _deck[_rnd.Next(0, _deck.Count)];
            _deck.Remove(card);
            return card;
        }

        /// <summary>
        /// Same as GetLocalRandomFromDeck, but the index comes from the GameState stream named
        /// randomId.
        /// </summary>
        private Card GetRandomFromDeck(string randomId = DECK)
        {
            if (_deck.Count == 0)
            {
                return null;
            }
            var card = _deck[GameState.Instance.Random.GetRandom(randomId).Next(0, _deck.Count)];
            _deck.Remove(card);
            return card;
        }

        /// <summary>
        /// Adds at most one card per call, and only when the hand holds fewer than four and the
        /// pile is not empty.
        /// </summary>
        public void NewRoundCard()
        {
            if (_hand.Count < HandSize)
            {
                if (_deck.Count == 0)
                {
                    return;
                }
                _hand.Add(GetRandomFromDeck(DECK));
            }
        }

        /// <summary>
        /// Removes every entry with a matching UniqId from both unit cards and the drawn hand; a
        /// card in neither list is a no-op.
        /// </summary>
        public void UseCard(Card card)
        {
            if (_unitCards.Any(x => x.UniqId == card.UniqId))
            {
                _unitCards.RemoveAll(x => x.UniqId == card.UniqId);
            }
            if (_hand.Any(x => x.UniqId == card.UniqId))
            {
                _hand.RemoveAll(x => x.UniqId == card.UniqId);
            }
        }

        public int GetDeckCount()
        {
            return _deck.Count;
        }

        /// <summary>
        /// Matches by UniqId across unit cards and the drawn hand; cards still in the pile count as
        /// not held.
        /// </summary>
        public bool IsCardInMyHand(Card card)
        {
            if (_unitCards.Any(x => x.UniqId == card.UniqId))
            {
                return true;
            }
            if (_hand.Any(x => x.UniqId == card.UniqId))
            {
                return true;
            }
            return false;
        }

        public void ClearUnitCards()
        {
            _unitCards.Clear();
        }

        /// <summary>
        /// Picks from the pile with the default stream without removing the card, so the pile count
        /// stays the same.
        /// </summary>
        public Card GetRandomCard()
        {
            return _deck[GameState.Instance.Random.GetRandom(DECK).Next(0, _deck.Count)];
        }

        /// <summary>
        /// Drops the card without notice when the drawn hand already holds four.
        /// </summary>
        public void AddToHand(Card card)
        {
            if (_hand.Count >= HandSize)
            {
                return;
            }
            _hand.Add(card);
        }

        /// <summary>
        /// Wraps the given list as is, with no copy, so later changes to that list show through
        /// CardInHand.
        /// </summary>
        public class HandDeck
        {
            public List<Card> CardInHand;

            public HandDeck(List<Card> hand)
            {
                CardInHand = hand;
            }
        }
    }
}
