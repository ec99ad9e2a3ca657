/*
 * Runs the shop screen, which has tabs for buying booster packs and orders, a scenario table and
 * paged grids for selling owned cards and units. Open slides the inventory panel in and wires the
 * close, tab toggle and page buttons, then Init picks the active tab and Refresh fills it. Card
 * and unit grids are built as pages of eight objects, each object stored in goPool under its id,
 * so that a single item can later be removed and the remaining items repacked. Buying and opening
 * boosters animate packs toward the pack counters. Prizes returned from an opened booster are laid
 * out on marker points and cleared by a global click, which recounts the packs and refreshes the
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.Shop;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Single shop controller; Awake publishes it through Instance, so other scripts reach it
    /// without a scene reference.
    /// </summary>
    public class ShoopController : MonoBehaviour
    {
        /// <summary>
        /// Number of card or unit objects placed in one page holder; every page index below is an
        /// item position divided by this value.
        /// </summary>
        private const int CardOnPage = 8;

        /// <summary>
        /// Largest number of page dots FillDots shows at once.
        /// </summary>
        private const int NumberOnPage = 9;
        public List<Toggle> Toggles; // переключатели в меню

        public List<GameObject> Markers; // точки появления на сундуках наград

        public GameObject UnitCardPrefab; // префаб юнита для магаза 
        public GameObject CardCardPrefab; // префаб карты
        public GameObject UnitPrizePrefab; // префаб приза юнита
        public GameObject CardPrizePrefab; // префаб приза карты
        public GameObject Booster; // панель с бустерами
        public GameObject Orders; // панель с заказами
        public GameObject Scenarios; // панель с миссиями
        public GameObject Inventory; // панель с карточками и юнитами

        public GameObject DotPrefab; // страничка с номером

        public GameObject Dots;

        // точки сверху для перекидывания между страницами 
        public GameObject DotBottom; // снизу

        public GameObject OpenBoosterButton;

        // кнопка для того чтобы окрыть 
        public GameObject OpenOrdersButton; // бустеры и заказы
        public GameObject OpenCampaignButton;
        public GameObject InventoryBox; // бустер с юнитами или 
        public GameObject OrderPack; // пачка заказов
        public GameObject OrderPackPrefab; // префаб для заказов
        public Image Shadow; // тень ( качания )

        public Button SellUnitButton; // кнопка для перехода в меню продажи юнитов
        public Button SellOrderButton; // кнопка для перехода в меню продажи карт
        public Transform Grid; // объект для "сетки" карточек на панели с товарами
        public Text PlusCoins; // то, что стоит прибавиться к кошелюку

        public Text BoosterCountText; // сколько у нас бустеров 

        public Text OrderCount; // сколько у нас заказов

        public List<Text> BoostersPrice; // цена за бустеры юнитов
        public List<Text> OrdersPrice; // цена за бустеры карточек
        /// <summary>
        /// Prizes from the last opened booster, set by ShowBoosterPrizes and consumed and cleared
        /// by ShopPrizes.
        /// </summary>
        private List<ShopItemData> _prizes = new List<ShopItemData>(); // призы в бустере

        /// <summary>
        /// Booster offer views by booster id; buy animations start at their positions and
        /// RefreshCost updates all of them.
        /// </summary>
        private Dictionary<string, BoosterInfoController>
            _boosterDictionary = new Dictionary<string, BoosterInfoController>();

        private int _boosterCount = 0;
        public Text PackCount; // сколько у нас пачек юнитов
        private int _packcount = 0;

        /// <summary>
        /// Holds 1 while a pack is being dragged and 0 otherwise; InitBoosters subtracts it from
        /// the pack count so the dragged pack isn't counted twice.
        /// </summary>
        private int _boosterDragging; // бустер юнитов перетаскивается
        private int _orderDragging; // бустер заказов перетаскивается

        public GameObject GridPrefab; // префаб 

        private InventoryType inventoryType = InventoryType.Cards; // текущий тип инвентаря


        /// <summary>
        /// Page holders built from GridPrefab, CardOnPage objects each; the list is passed to
        /// PageScroller.Init.
        /// </summary>
        private List<GameObject> cardHolders = new List<GameObject>(); // сетки для карточек
        private List<GameObject> unitsHolders = new List<GameObject>(); // сетки для юнитов 

        /// <summary>
        /// Spawned grid objects keyed by card key or unit UniqId; an object's position in this
        /// dictionary's enumeration decides which page holds it.
        /// </summary>
        private Dictionary<string, GameObject> goPool = new Dictionary<string, GameObject>(); // все карточки и юниты 

        private ShoopType _currentType; // текущая страница

        public Text HeaderBot; // кто владей заказом под колодой юнитов

        public GameObject ScenarioGO; // таблица миссий

        /// <summary>
        /// Zero-based page index; Refresh resets it to 0 when an inventory tab is chosen.
        /// </summary>
        private int PageNumber; // текущий номер страницы

        public Button CloseButton; // кнопка выхода из меню магаза

        public Button ForwardPageButton; // вперед по страницам 
        public Button BackPageButton; // назад по страничкам 

        private GameAudioSourceController _openBoosterAudio;
        private GameAudioSourceController _switchElemetsClick;


        /// <summary>
        /// Views that UpdateCards asks to redraw; AddCampaignShoopUIHelper adds to it and nothing
        /// here removes from it.
        /// </summary>
        private readonly List<IUpdateInfo> _views = new List<IUpdateInfo>();


        /// <summary>
        /// Registers a booster view, replacing the entry already stored under the same id so a
        /// second registration doesn't throw.
        /// </summary>
        public void AddBoosterGO(string id, BoosterInfoController go)
        {
            if (_boosterDictionary.ContainsKey(id))
            {
                _boosterDictionary[id] = go;
            }
            else
            {
                _boosterDictionary.Add(id, go);
            }
        }

        /// <summary>
        /// Asks every registered booster view to redraw its price.
        /// </summary>
        public void RefreshCost()
        {
            foreach (var value in _boosterDictionary.Values)
                value.RefreshCost();
        }

        /// <summary>
        /// Setting this also writes the value into the PackCount label, so the counter and the
        /// label stay in step.
        /// </summary>
        public int Packcount
        {
            get { return _packcount; }
            set
            {
                PackCount.text = value.ToString();
                _packcount = value;
            }
        }

        /// <summary>
        /// Stores the flag as 1 or 0 so InitBoosters can subtract it directly from the unit pack
        /// count.
        /// </summary>
        public void SetBoosterDragging(bool isDrag)
        {
            if (isDrag)
                _boosterDragging = 1;
            else
                _boosterDragging = 0;
        }

        public void SetOrderDragging(bool isDrag)
        {
            if (isDrag)
                _orderDragging = 1;
            else
                _orderDragging = 0;
        }

        /// <summary>
        /// Setting this also writes the OrderCount label; InitBoosters and the order buy animation
        /// both change the order pack count through this property.
        /// </summary>
        public int BoosterCount
        {
            get { return _boosterCount; }
            set
            {
                OrderCount.text = value.ToString();
                _boosterCount = value;
            }
        }

        /// <summary>
        /// Looked up once by object name and cached; the search runs again only while the cached
        /// value is null, and GameObject.Find finds active objects only.
        /// </summary>
        private GameObject BoosterAnimation
        {
            get
            {
                if (_boosterAnimation == null)
                {
                    _boosterAnimation = GameObject.Find("BoosterAnimation");
                }

                return _boosterAnimation;
            }
        }

        /// <summary>
        /// Makes every registered view redraw itself.
        /// </summary>
        public void UpdateCards()
        {
            foreach (var view in _views)
                view.UpdateInfo();
        }


        public void AddCampaignShoopUIHelper(IUpdateInfo helper)
        {
            _views.Add(helper);
        }

        private GameObject _boosterAnimation;


        private GameObject OrderAnimation
        {
            get
            {
                if (_orderAnimation == null)
                {
                    _orderAnimation = GameObject.Find("OrdersAnimation");
                }

                return _orderAnimation;
            }
        }

        private GameObject _orderAnimation;

        /// <summary>
        /// Assigned in Awake, so it stays null until this component has awakened.
        /// </summary>
        public static ShoopController Instance { get; private set; }

        /// <summary>
        /// Sets up the singleton, two one-shot sound sources and the sell button handlers, then
        /// syncs the pack counters with the inventory.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            _openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>()
                .Init("busters", AudioType.EffectOnce);
            _switchElemetsClick = gameObject.AddComponent<GameAudioSourceController>()
                .Init("click_menu_button", AudioType.EffectOnce);

            // Each sell button opens the inventory grid of its own kind through Open, which also
            // binds the close and page buttons.
            SellOrderButton.onClick.AddListener(delegate { Open(ShoopType.CurrentCards); });
            SellUnitButton.onClick.AddListener(delegate { Open(ShoopType.CurrentUnits); });

            InitBoosters();
        }


        /// <summary>
        /// Shows or hides the unit pack box and the order pack box with their counters, based on
        /// how many boosters of each type the player owns minus any pack currently dragged.
        /// </summary>
        public void InitBoosters()
        {
            // Example: 3 unit boosters while one is dragged gives 3 > 1, so the box stays visible
            // and the counter reads 2.
            if (Game.I.Me.Inventory.Boosters.Count(x => x.BoosterType == BoosterType.Unit) > _boosterDragging)
            {
                InventoryBox.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                InventoryBox.SetActive(true);
                PackCount.transform.parent.gameObject.SetActive(true);
                // Assigning through the property also updates the PackCount label.
                Packcount = Game.I.Me.Inventory.Boosters.Count(x => x.BoosterType == BoosterType.Unit) -
                            _boosterDragging;
            }
            else
            {
                // While a drag is in progress the box stays active but its image is fully
                // transparent; with no drag it is reset to opaque and hidden.
                if (_boosterDragging > 0)
                {
                    InventoryBox.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                else
                {
                    InventoryBox.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    InventoryBox.SetActive(false);
                }

                Packcount = 0;
                PackCount.transform.parent.gameObject.SetActive(false);
            }


            // Same rules as the unit box above, applied to order boosters, _orderDragging and the
            // BoosterCount label.
            if (Game.I.Me.Inventory.Boosters.Count(x => x.BoosterType == BoosterType.Order) > _orderDragging)
            {
                OrderPack.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                OrderPack.SetActive(true);
                OrderCount.transform.parent.gameObject.SetActive(true);
                BoosterCount = Game.I.Me.Inventory.Boosters.Count(x => x.BoosterType == BoosterType.Order) -
                               _orderDragging;
            }
            else
            {
                if (_orderDragging > 0)
                {
                    OrderPack.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                else
                {
                    OrderPack.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    OrderPack.SetActive(false);
                }

                BoosterCount = 0;
                OrderCount.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Chooses the tab to show and refreshes it; a toggle that is on overrides the type passed
        /// in.
        /// </summary>
        public void Init(ShoopType type)
        {
            _currentType = type;
            Debug.Log(type.ToString());
            // Each toggle's position in Toggles is cast to ShoopType, so the list order has to
            // match the enum order; when several toggles are on, the last one wins.
            foreach (var toggle in Toggles)
            {
                if (toggle.isOn)
                {
                    _currentType = (ShoopType) Toggles.IndexOf(toggle);
                }
            }

            Refresh();
        }

        /// <summary>
        /// Rebuilds the content of the current tab.
        /// </summary>
        public void Refresh()
        {
            ShowBoosterButton();

            switch (_currentType)
            {
                case ShoopType.Boosters:
                    FillBoosters();
                    break;
                case ShoopType.CurrentUnits:
                    // Both inventory tabs start on the first page and set inventoryType before the
                    // grid is built, because FillInventary reads it.
                    PageNumber = 0;
                    inventoryType = InventoryType.Units;
                    FillInventary();
                    break;
                case ShoopType.CurrentCards:
                    PageNumber = 0;
                    inventoryType = InventoryType.Cards;
                    FillInventary();
                    break;
                case ShoopType.Scenarios:
                    FillScenarios();
                    break;
                case ShoopType.Orders:
                    FillOrders();
                    break;
            }
        }

        /// <summary>
        /// After a booster has been opened, an inventory or scenario view falls back to the
        /// boosters tab; a boosters or orders view stays where it is, and the current tab is then
        /// rebuilt.
        /// </summary>
        public void AfterOpenBooster()
        {
            if (_currentType == ShoopType.CurrentCards || _currentType == ShoopType.CurrentUnits ||
                _currentType == ShoopType.Scenarios)
            {
                _currentType = ShoopType.Boosters;
            }

            Refresh();
        }

        public void ShowBoosterButton()
        {
        }

        /// <summary>
        /// Shows the inventory panel, clears the grid and rebuilds it for the current
        /// inventoryType, switching the click handlers of CollectionInventoryControl to match.
        /// </summary>
        private void FillInventary()
        {
            Inventory.SetActive(true);
            // Clears the grid's old children so that repeated calls from the page buttons don't
            // stack grids.
            Helper.DeleteAllChild(Grid.gameObject);
            switch (inventoryType)
            {
                case InventoryType.Units:
                    Inventory.GetComponent<CollectionInventoryControl>().SetOnClickUnits();
                    FillUnits();
                    break;
                case InventoryType.Cards:
                    Inventory.GetComponent<CollectionInventoryControl>().SetOnClickCards();
                    FillCards();
                    break;
            }
        }

        /// <summary>
        /// Restarts the card page list and hands the new holders to the PageScroller.
        /// </summary>
        private void FillCards()
        {
            if (cardHolders == null)
            {
                cardHolders = new List<GameObject>();
            }

            // Clearing the list only drops the references to the old holders; ReFillCards then
            // creates new ones.
            cardHolders.Clear();
            ReFillCards();
            Grid.GetComponent<PageScroller>().Init(cardHolders);
        }

        /// <summary>
        /// Starts the order pack flight from the registered booster view; the id has to be in
        /// _boosterDictionary or the lookup throws.
        /// </summary>
        public void ShowBuyOrderAnimation(string id, int count)
        {
            ShowBuyOrderAnimation(_boosterDictionary[id].transform.position, count);
        }

        /// <summary>
        /// Starts one coroutine per pack, and each coroutine delays by its own index.
        /// </summary>
        public void ShowBuyOrderAnimation(Vector3 start, int count)
        {
            for (int i = 0; i < count; i++)
            {
                StartCoroutine(ShowBuyOrderAnimationCorotine(start, i));
            }
        }

        /// <summary>
        /// Flies one copy of the order pack from start to the pack pile, then bumps the counter.
        /// </summary>
        private IEnumerator ShowBuyOrderAnimationCorotine(Vector3 start, int count)
        {
            // The parameter is the pack index, so for count = 3 the packs set off at 0, 0.2 and
            // 0.4 seconds.
            yield return new WaitForSeconds(0.2f * count);
            var animGameObject = Instantiate(OrderPackPrefab);
            animGameObject.SetActive(true);
            animGameObject.transform.parent = transform;
            // Puts the copy one sibling before OrderPack so it draws behind the pile it flies
            // into.
            animGameObject.transform.SetSiblingIndex(OrderPack.transform.GetSiblingIndex() - 1);
            animGameObject.transform.position = start;
            animGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            animGameObject.transform.rotation = Quaternion.identity;
            // Scale, rotation and position all tween for 0.6 s toward the prefab's own transform,
            // so the copy ends up looking like the pile.
            animGameObject.transform.DOScale(OrderPackPrefab.transform.localScale, 0.6f);
            animGameObject.transform.DOLocalRotate(OrderPackPrefab.transform.eulerAngles, 0.6f);
            animGameObject.transform.DOMove(OrderPackPrefab.transform.position, 0.6f).OnComplete(() =>
            {
                Destroy(animGameObject);

                // The first pack to land brings the hidden pile and its counter back before the
                // count is increased.
                if (BoosterCount == 0)
                {
                    OrderPack.SetActive(true);
                    OrderCount.transform.parent.gameObject.SetActive(true);
                }

                BoosterCount++;
                // Short pulse up to 1.1 and back to 1.0, 0.1 s each way.
                OrderPack.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
                {
                    OrderPack.transform.DOScale(1.0f, 0.1f).OnComplete(() => { });
                });
            });
        }

        public void ShowBuyBoosterAnimation(string id, int count)
        {
            ShowBuyBoosterAnimation(_boosterDictionary[id].transform.position, count);
        }

        /// <summary>
        /// Unit pack version of the staggered flight above, 0.2 s apart per pack.
        /// </summary>
        public void ShowBuyBoosterAnimation(Vector3 start, int count)
        {
            for (int i = 0; i < count; i++)
            {
                StartCoroutine(ShowBuyBoosterAnimationCorotine(start, i));
            }
        }

        /// <summary>
        /// Flies one copy of InventoryBox from start to the box and increases Packcount when it
        /// lands.
        /// </summary>
        private IEnumerator ShowBuyBoosterAnimationCorotine(Vector3 start, int count)
        {
            yield return new WaitForSeconds(0.2f * count);
            // Clones the live box rather than a prefab, so the copy keeps its current look; only
            // its position is tweened.
            var animGameObject = Instantiate(InventoryBox);
            animGameObject.SetActive(true);
            animGameObject.transform.parent = transform;
            animGameObject.transform.SetSiblingIndex(InventoryBox.transform.GetSiblingIndex() - 1);
            animGameObject.transform.position = start;
            animGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            // On landing the copy is destroyed, and a box that was hidden at zero is shown again
            // before the count goes up.
            animGameObject.transform.DOMove(InventoryBox.transform.position, 0.6f).OnComplete(() =>
            {
                Destroy(animGameObject);

                if (Packcount == 0)
                {
                    InventoryBox.SetActive(true);
                    PackCount.transform.parent.gameObject.SetActive(true);
                }

                Packcount++;
                InventoryBox.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
                {
                    InventoryBox.transform.DOScale(1.0f, 0.1f).OnComplete(() => { });
                });
            });
        }

        /// <summary>
        /// Builds every card page from scratch and records each card object in goPool.
        /// </summary>
        private void ReFillCards()
        {
            goPool.Clear();
            // Clears the shared static preorder list so that no sale selection survives a rebuild.
            ShoopCardPrefab.PreorderedCards.Clear();
            // Sorted by play cost, then by the value each entry maps to, which is also the key
            // into Config.Cards.
            List<KeyValuePair<string, string>> list =
                Game.I.Me.Army.PlayerCards.OrderBy(s => Game.I.Config.Cards[s.Value].CostToPlay)
                    .ThenBy(x => x.Value).ToList();
            int counter = 0;

            foreach (var data in list)
            {
                GameObject holder;
                // A new holder is made whenever the counter reaches a multiple of CardOnPage; 17
                // cards give holders of 8, 8 and 1.
                if (cardHolders.Count == counter / CardOnPage)
                {
                    holder = Instantiate(GridPrefab);
                    cardHolders.Add(holder);
                }

                var go = Instantiate(CardCardPrefab);
                var control = go.GetComponent<ShoopCardPrefab>();

                control.Fill(data);

                // Dictionary.Add throws on a duplicate key, so every card key must be unique.
                goPool.Add(data.Key, go);
                go.transform.SetParent(cardHolders[counter / CardOnPage].transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                counter++;
            }
        }

        private void AddCardToPreorder(string uniqId)
        {
        }

        // полное перезаполнение какого-то ряда карточек 
        private void ReFillCardsIndex(int index)
        {
            // This rebuild orders ties by localized name, while ReFillCards orders them by card
            // code.
            List<KeyValuePair<string, string>> list =
                Game.I.Me.Army.PlayerCards.OrderBy(s => Game.I.Config.Cards[s.Value].CostToPlay)
                    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode())).ToList();
            // Fills only page index, items index*8 to index*8+7; with 19 cards and index 2 it
            // places items 16 to 18, then stops.
            for (int i = (index) * CardOnPage; i < (index) * CardOnPage + CardOnPage; i++)
            {
                // Stops at the end of the list so that the last page can be partly filled.
                if (list.Count < i + 1)
                {
                    break;
                }

                GameObject go = Instantiate(CardCardPrefab);
                ShoopCardPrefab control = go.GetComponent<ShoopCardPrefab>();

                control.Fill(list[i]);

                go.transform.SetParent(cardHolders[index].transform);
                go.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // метод, коготорый перезаполняет все ряды карточек 
        public void UpdateCardHolders()
        {
            // Empties each holder and refills it from the freshly sorted list; these new objects
            // aren't added to goPool.
            foreach (GameObject holder in cardHolders)
            {
                Helper.DeleteAllChild(holder);
                ReFillCardsIndex(cardHolders.IndexOf(holder));
            }
        }

        /// <summary>
        /// Removes one card object and repacks the rest so every page stays full except the last.
        /// </summary>
        public void UpdateCardHoldersFromPool(string id)
        {
            // Position of id in goPool's enumeration; if id is absent the count ends at
            // goPool.Count.
            int poolIndex = 0;
            foreach (var ob in goPool)
            {
                if (ob.Key.Equals(id))
                {
                    break;
                }

                poolIndex++;
            }

            // Only the page that holds the removed card fades out and back in.
            CanvasGroup canvasGroup = cardHolders[poolIndex / CardOnPage].GetComponent<CanvasGroup>();

            // The removal waits until the 0.1 s fade-out has finished.
            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, 0.1f).OnComplete(() =>
            {
                Destroy(goPool[id]);
                goPool.Remove(id);
                int c = 0;
                // Walks the remaining objects in order and reparents each into page c /
                // CardOnPage, adding a holder when one is needed.
                foreach (var ob in goPool)
                {
                    if (cardHolders.Count == c / CardOnPage)
                    {
                        var playerCardsGrid2 = Instantiate(GridPrefab);
                        cardHolders.Add(playerCardsGrid2);
                    }

                    ob.Value.transform.SetParent(cardHolders[c / CardOnPage].transform);
                    ob.Value.transform.localScale = new Vector3(1, 1, 1);
                    c++;
                }

                // Drops a trailing holder that is now empty; with 17 cards reduced to 16, (16 - 1)
                // / 8 = 1 while the last index is 2, so one holder goes. With no objects left, (0
                // - 1) / 8 is 0 in C#, so a single holder is kept.
                if (cardHolders.Count - 1 > (goPool.Count - 1) / CardOnPage)
                {
                    Grid.GetComponent<PageScroller>().Refresh();
                    Destroy(cardHolders.Last());
                    cardHolders.RemoveAt(cardHolders.Count - 1);
                }

                // Fades the page back to full opacity after the repack.
                DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, 0.1f);
            });
        }

        /// <summary>
        /// Unit counterpart of FillCards and ReFillCards: builds every unit page, records objects
        /// by UniqId and clears the static unit preorder list.
        /// </summary>
        private void FillUnits()
        {
            if (unitsHolders == null)
            {
                unitsHolders = new List<GameObject>();
            }

            unitsHolders.Clear();
            goPool.Clear();
            ShoopUnitPrefab.PreorderedUnits.Clear();
            // Sorted by tier, then by the raw Name value from config.
            List<UnitDynamicData> list =
                Game.I.Me.Army.PlayerUnits.Values.OrderBy(x => Game.I.Config.Units[x.UnitCode].Tier)
                    .ThenBy(x => Game.I.Config.Units[x.UnitCode].Name).ToList();
            int c = 0;
            GameObject holder;
            foreach (UnitDynamicData data in list)
            {
                // Starts a new holder every CardOnPage units, the same paging as for cards.
                if (unitsHolders.Count == c / CardOnPage)
                {
                    holder = Instantiate(GridPrefab);
                    unitsHolders.Add(holder);
                }

                GameObject go = Instantiate(UnitCardPrefab);
                ShoopUnitPrefab control = go.GetComponent<ShoopUnitPrefab>();

                go.transform.SetParent(unitsHolders[c / CardOnPage].transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                control.Fill(data);
                goPool.Add(data.UniqId, go);
                c++;
            }

            Grid.GetComponent<PageScroller>().Init(unitsHolders);
        }

        /// <summary>
        /// Rebuilds a single unit page from a list that orders ties by localized name.
        /// </summary>
        private void ReFillUnitsIndex(int index)
        {
            // Each UnitCode has to exist in Config.Units, or the sort throws.
            List<UnitDynamicData> list =
                Game.I.Me.Army.PlayerUnits.Values.OrderBy(x => Game.I.Config.Units[x.UnitCode].Tier)
                    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.UnitCode].Name)).ToList();
            for (int i = (index) * CardOnPage; i < (index) * CardOnPage + CardOnPage; i++)
            {
                if (list.Count < i + 1)
                {
                    break;
                }

                GameObject go = Instantiate(UnitCardPrefab);
                ShoopUnitPrefab control = go.GetComponent<ShoopUnitPrefab>();
                control.Fill(list[i]);
                go.transform.SetParent(unitsHolders[index].transform);
                go.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Empties and refills every unit holder; the new objects aren't recorded in goPool.
        /// </summary>
        public void UpdateUnitsHolders()
        {
            foreach (GameObject holder in unitsHolders)
            {
                Helper.DeleteAllChild(holder);
                ReFillUnitsIndex(unitsHolders.IndexOf(holder));
            }
        }

        /// <summary>
        /// Unit counterpart of UpdateCardHoldersFromPool with the same fade, removal, repack and
        /// trailing-page rules.
        /// </summary>
        public void UpdateUnitHoldersFromPool(string id)
        {
            int poolIndex = 0;
            foreach (var ob in goPool)
            {
                if (ob.Key.Equals(id))
                {
                    break;
                }

                poolIndex++;
            }

            // The id's enumeration position divided by CardOnPage selects the page that fades.
            CanvasGroup canvasGroup = unitsHolders[poolIndex / CardOnPage].GetComponent<CanvasGroup>();

            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, 0.1f).OnComplete(() =>
            {
                Destroy(goPool[id]);
                goPool.Remove(id);
                int c = 0;
                foreach (var ob in goPool)
                {
                    if (unitsHolders.Count == c / CardOnPage)
                    {
                        var playerCardsGrid2 = Instantiate(GridPrefab);
                        unitsHolders.Add(playerCardsGrid2);
                    }

                    ob.Value.transform.SetParent(unitsHolders[c / CardOnPage].transform);
                    ob.Value.transform.localScale = new Vector3(1, 1, 1);
                    c++;
                }

                // Removes the last holder once the remaining units no longer reach it.
                if (unitsHolders.Count - 1 > (goPool.Count - 1) / CardOnPage)
                {
                    Grid.GetComponent<PageScroller>().Refresh();
                    Destroy(unitsHolders.Last());
                    unitsHolders.RemoveAt(unitsHolders.Count - 1);
                }

                DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, 0.1f);
            });
        }

        /// <summary>
        /// Builds up to NumberOnPage numbered page dots around PageNumber, with DotBottom markers
        /// where pages are left out.
        /// </summary>
        private void FillDots(int count)
        {
            Helper.DeleteAllChild(Dots);

            // Visible dot count is the page count, count / 8 + 1, capped at 9; for 20 items that
            // gives 3.
            int i = count / CardOnPage + 1 >= NumberOnPage ? NumberOnPage : count / CardOnPage + 1;
            // Centers the window on the current page and clamps it at 0; with PageNumber 10 and 9
            // dots the window starts at 6.
            int start = PageNumber - i / 2 >= 0 ? PageNumber - i / 2 : 0;
            // True when the window reaches the last page; 6 + 9 >= 13 for 100 items.
            bool isUseAllPages = start + i >= count / CardOnPage + 1;
            GameObject beginning;
            if (!isUseAllPages)
            {
                beginning = Instantiate(DotBottom);
                beginning.transform.SetParent(Dots.transform);
                beginning.transform.localScale = new Vector3(1, 1, 1);
            }

            // When the window reaches the end it is shifted back to end on the last page: for 100
            // items at page 10, number = 12 - 6 + 1 = 7, start = 6 + (7 - 9) = 4, so dots 13 down
            // to 5 are shown.
            int number = isUseAllPages ? count / CardOnPage - start + 1 : i;
            start = !isUseAllPages ? start : start + (number - i);
            number = !isUseAllPages ? number : i;
            start = start <= 0 ? 0 : start;
            // Dots are added from the highest page number down to start + 1.
            for (int page = start + number; page > start; page--)
            {
                GameObject dotGo = Instantiate(DotPrefab);
                Helper.GetChildByName(dotGo, "Text").GetComponent<Text>().text = page.ToString();
                // Labels are one-based, while page1 holds the zero-based index that a click sets.
                int page1 = page - 1;
                var dotGoButton = dotGo.GetComponent<Button>();
                // The dot for the current page gets no click handler and is selected instead.
                if (PageNumber != page1)
                {
                    dotGoButton.onClick.AddListener(() =>
                    {
                        PageNumber = page1;
                        FillInventary();
                    });
                }
                else
                {
                    dotGoButton.Select();
                }

                dotGo.transform.SetParent(Dots.transform);
                dotGo.transform.localScale = new Vector3(1, 1, 1);
            }

            GameObject ending;
            // A trailing marker shows that earlier pages are left out of the window.
            if (start != 0)
            {
                ending = Instantiate(DotBottom);
                ending.transform.SetParent(Dots.transform);
                ending.transform.localScale = new Vector3(1, 1, 1);
            }
        }


        /// <summary>
        /// Integer overload that casts to ShoopType.
        /// </summary>
        public void Open(int type)
        {
            Open((ShoopType) type);
        }

        /// <summary>
        /// Fades the three middle panels to transparent over 0.3 s without deactivating them.
        /// </summary>
        public void HideAllInMiddle() // скрываем то, что сделали для приятного анимационного эффекта 
        {
            Orders.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f);
            Booster.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f);
            Scenarios.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f);
        }

        public void ShowAllInMiddle() // показываем обратно то, что сделали для приятного анимационного эффекта 
        {
            Orders.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f);
            Booster.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f);
            Scenarios.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f);
        }

        /// <summary>
        /// Plays the click sound, then switches to boosters; Refresh uses the silent variant.
        /// </summary>
        public void OpenBoosters()
        {
            _switchElemetsClick.Play();
            OpenBoostersNB();
        }

        /// <summary>
        /// Switches the middle area to the boosters panel with a cross-fade.
        /// </summary>
        public void OpenBoostersNB()
        {
            int counter = 0;
            foreach (
                var c in
                Game.I.Config.Boosters.FindAll(x => x.BoosterType == Assets.Logic.LogicBushido.Data.Shop.BoosterType.Unit))
            {
                if (counter > BoostersPrice.Count - 1)
                {
                    break;
                }

                counter++;
            }

            // The booster panel is activated at alpha 0.3 only after Orders has finished fading
            // out, then fades up to full.
            Orders.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() =>
            {
                Orders.SetActive(false);
                CanvasGroup canv = Booster.GetComponent<CanvasGroup>();
                canv.alpha = 0.3f;
                Booster.SetActive(true);
                canv.DOFade(1.0f, 0.3f);
            });
            // Scenarios is faded out and deactivated as well, whichever panel was visible.
            Scenarios.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() => { Scenarios.SetActive(false); });
            // The tab type is set at once, before the fades finish, so ChangeState shows the new
            // tab immediately.
            _currentType = ShoopType.Boosters;
            ChangeState();
        }

        public void OpenOrders()
        {
            _switchElemetsClick.Play();
            OpenOrdersNB();
        }

        /// <summary>
        /// Switches the middle area to the orders panel, fading out both other panels.
        /// </summary>
        public void OpenOrdersNB()
        {
            int counter = 0;
            foreach (
                var c in
                Game.I.Config.Boosters.FindAll(x => x.BoosterType == Assets.Logic.LogicBushido.Data.Shop.BoosterType.Order))
            {
                if (counter > OrdersPrice.Count - 1)
                {
                    break;
                }

                counter++;
            }

            // Both fade callbacks reset Orders to alpha 0 and fade it in, so the fade-in starts
            // again when the second callback runs.
            Booster.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() =>
            {
                Booster.SetActive(false);
                CanvasGroup canv = Orders.GetComponent<CanvasGroup>();
                canv.alpha = 0f;
                Orders.SetActive(true);
                canv.DOFade(1.0f, 0.3f);
            });
            Scenarios.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() =>
            {
                Scenarios.SetActive(false);
                CanvasGroup canv = Orders.GetComponent<CanvasGroup>();
                canv.alpha = 0f;
                Orders.SetActive(true);
                canv.DOFade(1.0f, 0.3f);
            });
            _currentType = ShoopType.Orders;
            ChangeState();
        }

        /// <summary>
        /// Gives the button of the active tab its highlighted sprite and the other tab buttons
        /// their pressed sprite, by setting the Image sprite directly.
        /// </summary>
        private void ChangeState()
        {
            OpenOrdersButton.GetComponent<Image>().sprite = _currentType == ShoopType.Orders
                ? OpenOrdersButton.GetComponent<Button>().spriteState.highlightedSprite
                : OpenOrdersButton.GetComponent<Button>().spriteState.pressedSprite;

            OpenBoosterButton.GetComponent<Image>().sprite = _currentType == ShoopType.Boosters
                ? OpenBoosterButton.GetComponent<Button>().spriteState.highlightedSprite
                : OpenBoosterButton.GetComponent<Button>().spriteState.pressedSprite;

            OpenCampaignButton.GetComponent<Image>().sprite = _currentType == ShoopType.Scenarios
                ? OpenCampaignButton.GetComponent<Button>().spriteState.highlightedSprite
                : OpenCampaignButton.GetComponent<Button>().spriteState.pressedSprite;
        }

        /// <summary>
        /// Fades out the boosters panel if boosters are current, otherwise the orders panel, then
        /// fades in scenarios.
        /// </summary>
        public void OpenScenarios()
        {
            _switchElemetsClick.Play();
            // Any tab other than Boosters, inventory tabs included, takes the orders branch.
            if (_currentType == ShoopType.Boosters)
            {
                Booster.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() =>
                {
                    Booster.SetActive(false);
                    CanvasGroup canv = Scenarios.GetComponent<CanvasGroup>();
                    canv.alpha = 0f;
                    Scenarios.SetActive(true);
                    canv.DOFade(1.0f, 0.3f);
                });
            }
            else
            {
                Orders.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(() =>
                {
                    Orders.SetActive(false);
                    CanvasGroup canv = Scenarios.GetComponent<CanvasGroup>();
                    canv.alpha = 0.3f;
                    Scenarios.SetActive(true);
                    canv.DOFade(1.0f, 0.3f);
                });
            }

            _currentType = ShoopType.Scenarios;
            ChangeState();
        }

        /// <summary>
        /// Opens the shop on a tab: binds the close button and the tab toggles, fills the tab,
        /// slides the inventory panel in and binds the page buttons.
        /// </summary>
        public void Open(ShoopType type)
        {
            _switchElemetsClick.Play();
            // Resting position captured now; both slides return to it.
            Vector2 nativePosition = Inventory.transform.localPosition;
            CloseButton.onClick.RemoveAllListeners();
            // Close slides the panel 2000 units left over 0.5 s, then hides it and puts it back at
            // rest while the main menu screen is shown.
            CloseButton.onClick.AddListener(delegate
            {
                Inventory.transform.DOLocalMove(new Vector2(nativePosition.x - 2000, nativePosition.y), 0.5f)
                    .OnComplete(delegate
                    {
                        Inventory.SetActive(false);
                        Inventory.transform.localPosition = nativePosition;
                    });
                MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Main, true);
            });
            // Listeners are removed before being added so that repeated Open calls don't stack
            // handlers; a toggle only acts when it turns on, calling Init with its own index.
            foreach (var toggle in Toggles)
            {
                var index = Toggles.IndexOf(toggle);
                var toggleGO = toggle.gameObject;

                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener(delegate
                {
                    if (toggleGO.GetComponent<Toggle>().isOn)
                    {
                        Init((ShoopType) index);
                    }
                });
            } //для открытия меню нужного типа 
            // Init runs before the slide so the panel content is ready as it moves in.
            Init(type);
            // Starts 2000 units left of rest and moves back over 0.7 s.
            Inventory.transform.localPosition = new Vector3(nativePosition.x - 2000, nativePosition.y);
            Inventory.SetActive(true);
            Inventory.transform.DOLocalMove(nativePosition, 0.7f);
            SetButtons();
        }

        /// <summary>
        /// Rebinds the page arrows, so each click changes PageNumber by one and rebuilds the grid.
        /// </summary>
        private void SetButtons()
        {
            ForwardPageButton.onClick.RemoveAllListeners();
            BackPageButton.onClick.RemoveAllListeners();
            // FillInventary rebuilds using the inventoryType already set by Refresh.
            ForwardPageButton.onClick.AddListener(delegate
            {
                PageNumber++;
                FillInventary();
            });
            BackPageButton.onClick.AddListener(delegate
            {
                PageNumber--;
                FillInventary();
            });
        }

        /// <summary>
        /// Refresh path for the boosters tab, without the click sound.
        /// </summary>
        private void FillBoosters()
        {
            OpenBoostersNB();
        }

        private void FillOrders()
        {
            OpenOrdersNB();
        }

        /// <summary>
        /// Sends a coin purchase for the booster at this index in Config.Boosters.
        /// </summary>
        public void BuyBooster(int index)
        {
            GameState.Instance.Emiter.BuyBooster(Game.I.Config.Boosters[index].id, TypePurchase.BY_COINS);
        }

        /// <summary>
        /// Starts a store purchase using the PurchaseId of the booster at this index.
        /// </summary>
        public void BuyBoosterForReal(int index)
        {
            GameLoader.I.Purchaser.BuyConsumable(Game.I.Config.Boosters[index].PurchaseId);
        }

        /// <summary>
        /// Stores the prizes and tells the matching pack animator that prizes are waiting; an empty
        /// list is ignored.
        /// </summary>
        public void ShowBoosterPrizes(List<ShopItemData> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            _prizes = items;
            // The first item's type picks the animator: cards go with the orders animation and
            // units with the unit pack animation; other types are stored without any animator
            // change.
            switch (items.First().Type)
            {
                case RewardType.CARD:
                    OrderAnimation.GetComponent<Animator>().SetBool("havePrize", true);
                    OrderAnimation.GetComponent<Animator>().SetBool("openBooster", false);
                    break;
                case RewardType.UNIT:
                    BoosterAnimation.GetComponent<Animator>().SetBool("havePrize", true);
                    BoosterAnimation.GetComponent<Animator>().SetBool("openBooster", false);
                    break;
            }
        }

        /// <summary>
        /// Hides the middle panels, darkens the shadow overlay and starts the opening animation for
        /// the pack type.
        /// </summary>
        public void ShowActivateBoosterAnimation(BoosterType type)
        {
            Booster.SetActive(false);
            Orders.SetActive(false);
            Scenarios.SetActive(false);
            // Stops running shadow tweens so that this fade to 0.8 alpha over 1.1 s isn't fought
            // by an older one.
            Shadow.DOKill(false);
            Shadow.DOColor(new Color(1f, 1f, 1f, 0.8f), 1.1f);
            switch (type)
            {
                case BoosterType.Unit:
                    BoosterAnimation.GetComponent<CanvasGroup>().alpha = 1f;
                    BoosterAnimation.GetComponent<Animator>().SetBool("openBooster", true);
                    break;
                case BoosterType.Order:
                    OrderAnimation.GetComponent<CanvasGroup>().alpha = 1f;
                    OrderAnimation.GetComponent<Animator>().SetBool("openBooster", true);
                    break;
            }
        }

        /// <summary>
        /// Lays out the stored prizes in a shuffled order over the shadow, then waits for a click
        /// to clear them and restore the shop.
        /// </summary>
        public void ShopPrizes()
        {
            if (_prizes.Count == 0)
            {
                return;
            }


            Helper.ShakeMainCamera();
            // Prizes are placed only if an object named PrizesRoot is found; otherwise the stored
            // prizes stay in place.
            GameObject i = GameObject.Find("PrizesRoot");
            // отображение призов в кучку в открытии бустов 
            BoosterAnimation.GetComponent<Animator>().SetBool("havePrize", false);
            OrderAnimation.GetComponent<Animator>().SetBool("havePrize", false);
            float i2 = 10;
            // Shuffles in place, so the layout order changes from one opening to the next.
            Helper.Shuffle(_prizes);
            if (i != null)
            {
                float size = _prizes.FindAll(x => x.Type == RewardType.UNIT).Count *
                             UnitPrizePrefab.GetComponent<RectTransform>().sizeDelta.x +
                             _prizes.FindAll(x => x.Type == RewardType.CARD).Count *
                             CardPrizePrefab.GetComponent<RectTransform>().sizeDelta.x;
                int count = 0;
                // Prize n flies from the center to Markers[n], so Markers needs at least as many
                // entries as there are prizes.
                foreach (ShopItemData rad in _prizes)
                {
                    switch (rad.Type)
                    {
                        case RewardType.CARD:
                        {
                            GameObject i3 = Instantiate(CardPrizePrefab);
                            ShopCardPrizeController control = i3.GetComponent<ShopCardPrizeController>();
                            control.Init(rad.Data.Code);
                            i3.transform.SetParent(Shadow.transform, false);
                            i3.transform.localPosition = new Vector2(0, 0);
                            // Card prizes land 140 units above their marker; unit prizes land on
                            // it.
                            i3.transform.DOLocalMove(
                                new Vector3(Markers[count].transform.localPosition.x,
                                    Markers[count].transform.localPosition.y + 140,
                                    Markers[count].transform.localPosition.z), 0.6f);
                            break;
                        }
                        case RewardType.UNIT:
                        {
                            GameObject i3 = Instantiate(UnitPrizePrefab);
                            ShopUnitPrizeController control = i3.GetComponent<ShopUnitPrizeController>();
                            control.Init(rad.Id);
                            i3.transform.SetParent(Shadow.transform, false);
                            i3.transform.localPosition = new Vector2(0, 0);
                            i3.transform.DOLocalMove(Markers[count].transform.localPosition, 0.6f);
                            break;
                        }
                    }

                    count++;
                }

                // The next click anywhere dismisses the prizes, resets the drag flags, recounts
                // the packs, returns to the right tab and lifts the raycast block set when the
                // pack was opened.
                Helper.SetGlobalClick(delegate
                {
                    BlurController.Instance.EnableBlur(false);
                    foreach (Transform inTr in Shadow.transform)
                    {
                        // Inside the closures, transform means this prize, not the controller's
                        // own transform.
                        Transform transform = inTr;
                        Helper.GetChildByName(inTr.gameObject, "Ray").GetComponent<CanvasGroup>()
                            .DOFade(0.0f, 0.2f).OnComplete(delegate
                            {
                                transform.DOKill(false);
                                transform.GetComponent<CanvasGroup>().DOFade(0.0f, 0.4f);
                                transform.DOLocalMove(
                                        new Vector3(1500f, transform.localPosition.y, transform.localPosition.z), 0.4f)
                                    .OnComplete(() => { Destroy(transform.gameObject); });
                            });
                    }

                    // Kills the darkening tween before fading the shadow back to clear in 0.4 s.
                    Shadow.DOKill(false);
                    Shadow.DOColor(new Color(1f, 1f, 1f, 0f), 0.4f);
                    // Clearing the prizes makes a later ShopPrizes call return at once.
                    _prizes.Clear();
                    SetOrderDragging(false);
                    SetBoosterDragging(false);
                    // Runs after both drag flags are cleared, so the counts include all packs
                    // again.
                    InitBoosters();
                    AfterOpenBooster();
                    Helper.SetGlobalRaycastBlock(false);
                });
            }
        }

        /// <summary>
        /// Opens the first unit booster in the inventory; input stays blocked until the prize click
        /// handler releases it.
        /// </summary>
        public void OpenBooster() // нажимаем на пачку с юнитами и открываем
        {
            Helper.SetGlobalRaycastBlock(true);
            _openBoosterAudio.PlayRandom();
            // With no unit booster left, the block is lifted at once and nothing is sent.
            var i = Game.I.Me.Inventory.Boosters.FirstOrDefault(x => x.BoosterType == BoosterType.Unit);
            if (i == null)
            {
                Helper.SetGlobalRaycastBlock(false);
                return;
            }

            string id = i.id;
            ShowActivateBoosterAnimation(BoosterType.Unit);
            // The animation starts before the request is sent, and ShowBoosterPrizes later
            // supplies the prizes.
            GameState.Instance.Emiter.ActivateBooster(id);
        }

        /// <summary>
        /// Same steps for the first order booster.
        /// </summary>
        public void OpenOrderPack() // то же самое для заказов 
        {
            Helper.SetGlobalRaycastBlock(true);
            _openBoosterAudio.PlayRandom();
            var i = Game.I.Me.Inventory.Boosters.FirstOrDefault(x => x.BoosterType == BoosterType.Order);
            if (i == null)
            {
                Helper.SetGlobalRaycastBlock(false);
                return;
            }

            string id = i.id;
            ShowActivateBoosterAnimation(BoosterType.Order);
            GameState.Instance.Emiter.ActivateBooster(id);
        }

        /// <summary>
        /// Shows the scenario table and hides the booster and inventory panels.
        /// </summary>
        private void FillScenarios()
        {
            Booster.SetActive(false);
            Inventory.SetActive(false);
            ScenarioGO.SetActive(true);
        }

        /// <summary>
        /// Totals the sell value of the units marked for sale and shows it as "+N", or hides the
        /// label when the total is 0.
        /// </summary>
        public void RefreshCoinsPlusUnits()
        {
            int c = 0;
            foreach (string pre in ShoopUnitPrefab.PreorderedUnits)
            {
                UnitDynamicData data = Game.I.Me.Army.PlayerUnits[pre];
                // Price table indexed by quality, then level; units priced 50 and 30 show "+80".
                c += Game.I.Config.UnitSellPrice[data.Quality][data.Level];
            }

            // A total of 0, including an empty selection, hides the label.
            if (c == 0)
            {
                PlusCoins.gameObject.SetActive(false);
                return;
            }

            PlusCoins.gameObject.SetActive(true);
            PlusCoins.text = "+" + c;
        }

        /// <summary>
        /// Card counterpart of the sum: each marked card key maps to a card code, and the card's
        /// quality picks its price.
        /// </summary>
        public void RefreshCoinsPlusCards()
        {
            int c = 0;
            foreach (string pre in ShoopCardPrefab.PreorderedCards)
            {
                // The key has to exist in PlayerCards and its code in Config.Cards, or the lookup
                // throws.
                CardStatic data = Game.I.Config.Cards[Game.I.Me.Army.PlayerCards[pre]];
                c += Game.I.Config.CardSellPrice[data.Quality];
            }

            if (c == 0)
            {
                PlusCoins.gameObject.SetActive(false);
                return;
            }

            PlusCoins.gameObject.SetActive(true);
            PlusCoins.text = "+" + c;
        }
    }
}
