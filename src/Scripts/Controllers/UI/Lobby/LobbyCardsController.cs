/*
 * Shows the player's owned non-unit cards as one tile per distinct card code, laid out on pages of
 * twelve, next to a slot grid holding the card ids picked for the current warband. SortCardList
 * fills the id-to-code list that InitCardsList (a full rebuild) and UpdateList (reuse, add or drop
 * tiles and pages) read. AddCardToGrid and RemoveCardFromGrid keep the slot grid and _cardsGrid
 * matched, and then refresh the tile of the affected code. _cardPack links each code to the owned
 * ids behind it, so GetCardIdInPack can return a copy that is not yet selected. The state shared
 * with other code is LobbyController.I.SelectedCards and Game.I.Me.Army.PlayerCards.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    /// <summary>
    /// Reached from other code through the static I, which Awake sets, or through
    /// ILobbyCardController.
    /// </summary>
    class LobbyCardsController : LobbyAnimatedController, ILobbyCardController
    {
        [Header("LobbyCardsController")]
        public GameObject CardPrefab;
        public Transform GridRoot;
        public Transform CardsGrid;
        public Sprite EmptyCard;
        public Image CardsSlot;
        public Scrollbar ScrollBar;
        public Button SellCardButtonPrefab;
        /// <summary>
        /// Sort mode used by SortCardList: 0 sorts by localized name, 1 by play cost, 2 by quality.
        /// </summary>
        private int _currentTab;
        public enum Tabs
        {
            All,
            OneTwo,
            FreeFour,
            FiveSix,
            SevenEight
        }

        /// <summary>
        /// Card id to card code, holding non-unit cards only, in the order SortCardList produced;
        /// it is rebuilt on every sort.
        /// </summary>
        private Dictionary<string, string> _cardsList;
        /// <summary>
        /// Page index to page holder object, where page n holds tiles n*STEP up to n*STEP+STEP-1.
        /// </summary>
        private Dictionary<int, GameObject> _holders = new Dictionary<int, GameObject>();
        public GameObject CardGridPrefab;
        public List<Toggle> Toogles;
        /// <summary>
        /// Number of tiles per page holder.
        /// </summary>
        private int STEP = 12;
        /// <summary>
        /// When true, the primary sort key runs descending; the secondary key stays ascending
        /// either way.
        /// </summary>
        private bool _desc;
        private bool _cardSlotActive;
        /// <summary>
        /// Selected card id to its object in the slot grid; its count is also the index of the next
        /// free slot.
        /// </summary>
        private Dictionary<string, GameObject> _cardsGrid = new Dictionary<string, GameObject>();
        /// <summary>
        /// Card code to every owned card id with that code.
        /// </summary>
        private Dictionary<string, List<string>> _cardPack = new Dictionary<string, List<string>>();
        /// <summary>
        /// Card code to its single tile in the collection pages.
        /// </summary>
        private Dictionary<string, LobbyCardController> _cardsControllers = new Dictionary<string, LobbyCardController>();
        /// <summary>
        /// Width of the play-cost band for each cost tab, used by UpdateCardsList.
        /// </summary>
        private int _moralOnTab = 2;

        /// <summary>
        /// Returns the last id in the pack that is not in SelectedCards, or null if the code is
        /// unknown or every copy is already selected. For example, with pack [a, b, c] and c
        /// selected, the result is b.
        /// </summary>
        public string GetCardIdInPack(string cardCode)
        {
            if (!_cardPack.ContainsKey(cardCode) || _cardPack.Values.Count == 0)
            {
                return null;
            }
            return _cardPack[cardCode].LastOrDefault(x => !LobbyController.I.SelectedCards.Contains(x));
        }
        public static LobbyCardsController I { get; private set; }

        void Awake()
        {
            // Assigned before base.Awake runs, along with the two flags below.
            I = this;
            ShowButtonControlls = false;
            WithBlur = true;
            base.Awake();
        }

        void Start()
        {
            InitCardsList();
        }

        public override void Show()
        {
            // The slot grid is activated before base.Show. In silent init mode the method returns
            // after that point, so the card counter and the clear button are left alone.
            CardsGrid.gameObject.SetActive(true);
            base.Show();
            if (MenuController.I.SilentModeInit)
            {
                return;
            }
            LobbyController.I.ShowCardsCount();
            // Moves the clear button by -1 here, and Hide moves it by +1, so the two calls cancel
            // each other out.
            Assets.Scripts.Tools.Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, -1, 0.5f, 0f, null);
        }

        void OnEnable()
        {
            // Show runs on every enable, not only the first one.
            Show();
        }

        public override void Hide()
        {
            base.Hide();
            // The warband cards are reloaded before the slot grid is deactivated, and this happens
            // in silent mode too.
            LobbyController.I.InitWarbandCards();
            CardsGrid.gameObject.SetActive(false);
            if (MenuController.I.SilentModeInit)
            {
                return;
            }
            LobbyController.I.HideCardsCount();
            Assets.Scripts.Tools.Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, 1, 0.5f, 0f, null);
        }

        public bool CardSlotActive
        {
            get { return _cardSlotActive; }
            set
            {
                // The slot image only catches raycasts while the slot is active; if no image is
                // assigned, only the flag changes.
                _cardSlotActive = value;
                if (CardsSlot != null)
                {
                    CardsSlot.raycastTarget = value;
                }
            }
        }

        public void InitCardsList()
        {
            // Tears down every tile, slot and page before rebuilding. SortCardList must run first,
            // because the loop reads _cardsList.
            _cardPack.Clear();
            _cardsControllers.Clear();
            ClearGrid();
            SortCardList();
            _holders.Values.ToList().ForEach(x => Destroy(x));
            _holders.Clear();
            List<string> cards = _cardsList.Values.Distinct().ToList();
            int i = 0;
            foreach (string cardCode in cards)
            {
                // A new holder starts whenever i reaches a multiple of STEP: i=0 creates holder 0,
                // i=12 creates holder 1. Each tile then goes into the newest holder.
                if (_holders.Count == i / STEP)
                {
                    GameObject holder = Instantiate(CardGridPrefab);
                    _holders.Add(i / STEP, holder);
                }
                _cardPack.Add(cardCode, new List<string>());
                LobbyCardController cardController = CreateCard();
                cardController.gameObject.transform.SetParent((_holders.Values.Last()).transform, false);
                cardController.CardCode = cardCode;
                cardController.ShowToolTip = false;
                _cardsControllers.Add(cardCode, cardController);
                // Each owned id with this code joins the pack, and ids that are already selected
                // are placed in the slot grid during the same pass.
                foreach (string key in Game.I.Me.Army.PlayerCards.Where(x => x.Value == cardCode).Select(x => x.Key))
                {
                    _cardPack[cardCode].Add(key);
                    cardController.CheckState();
                    if (LobbyController.I.SelectedCards.Contains(key))
                    {
                        AddCardToGrid(key);
                    }
                }
                i++;
            }
            // Selected ids the loop never reached, such as unit cards that SortCardList filters
            // out, are appended to the slot grid here.
            LobbyController.I.SelectedCards.FindAll(x => !_cardsGrid.ContainsKey(x)).ForEach(x => AddCardToGrid(x));
            GridRoot.GetComponent<PageScroller>().Init(_holders.Values.ToList());
            // Empty placeholders go in after the real slots, so filled slots take the leading
            // positions.
            FillEmptyCards();
        }

        private LobbyCardController CreateCard()
        {
            GameObject cardGo = Instantiate(CardPrefab);
            LobbyCardController controller = cardGo.GetComponent<LobbyCardController>();
            controller.SetAddToWarbandListener();
            return controller;
        }

        public void UpdateCardsList(Tabs tab = Tabs.All)
        {
            // With _moralOnTab = 2, OneTwo (1) gives costs 1–2, FreeFour (2) gives 3–4, FiveSix
            // (3) gives 5–6 and SevenEight (4) gives 7–8. All (0) skips the range check, because
            // && binds tighter than ||.
            int maxQuality = _moralOnTab * (int) tab;
            int minQuality = _moralOnTab * (int) tab - (_moralOnTab - 1);
            foreach (var kvp in _cardsControllers)
            {
                CardStatic card = Game.I.Config.Cards[kvp.Key];
                // Tiles outside the range are only hidden and stay in their page holders.
                if (tab == Tabs.All ||  card.CostToPlay >= minQuality && card.CostToPlay <= maxQuality)
                {
                    kvp.Value.gameObject.SetActive(true);
                }
                else
                {
                    kvp.Value.gameObject.SetActive(false);
                }
            }
        }

        public void SortCardList()
        {
            // The three modes match the tab indexes. _desc reverses only the primary key: name
            // then cost, cost then name, or quality then cost. Unit cards are always left out.
            if (_desc)
            {
                switch (_currentTab)
                {
                    case 0:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Assets.Scripts.Tools.Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                    case 1:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ThenBy(x => Assets.Scripts.Tools.Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                    case 2:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Game.I.Config.Cards[x.Value].Quality)
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                }
            }
            else
            {
                switch (_currentTab)
                {
                    case 0:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Assets.Scripts.Tools.Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                    case 1:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ThenBy(x => Assets.Scripts.Tools.Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                    case 2:
                        _cardsList = Game.I.Me.Army.PlayerCards
                            .Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Game.I.Config.Cards[x.Value].Quality)
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value);
                        break;
                }
            }
        }

        public void AddCardToGrid(string cardId)
        {
            // An id that is already in the slot grid is ignored.
            if (_cardsGrid.ContainsKey(cardId))
            {
                return;
            }
            GameObject cardGo = Instantiate(CardPrefab);
            LobbyCardController controller = cardGo.GetComponent<LobbyCardController>();
            controller.HideControlls();
            controller.SetDeleteFromWarbandListener();
            controller.ShowToolTip = true;
            controller.InSlot = true;
            controller.CardId = cardId;
            int cardsGridCount = _cardsGrid.Count;
            // Fills the slot at index _cardsGrid.Count, which is the first position after the
            // filled slots. For example, with three cards already placed, the card replaces
            // position 3.
            CardsGrid.GetComponent<UISuperGrid>().Replace(cardsGridCount, cardGo);
            _cardsGrid.Add(cardId, cardGo);
            // Looks up the code that owns this id so that its tile can update its state.
            string cardCode = _cardPack.Where(x => x.Value.Contains(cardId)).Select(x => x.Key).FirstOrDefault();
            if (cardCode != null && _cardsControllers.ContainsKey(cardCode))
            {
                _cardsControllers[cardCode].CheckState();
            }
            // When LobbyController reports a count of zero, every tile re-checks its state, not
            // just this code's tile.
            if (LobbyController.I.CardsCount == 0)
            {
                UpdateCanUseState(false);
            }
        }

        public void UpdateList()
        {
            SortCardList();
            // Codes the player no longer owns lose their tile and their pack entry.
            List<string> toDestroy = _cardsControllers.Where(x => !Game.I.Me.Army.PlayerCards.ContainsValue(x.Key)).Select(x => x.Key).ToList();
            foreach (string cardCode in toDestroy)
            {
                Destroy(_cardsControllers[cardCode].gameObject);
                _cardsControllers.Remove(cardCode);
                if (_cardPack.ContainsKey(cardCode))
                {
                    _cardPack.Remove(cardCode);
                }
            }
            // Selected ids that are no longer owned are removed from the warband through
            // LobbyController.
            LobbyController.I.SelectedCards.FindAll(x => !Game.I.Me.Army.PlayerCards.ContainsKey(x)).ForEach(x => LobbyController.I.DeleteCardFromWarband(x));
            foreach (var kvp in _cardsControllers)
            {
                // Every remaining tile is moved out of its holder first, so the loop below can
                // place them again in the new sort order.
                kvp.Value.transform.SetParent(transform, false);
                kvp.Value.transform.localScale = new Vector3(1, 1, 1);
            }
            int i = 0;
            List<string> cardCodes = _cardsList.Values.Distinct().ToList();
            foreach (string cardCode in cardCodes)
            {
                // A missing page holder is created under GridRoot and registered as a page with
                // the scroller.
                if (!_holders.ContainsKey(i / STEP))
                {
                    GameObject holder = Instantiate(CardGridPrefab);
                    holder.transform.SetParent(GridRoot.transform, false);
                    _holders.Add(i/STEP, holder);
                    GridRoot.GetComponent<PageScroller>().AddPage(holder);
                }

                if (!_cardsControllers.ContainsKey(cardCode))
                {
                    // A new code gets a pack built from the owned ids, plus a count of the copies.
                    _cardPack.Add(cardCode, Game.I.Me.Army.PlayerCards.Where(x => x.Value == cardCode).Select(x => x.Key).ToList());
                    LobbyCardController controller = CreateCard();
                    controller.gameObject.transform.SetParent((_holders.Values.Last()).transform, false);
                    controller.CardCode = cardCode;
                    controller.ShowToolTip = false;
                    controller.Count = Game.I.Me.Army.PlayerCards.Where(x => x.Value == cardCode).Count();
                    controller.CheckState();
                    _cardsControllers.Add(cardCode, controller);
                }
                else
                {
                    // An existing code has its pack and count rebuilt from PlayerCards, so added
                    // or lost copies are picked up.
                    _cardPack[cardCode] = Game.I.Me.Army.PlayerCards.Where(x => x.Value == cardCode).Select(x => x.Key).ToList();
                    string cc = cardCode;
                    _cardsControllers[cardCode].Count = Game.I.Me.Army.PlayerCards.Where(x => x.Value.Equals(cc)).Count();
                    _cardsControllers[cardCode].CheckState();
                }
                GameObject pic = _cardsControllers[cardCode].gameObject;
                pic.transform.SetParent(_holders[i/STEP].transform, false);
                pic.transform.localScale = new Vector3(1, 1, 1);
                i++;
            }

            // The number of pages needed is (n-1)/STEP+1. For example, n=25 gives 3, so holders 4
            // and 3 of five are removed from the top down. With n=0, integer division gives 0+1,
            // so one holder is kept.
            if (_holders.Count > (cardCodes.Count - 1) / STEP + 1)
            {
                for (int j = _holders.Count - 1; j >= (cardCodes.Count - 1) / STEP + 1; j--)
                {
                    Destroy(_holders[j]);
                    _holders.Remove(j);
                    GridRoot.GetComponent<PageScroller>().RemovePage(j);
                }
            }
            GridRoot.GetComponent<PageScroller>().SuperRefresh();
        }

        public void UpdateGrid()
        {
            // Loops over a FindAll copy, so removing from SelectedCards inside the loop does not
            // disturb the enumeration. Ids that left the warband are removed first, and then
            // warband ids that are not yet selected are placed in the grid.
            foreach (string cardId in LobbyController.I.SelectedCards.FindAll(x => !LobbyController.I.SelectedWarband.Cards.Contains(x)))
            {
                LobbyController.I.SelectedCards.Remove(cardId);
                RemoveCardFromGrid(cardId);
            }
            foreach (string cardId in LobbyController.I.SelectedWarband.Cards.FindAll(x => !LobbyController.I.SelectedCards.Contains(x)))
            {
                AddCardToGrid(cardId);
            }
        }

        public void RemoveCardFromGrid(string cardId)
        {
            // An id that is not in the slot grid is ignored.
            if (!_cardsGrid.ContainsKey(cardId))
            {
                return;
            }
            CardsGrid.GetComponent<UISuperGrid>().Delete(_cardsGrid[cardId]);
            _cardsGrid.Remove(cardId);
            // A placeholder is added in place of the removed slot, which keeps the total number of
            // slot positions the same.
            GameObject cardEmpty = CreateEmptyCard();
            string cardCode = _cardPack.Where(x => x.Value.Contains(cardId)).Select(x => x.Key).FirstOrDefault();
            if (cardCode != null && _cardsControllers.ContainsKey(cardCode))
            {
                _cardsControllers[cardCode].CheckState();
            }
            // When the count reaches one, every tile re-checks its state.
            if (LobbyController.I.CardsCount == 1)
            {
                UpdateCanUseState(true);
            }
        }

        private void UpdateCanUseState(bool canUse)
        {
            // Re-runs CheckState on every tile; the canUse argument is not read here.
            foreach (var kvp in _cardsControllers)
            {
                kvp.Value.CheckState();
            }
        }

        public void SelectTab(int tab)
        {
            Toggle toggle  = Toogles.ElementAtOrDefault(tab);
            // Clicking the tab that is already current flips the direction, while a different tab
            // starts ascending. The arrow children show the direction, and the list is re-sorted.
            if (toggle != null && toggle.isOn)
            {
                if (tab == _currentTab)
                {
                    _desc = !_desc;
                }
                else
                {
                    _desc = false;
                }
                toggle.gameObject.GetChildByName("Desc").SetActive(_desc);
                toggle.gameObject.GetChildByName("Asc").SetActive(!_desc);
                _currentTab = tab;
                UpdateList();
            }
            else
            {
                // A toggle that is off shows neither arrow.
                toggle.gameObject.GetChildByName("Desc").SetActive(false);
                toggle.gameObject.GetChildByName("Asc").SetActive(false);
            }
        }

        public void FillEmptyCards()
        {
            // Adds one placeholder for each unit of LobbyController.I.CardsCount.
            for (int i = 0; i < LobbyController.I.CardsCount; i++)
            {
                CreateEmptyCard();
            }
        }

        private GameObject CreateEmptyCard()
        {
            // A bare image object with the EmptyCard sprite is appended to the end of the slot
            // grid.
            GameObject img = new GameObject();
            img.name = "Empty";
            img.AddComponent<Image>().sprite = EmptyCard;
            CardsGrid.GetComponent<UISuperGrid>().Add(img, true);
            return img;
        }

        public void ClearList()
        {
            // Destroys the slots and the tiles, but leaves the page holders and _cardsList as they
            // are.
            ClearGrid();
            _cardPack.Clear();
            foreach (LobbyCardController controller in _cardsControllers.Values)
            {
                Destroy(controller.gameObject);
            }
            _cardsControllers.Clear();
        }

        public void ClearGrid()
        {
            // The grid component and the id map are cleared together so that they stay matched.
            CardsGrid.GetComponent<UISuperGrid>().Clear();
            _cardsGrid.Clear();
        }

        void ILobbyCardController.PlayApplyAudio()
        {
            // The explicit interface member forwards to the inherited PlayApplyAudio.
            PlayApplyAudio();
        }
    }
}
