/*
 * Keeps the on-screen hand in step with the room's card list by mapping each spawned card object
 * to its Card in _hand. UpdateHand is the entry point: it removes stale objects, spawns new ones,
 * then lays out, marks, prices and counts them. Playing goes from UseCard or ShowTarget to
 * AbilityTargetSelector; the resulting OnCardUse event only drops the card from _hand, and
 * UpdatePositions(GameObject) later destroys the leftover object. Rerolling runs ReRollHand, then
 * ReRoll on button or timer, then FinishReRoll, which rebuilds the hand and reports ready to the
 * socket.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.CanPlayConditions;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CardController : MonoBehaviour
    {
        #region Singltone

        public static CardController Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            // For a 1920 by 1080 screen this logs 1536 * 1920 / 1080, about 2730.7. The value is
            // only logged.
            Debug.Log("startXPosition - " + 1536f * Screen.width / Screen.height);
        }

        #endregion
        public RectTransform CardCanvasRect;
        public List<CardPosition> cardPositions;
        public GameObject CardPrefab;
        public GameObject CardRoot;
        public Text CardCount;
        public Image CardBlockClickImage;
        public Button CardBlockClickButton;

        public CanvasGroup ReRollControlls;
        public Tools.UITimer Timer;
        public Button ReRollButton;

        public RectTransform HudMiddle;
        public RectTransform HudRight;

        public Sprite[] Sprites;

        /// <summary>
        /// Base values for GetCardPositionForIndex: each slot moves 170 to the right and each fan
        /// step moves 8 up from a base height of 54.
        /// </summary>
        private float startXPosition = 364;
        private float betweenXPosition = 170;

        private float startYPosition = 54f;
        private float betweenYPosition = 8f;

        /// <summary>
        /// Filled lazily by GetSpriteForCard. It is created in Start, so a lookup before Start
        /// would throw.
        /// </summary>
        private Dictionary<string, Sprite> _cardSprites;

        public bool IsStartDrag;
        public bool BigCardShow;
        /// <summary>
        /// The flag and the object that last set it. SetPreparePlay uses the object so that one
        /// card cannot clear another card's flag.
        /// </summary>
        private bool _preparePlay;
        private GameObject _preparePlayGO;

        public HudSeparatorController HudSeparator;

        [HideInInspector]
        public GameObject SelectedCard;

        /// <summary>
        /// Maps each spawned card object to its Card and is created in Start.
        /// UpdatePositions(GameObject) destroys an object that is not a key here, and HideBigCard
        /// does the same.
        /// </summary>
        private Dictionary<GameObject, Card> _hand;

        #region InitCards
        /// <summary>
        /// Обновление и ререндер карт в руке
        /// </summary>
        /// <param name="newHand"></param>
        public void UpdateHand(List<Card> newHand)
        {
            try
            {
                Debug.Log("UpdateHand");
                IsStartDrag = false;
                _preparePlay = false;
                // Enumerates a copy because removing from _hand while enumerating it would throw
                // an InvalidOperationException.
                var oldHandRef = new Dictionary<GameObject, Card>(_hand);

                foreach (var handCard in oldHandRef)
                {
                    // Cards are matched by UniqId, so a card that changes other data but keeps its
                    // id keeps its object.
                    if (!newHand.Any(x => x.UniqId.Equals(handCard.Value.UniqId)))
                    {
                        _hand.Remove(handCard.Key);
                        Destroy(handCard.Key);
                    }
                }

                // Taken after the removals, so it holds only cards that survive into the new hand.
                var currentHand = new List<Card>(_hand.Values);

                foreach (var card in newHand)
                {
                    if (!currentHand.Any(x => x.UniqId.Equals(card.UniqId)))
                    {
                        addNewCard(card);
                    }
                    else
                    {
                        // This lookup uses Card.Equals rather than UniqId. If no entry matches,
                        // the key is null and the card is skipped.
                        var cardGo = _hand.FirstOrDefault(x => x.Value.Equals(card)).Key;
                        if (cardGo == null)
                            continue;
                        // Turns an existing card back from reroll behaviour to normal hand
                        // behaviour, which matters after ReRollHand enabled rerolling on it.
                        cardGo.GetComponent<ReRollOneCardController>().enabled = false;
                        cardGo.GetComponent<OneCardController>().enabled = true;
                    }
                }

                // UpdatePositions also resizes the HUD, so layout has to finish before the
                // markers, costs and count label are refreshed.
                UpdatePositions();
                CheckCanPlayCard();
                UpdateCardCosts();
                CheckCardCount();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void UpdateCardCosts()
        {
            try
            {
                foreach (var handCard in _hand.Keys)
                {
                    var cardView = handCard.GetComponent<CardViewController>();
                    cardView.UpdateCost();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void CheckCardCount()
        {
            try
            {
                CardCount.text = GameState.Instance.CurrentRoom.GetMyCardCount().ToString();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Обновляет данные, которые зависят от условия того, что игрок может сыграть карту в данный момент
        /// </summary>
        public void CheckCanPlayCard()
        {
            try
            {
                foreach (var handCard in _hand)
                {
                    // When it is not the player's turn, both markers are hidden whatever the
                    // card's condition.
                    if (!GameState.Instance.CurrentRoom.IsMyTurn())
                    {
                        handCard.Key.GetChildByName("CanUse").SetActive(false);
                        handCard.Key.GetChildByName("CantUse").SetActive(false);
                        continue;
                    }

                    // A playable card only has CantUse hidden; CanUse is left as it was.
                    if (CanPlayCondition.CanPlayNow(Game.I.Config.Cards[handCard.Value.StaticId]))
                    {
                        handCard.Key.GetChildByName("CantUse").SetActive(false);
                        continue;
                    }

                    handCard.Key.GetChildByName("CantUse").SetActive(true);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public bool IsPreparePlay()
        {
            return _preparePlay;
        }

        /// <summary>
        /// Количество карт заказов у игрока
        /// </summary>
        public int OrderCountInHand
        {
            // Counted afresh on every read from the config's IsUnitCard flag, so it always
            // reflects the current _hand.
            get { return _hand.Count(x => !Game.I.Config.Cards[x.Value.StaticId].IsUnitCard); }
        }

        /// <summary>
        /// Препятствует Easy Mode для новых карт
        /// </summary>
        public void SetPreparePlay(bool value, GameObject go)
        {
            try
            {
                // Passing true always takes ownership. Passing false clears the flag only for the
                // owner: after card A sets it, a false from card B leaves it set and a false from
                // A clears it.
                if (value)
                {
                    _preparePlay = value;
                    _preparePlayGO = go;
                }
                else if (_preparePlayGO == go)
                {
                    _preparePlay = value;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void UpdateHud()
        {
            try
            {
                // The middle HUD is hidden when the hand is empty and shown otherwise.
                if (_hand.Count == 0)
                {
                    HudMiddle.gameObject.SetActive(false);
                }
                else
                {
                    HudMiddle.gameObject.SetActive(true);
                }
                // With 2 order cards this gives 185*2 + 2*10 + 53 + 2*5 = 453, and the separator
                // then shows a count of 2.
                var posHud = (betweenXPosition + 15) * OrderCountInHand + (4 - OrderCountInHand) * 10 + 53f + (4 - OrderCountInHand) * 5;
                HudSeparator.transform.localPosition = new Vector3(posHud, HudSeparator.transform.localPosition.y);
                HudSeparator.SetCount(4 - OrderCountInHand);

                // Adds 150 when any unit card is in hand and 50 otherwise. With 5 cards including
                // a unit card the width is 925 - 10 + 150 = 1065, and HudRight moves to 1105.
                float width = (betweenXPosition + 15) * _hand.Count + (4 - _hand.Count) * 10 + (!_hand.Any(x => Game.I.Config.Cards[x.Value.StaticId].IsUnitCard) ? 50 : 150);
                HudMiddle.sizeDelta = new Vector2(width, HudMiddle.rect.height);
                HudRight.localPosition = new Vector3(width + 40, HudRight.localPosition.y);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        #endregion


        #region UseCard
        public static CardController I { get; private set; }

        /// <summary>
        /// Removes the entry only; the object stays in the scene until UpdatePositions(GameObject)
        /// destroys it.
        /// </summary>
        private void deleteCard(GameObject handCard)
        {
            try
            {
                _hand.Remove(handCard);
            }
            catch (Exception e)
            {

                GameState.Instance.Logger.LogException(e.ToString());
            }

        }

        private void addNewCard(Card card)
        {
            try
            {
                // A failure in FillCardGO is logged, and the card is then left out of _hand.
                var newGO = FillCardGO(card);
                _hand.Add(newGO, card);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }

        }

        /// <summary>
        /// Создает и заполняет префаб карты
        /// </summary>
        private GameObject FillCardGO(Card card)
        {
            var go = Instantiate(CardPrefab);
            go.transform.SetParent(transform, false);
            // Spawned at 1.2 scale under this controller. ReRollHand later tweens the scale to
            // 0.9.
            go.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            var cardView = go.GetComponent<CardViewController>();
            cardView.Init(card.StaticId);

            var oneCard = go.AddComponent<OneCardController>();
            oneCard.CardView = cardView;
            go.GetChildByName("Shadow").SetActive(true);

            // Added disabled; ReRollHand enables it on order cards and UpdateHand disables it
            // again.
            var reRollCard = go.AddComponent<ReRollOneCardController>();
            reRollCard.Init(card);
            reRollCard.enabled = false;

            return go;
        }

        /// <summary>
        /// Создает и заполняет префаб карты НЕ инициализированого
        /// </summary>
        public GameObject FillCardGONotInit(Card card)
        {
            // Unlike FillCardGO, this object is never added to _hand, gets no
            // ReRollOneCardController and starts inactive. Passing it to
            // UpdatePositions(GameObject) therefore destroys it.
            var go = Instantiate(CardPrefab);
            var cardView = go.GetComponent<CardViewController>();
            cardView.Init(card.StaticId);

            var oneCard = go.AddComponent<OneCardController>();
            oneCard.CardView = cardView;
            go.SetActive(false);

            go.transform.SetParent(transform, false);
            go.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            return go;
        }

        public Sprite GetSpriteForCard(string name)
        {
            // Cached sprites are returned without asking the asset manager again.
            if (_cardSprites.ContainsKey(name))
            {
                return _cardSprites[name];
            }


            var sprite = BushidoAssetManager.Instance.GetSprite(name);
            if (sprite != null)
            {
                _cardSprites.Add(name, sprite);
                return sprite;
            }

            // A missing sprite falls back to "noimage" through one recursive call, which cannot
            // recurse further because of this name check. If "noimage" is missing too, the result
            // is null. Misses are not cached, so each one asks the asset manager again.
            if (!name.Equals("noimage"))
            {
                sprite = GetSpriteForCard("noimage");
            }

            return sprite;
        }
        #endregion

        #region UseCard
        /// <summary>
        /// Вызывается при использовании карты в руке
        /// </summary>
        public void UseCard()
        {
            try
            {
                // A selected object that is not in the hand does nothing.
                if (!_hand.ContainsKey(SelectedCard))
                {
                    return;
                }

                var cardInHand = _hand[SelectedCard];

                // Checks turn and play condition but not cost; ShowTarget and IsCardGOCanPlay
                // compare the cost with moral.
                if (SelectedCard != null && GameState.Instance.CurrentRoom.IsMyTurn() && CanPlayCondition.CanPlayNow(Game.I.Config.Cards[cardInHand.StaticId]))
                {
                    // Only starts target selection. Leaving the hand happens later, when OnCardUse
                    // reports the card.
                    AbilityTargetSelector.I.SelectTarget(cardInHand, SelectedCard);
                    Debug.Log("Все условия соблюдены, карта использована");
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Вызывается при перетаскивании карты в руке
        /// </summary>
        public void ShowTarget(GameObject go)
        {
            try
            {
                var cardInHand = _hand[go];
                // The lookup comes first, so an object missing from _hand throws and is only
                // logged. This check covers cost but not CanPlayNow.
                if (go != null && GameState.Instance.CurrentRoom.IsMyTurn() && GameState.Instance.CurrentRoom.GetMyMoral() >= Game.I.Config.Cards[cardInHand.StaticId].CostToPlay)
                {
                    AbilityTargetSelector.I.ShowTargets(cardInHand, go, false);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }


        /// <summary>
        /// Вызывается при использовании карты (себя или соперника)
        /// </summary>
        public void OnCardUse(Card card)
        {
            try
            {
                var cardInHand = _hand.Values.FirstOrDefault(x => x.UniqId == card.UniqId);

                // A card that is not in the hand, or any card while the local id is "AI", takes
                // the enemy animation path.
                if (cardInHand == null || GameState.Instance.MyId.Equals("AI"))
                {
                    OnUseNotMyCard(card);
                }
                else
                {
                    OnUseMyCard(cardInHand);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Использование своей карты
        /// </summary>
        private void OnUseMyCard(Card cardInHand)
        {
            try
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MyCard, cardInHand, null, null, null);

                Debug.Log("UseMyCard - " + cardInHand.StaticId + " " + cardInHand.UniqId);

                // The matching object is looked up by UniqId and dropped from _hand; its
                // GameObject remains until UpdatePositions(GameObject) is called for it.
                var goForDestroy = _hand.FirstOrDefault(x => x.Value.UniqId == cardInHand.UniqId).Key;
                deleteCard(goForDestroy);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Использование карты соперником
        /// </summary>
        private void OnUseNotMyCard(Card card)
        {
            try
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EnemyCard, card, null, null, null);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        #endregion

        #region ReRoll

        /// <summary>
        /// Set to false when a reroll phase starts, and set to true by ReRoll and by FinishReRoll.
        /// </summary>
        public bool IsReRolled;


        /// <summary>
        /// Cleared by ReRollHand and read by ReRoll, which sends it as the list of cards to
        /// replace.
        /// </summary>
        public List<Card> SelectedCardForReRoll = new List<Card>();

        public void ReRollHand()
        {
            try
            {
                IsReRolled = false;
                // With no cards there is nothing to pick, so the phase ends at once through
                // FinishReRoll.
                if (GameState.Instance.CurrentRoom.GetMyCardCount() == 0)
                {
                    FinishReRoll();
                    return;
                }
                // Lets the reroll controls catch input while the phase is open; ReRoll turns this
                // off.
                ReRollControlls.blocksRaycasts = true;
                SelectedCardForReRoll.Clear();
                BlurController.Instance.EnableBlur(true);
                Helper.EnableBlur(BlurController.Instance.CardCamera, false);

                ReRollControlls.DOFade(1, 0.5f);

                // After 30 seconds the timer calls ReRoll, so the phase ends even without a button
                // press.
                Timer.Init(30);
                Timer.Subscribe(() => { ReRoll(); });
                Timer.Run();

                // Lays order cards out in a row centred on zero. With a card width of 200 and 4
                // cards, allcardSize is 800, startXmove starts at -400 and the centres are -300,
                // -100, 100 and 300.
                var cardSize =_hand.First().Key.GetComponent<RectTransform>().sizeDelta.x;

                var allcardSize = cardSize * _hand.Count;

                var startXmove = -allcardSize / 2;
                foreach (var item in _hand)
                {
                    // Unit cards keep their place and get no reroll behaviour.
                    if(Game.I.Config.Cards[item.Value.StaticId].IsUnitCard)
                    {
                        continue;
                    }
                    item.Key.GetComponent<ReRollOneCardController>().enabled = true;
                    item.Key.GetComponent<ReRollOneCardController>().ViewController.CanUse.SetActive(false);
                    item.Key.GetComponent<ReRollOneCardController>().ViewController.CantUse.SetActive(false);
                    item.Key.GetComponent<RectTransform>()
                   .DOLocalMove(new Vector2(startXmove + cardSize / 2, 0), 0.5f);
                    item.Key.transform.DOScale(new Vector3(0.9f, 0.9f, 1f), 0.5f);
                    item.Key.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);

                    startXmove += cardSize;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void ReRoll()
        {
            try
            {
                IsReRolled = true;
                ReRollButton.gameObject.SetActive(false);
                ReRollControlls.blocksRaycasts = false;
                Timer.Clear();

                // If nothing is selected, the phase ends at once without sending an action.
                if (SelectedCardForReRoll.Count == 0)
                {
                    FinishReRoll();
                    return;
                }

                // A snapshot of the hand before the action is sent, so cards that appear
                // afterwards can be found by UniqId.
                var currentCards = new List<Card>();
                currentCards.AddRange(GameState.Instance.CurrentRoom.GetMyHand());

                GameState.Instance.ActionSender.SendAction(ActionType.ReRollCard, new ActionReRollCard.ReRollCardStruct()
                {
                    PlayerId = Game.I.Me.UserId,
                    Cards = SelectedCardForReRoll,
                }, null);

                // The new cards are those in the room hand whose UniqId was not in the snapshot.
                var newCards = GameState.Instance.CurrentRoom.GetMyHand().FindAll(x => currentCards.FirstOrDefault(k => k.UniqId == x.UniqId) == null);

                // The objects of the selected cards, found by UniqId. Each one is given the next
                // new card in turn.
                var cardsForReplace = (_hand.Where(x=> SelectedCardForReRoll.FirstOrDefault(k => k.UniqId == x.Value.UniqId) != null)).Select(x => x.Key).ToList();
                // Shared by every flip callback so that WaitFinishReRoll is started once, by the
                // first card whose flip completes.
                bool subscribed = false;
                foreach (var cardForReplace in cardsForReplace)
                {
                    var newCard = newCards.FirstOrDefault();
                    string cardCode;
                    // When there are fewer new cards than selected objects, the rest keep their
                    // old face.
                    if (newCard == null)
                    {
                        break;
                    }
                    cardCode = newCard.StaticId;
                    newCards.Remove(newCard);
                    // Turns the card 90 degrees about Y until it is edge-on, swaps its face while
                    // it is invisible, then turns it 90 degrees back.
                    cardForReplace.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd)
                        .OnComplete(() =>
                        {
                            var view = cardForReplace.GetComponent<CardViewController>();
                            view.CrossRoot.SetActive(false);
                            view.Init(cardCode);
                            view.CantUse.SetActive(false);
                            void action()
                            {
                                if (!subscribed)
                                {
                                    StartCoroutine(WaitFinishReRoll());
                                    subscribed = true;
                                }
                            }
                            cardForReplace.transform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd)
                            .OnComplete(action);                            
                        });
                }

            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private IEnumerator WaitFinishReRoll()
        {
            // Waits 1.5 seconds after the first flip completes, which leaves room for the other
            // flips, each lasting 1 second.
            yield return new WaitForSeconds(1.5f);
            FinishReRoll();
        }

        private void FinishReRoll()
        {
            try
            {
                IsReRolled = true;
                // Rebuilds the hand from the room, which restores normal card behaviour and the
                // layout. IsReRolled is set here too because the empty-hand path skips ReRoll.
                UpdateHand(GameState.Instance.CurrentRoom.GetMyHand());
                ReRollControlls.DOFade(0, 0.5f);
                BlurController.Instance.EnableBlur(false);

                LoaderController.I.StartLoad(LoaderController.TypeLoad.WAIT_RE_ROLL);
                // Shows the wait-for-reroll loader and then reports readiness to the socket.
                SocketCloud.Ready();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        #endregion

        #region CardPositions
        private void UpdatePositions()
        {
            try
            {
                // Splits the hand into unit cards and order cards by the config's IsUnitCard flag.
                // Unit cards are then sorted by StaticId.
                var unitCards = _hand.Where(x => Game.I.Config.Cards[x.Value.StaticId].IsUnitCard).ToDictionary(x => x.Key, x => x.Value);
                var orderCardsDic = _hand.Where(x => !Game.I.Config.Cards[x.Value.StaticId].IsUnitCard).ToDictionary(x => x.Key, x => x.Value);
                var unsortedDic = unitCards.OrderBy(x => x.Value.StaticId).ToDictionary(x => x.Key, x => x.Value);
                var newDic = new Dictionary<GameObject, Card>();
                // Card ids of the selected unit, with duplicates removed. The first hand card for
                // each id is placed first, in this list's order.
                var soloCards = (GameState.Instance.CurrentRoom.GetUnitCardIds(GameState.Instance.CurrentRoom.SelectedUnit)).Distinct().ToList();
                var pairCards = new Dictionary<GameObject, Card>();
                foreach (var staticId in soloCards)
                {
                    if (unsortedDic.Any(x => x.Value.StaticId.Equals(staticId)))
                    {
                        var prepareCard = unsortedDic.First(x => x.Value.StaticId.Equals(staticId));
                        pairCards.Add(prepareCard.Key, prepareCard.Value);
                    }
                }

                // The remaining unit cards follow in StaticId order, skipping any already placed,
                // compared by UniqId.
                foreach (var unsortedCard in unsortedDic)
                {
                    if (pairCards.All(x => !x.Value.UniqId.Equals(unsortedCard.Value.UniqId)))
                    {
                        pairCards.Add(unsortedCard.Key, unsortedCard.Value);
                    }
                }

                // Order cards are added before unit cards, so they take the lowest slot indexes.
                foreach (var orderCard in orderCardsDic)
                {
                    newDic.Add(orderCard.Key, orderCard.Value);
                }

                foreach (var pairCard in pairCards)
                {
                    newDic.Add(pairCard.Key, pairCard.Value);
                }

                // Sibling indexes start at 1, so the child at index 0 stays in front of all cards
                // in the hierarchy order.
                var tmpGoList = newDic.Keys.ToList();
                for (int i = 0; i < tmpGoList.Count; i++)
                {
                    tmpGoList[i].transform.SetSiblingIndex(i + 1);
                }

                for (int i = 0; i < tmpGoList.Count; i++)
                {
                    // Each card gets the slot for its index, and OneCardController receives it as
                    // its idle position.
                    tmpGoList[i].GetComponent<OneCardController>().SetIdlePosition(GetCardPositionForIndex(i));
                }

                UpdateHud();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Обновляет позицию карты
        /// </summary>
        public void UpdatePositions(GameObject go)
        {
            try
            {
                // An object no longer in _hand, such as a played card or one from
                // FillCardGONotInit, is released from prepare-play, destroyed, and the hand is
                // laid out again.
                if (!_hand.ContainsKey(go))
                {
                    SetPreparePlay(false, go);
                    Destroy(go);
                    UpdatePositions();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        /// <summary>
        /// Можно ли нажать на карту, что-бы создать порядок
        /// </summary>
        public CanPlayType IsCardGOCanPlay(GameObject go)
        {
            // Cost is checked before the play condition, so a card failing both reports
            // CanNotPlayCost. An unknown object reports CanNotPlayCondition.
            if (_hand.ContainsKey(go))
            {
                if (Game.I.Config.Cards[_hand[go].StaticId].CostToPlay > GameState.Instance.CurrentRoom.GetMyMoral())
                {
                    return CardController.CanPlayType.CanNotPlayCost;
                }
                if (!CanPlayCondition.CanPlayNow(Game.I.Config.Cards[_hand[go].StaticId]))
                {
                    return CardController.CanPlayType.CanNotPlayCondition;
                }
                return CardController.CanPlayType.CanPlay;
            }

            return CardController.CanPlayType.CanNotPlayCondition;

        }

        public enum CanPlayType
        {
            CanPlay,
            CanNotPlayCost,
            CanNotPlayCondition
        }

        private CardPosition GetCardPositionForIndex(int index)
        {
            // Set to one less than the number of order cards. With 3 order cards it is 2, so
            // indexes 0 and 1 fan upward, 2 and 3 are flat, and from 4 on the fan goes down.
            var orderCount = _hand.Count(x => !Game.I.Config.Cards[x.Value.StaticId].IsUnitCard) - 1;
            var orderPosition = 0f;
            if (index > orderCount)
            {
                orderPosition = 140;
            }
            // With orderCount 2, rotationStep is 4, so index 0 gets x 364, y 54, rotation 8 and
            // index 1 gets x 534, y 62, rotation 4.
            var rotationStep = (orderCount > 0 ? 8f / orderCount : 8f);
            if (index < orderCount)
            {
                return new CardPosition { xPosition = startXPosition + orderPosition + betweenXPosition * index,
                    yPosition = startYPosition + betweenYPosition * index , zRotation = (8f - rotationStep * index) };
            }
            else if (index == orderCount || index == orderCount + 1)
            {
                // Both middle slots are flat at the top height. With orderCount 2, index 2 is at x
                // 704, y 70, and index 3, as a unit slot shifted by 140, is at x 1014, y 70.
                return new CardPosition {
                    xPosition = startXPosition + orderPosition + betweenXPosition * index,
                    yPosition = startYPosition + betweenYPosition * orderCount,
                    zRotation = 0
                };
            }
            else if (index > orderCount + 1)
            {
                // Mirrors the rising fan. With orderCount 2, index 4 gets x 1184, y 62, rotation
                // -4, and index 5 gets x 1354, y 54, rotation -8.
                return new CardPosition
                {
                    xPosition = startXPosition + orderPosition + betweenXPosition * index,
                    yPosition = startYPosition + betweenYPosition * (orderCount + (orderCount - (index -1))),
                    zRotation = (-8f + rotationStep * (orderCount + (orderCount - (index -1))))
                };
            }
            else
            {
                return new CardPosition
                {
                    xPosition = startXPosition + orderPosition + betweenXPosition * index,
                    yPosition = startYPosition + betweenYPosition * (orderCount - 1 + (orderCount - index)),
                    zRotation = (-8f + rotationStep * (orderCount - 1 + (orderCount - index)))
                };
            }
            
        }

        /// <summary>
        /// Position and rotation of one card slot: x and y are in local units and zRotation is in
        /// degrees about Z.
        /// </summary>
        public struct CardPosition
        {
            public float zRotation;
            public float xPosition;
            public float yPosition;

            public CardPosition(float x, float y, float rotation)
            {
                xPosition = x;
                yPosition = y;
                zRotation = rotation;
            }
        }

        #endregion

        #region DefaultFunction

        void Start()
        {
            try
            {
                // _hand and the sprite cache must exist before the event subscriptions, because
                // UpdateHand and GetSpriteForCard use them.
                _cardSprites = new Dictionary<string, Sprite>();

                Debug.Log("Start card controller");
                I = this;
                _hand = new Dictionary<GameObject, Card>();

                InitCardPositions();
                GameEventHolder.Instance.OnHandDeckEvent += UpdateHand;
                GameEventHolder.Instance.OnCardUseEvent += OnCardUse;

                // A room that already has cards is rendered at once, without waiting for the next
                // hand event.
                if(GameState.Instance.DynamycMap != null && GameState.Instance.CurrentRoom.GetMyHand().Count > 0)
                {
                    UpdateHand(GameState.Instance.CurrentRoom.GetMyHand());

                    if (!GameState.Instance.CurrentRoom.IsGameStarted)
                    {
                        // Before the game starts, the cards are shown but their OneCardController
                        // is disabled.
                        _hand.Select(x => x.Key).ToList().ForEach(x => x.GetComponent<OneCardController>().enabled = false);
                    }
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Доступные позиции для карт
        /// </summary>
        private void InitCardPositions()
        {
            try
            {
                if (cardPositions == null)
                {
                    cardPositions = new List<CardPosition>();
                }

                // Cleared before refilling, so repeated calls do not add slots twice.
                cardPositions.Clear();
                //Расположение на столе

                cardPositions.Add(new CardPosition { xPosition = 188, yPosition = 30, zRotation = 10f });
                // The eight fixed slots rise toward the middle to a height of 72. Rotations go
                // from +10 on the left to -10 on the right, pairing each left slot with the
                // opposite sign on the right.
                cardPositions.Add(new CardPosition { xPosition = 355, yPosition = 54, zRotation = 6.69f });
                cardPositions.Add(new CardPosition { xPosition = 503, yPosition = 64, zRotation = 2.88f });
                cardPositions.Add(new CardPosition { xPosition = 708, yPosition = 72, zRotation = 1.24f });
                cardPositions.Add(new CardPosition { xPosition = 899, yPosition = 72, zRotation = -1.24f });
                cardPositions.Add(new CardPosition { xPosition = 1081, yPosition = 64, zRotation = -2.88f });
                cardPositions.Add(new CardPosition { xPosition = 1254, yPosition = 54, zRotation = -6.69f });
                cardPositions.Add(new CardPosition { xPosition = 1445, yPosition = 30, zRotation = -10 });
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        #endregion

        public void ShowBigCard(GameObject cardGO)
        {
            try
            {
                // Passes the card's world x position so the big card can be placed near it.
                // BigCardShow is set only on this path.
                if (_hand.ContainsKey(cardGO))
                {
                    var card = _hand[cardGO];
                    CardBigController.I.ShowCard(card.StaticId, cardGO.transform.position.x);
                    BigCardShow = true;
                }
                else
                {
                    Debug.Log("ShowBigCard does not contain");
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void HideBigCard(GameObject cardGO)
        {
            try
            {
                if (_hand.ContainsKey(cardGO))
                {
                    if(CardBigController.I != null)
                    CardBigController.I.HideCard();
                }
                else
                {
                    // An object that is not in the hand is destroyed here rather than being
                    // hidden.
                    Destroy(cardGO);
                    Debug.LogError("hide Big card does not contain");
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Calls ToHand on the OneCardController of every card in the hand.
        /// </summary>
        public void AllToHand()
        {
            foreach (var card in _hand)
            {
                card.Key.GetComponent<OneCardController>().ToHand();
            }
        }
    }
}
