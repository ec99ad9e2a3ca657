/*
 * Shows the player's non-unit cards as a paged, sortable list, plus a separate slot grid holding
 * the cards selected for the warband. SortUnits turns PlayerCards (card id to card code) into an
 * ordered list of distinct codes. GetListToFill takes one page of those codes and rebuilds
 * _cardPack, which maps each code to the owned card ids. AddCardToGrid and RemoveCardFromGrid keep
 * the slot grid in step with LobbyController.I.SelectedCards, and each asks the matching list
 * entry to recheck its state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class LobbyCardsPageController : AbstractPageController, ILobbyCardController
    {
        #region Self Part

        /// <summary>
        /// Static handle assigned in InitSelfPart, so it points at the most recently awakened
        /// instance.
        /// </summary>
        public static LobbyCardsPageController I;
        /// <summary>
        /// Selects both the toggle in Toogles and the sort key in SortUnits: 0 is name, 1 is cost,
        /// 2 is quality.
        /// </summary>
        private int _currentTab = 0;

        protected void InitSelfPart()
        {
            I = this;
            // Page size that GetListToFill uses to slice _units.
            MaxUnitOnPage = 12;
        }

        #endregion

        #region Show/Hide

        public Transform CardsGrid;
        public Sprite EmptyCard;

        public override void Show()
        {
            CardsGrid.gameObject.SetActive(true);
            base.Show();
            // In silent mode the grid is still activated, but the card counter and the
            // clear-button move are skipped.
            if (MenuController.I.SilentModeInit)
                return;
            LobbyController.I.ShowCardsCount();
            // Hide calls this with +1 and Show with -1, so a Show followed by a Hide returns the
            // button to where it was.
            Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, -1, .5f);
        }

        private void OnEnable()
        {
            // Enabling the GameObject shows the page.
            Show();
        }

        #endregion

        #region Init

        public override void Awake()
        {
            // The instance handle and page size are set before the shared init runs, and the
            // placeholder slots (CardsCount of them) exist before base.Awake.
            InitSelfPart();
            InitSharePart();
            FillEmptyCards();
            base.Awake();
        }

        /// <summary>
        /// Card code to the owned card ids with that code. It covers every code in _units, not only
        /// the current page.
        /// </summary>
        private Dictionary<string, List<string>> _cardPack = new Dictionary<string, List<string>>();
        /// <summary>
        /// Card id to its slot object. Count doubles as the next free slot index in AddCardToGrid.
        /// </summary>
        private Dictionary<string, GameObject> _cardsGrid = new Dictionary<string, GameObject>();
        /// <summary>
        /// Card code to the list entry controller created by FillOne for the visible page.
        /// </summary>
        private Dictionary<string, Lobby.LobbyCardController> _cardsControllers = new Dictionary<string, Lobby.LobbyCardController>();

        /// <summary>
        /// Returns the last owned id with this code that is not yet selected. For example, if "X"
        /// maps to ["a","b"] and "b" is selected, it returns "a". It returns null for an unknown
        /// code or when every copy is selected.
        /// </summary>
        public string GetCardIdInPack(string cardCode)
        {
            if (!_cardPack.ContainsKey(cardCode) || _cardPack.Values.Count == 0)
                return null;
            return _cardPack[cardCode].LastOrDefault(x => !LobbyController.I.SelectedCards.Contains(x));
        }

        public override void Hide()
        {
            base.Hide();
            // The warband cards are reinitialised before the slot grid is hidden.
            LobbyController.I.InitWarbandCards();
            CardsGrid.gameObject.SetActive(false);
            if (MenuController.I.SilentModeInit)
                return;
            LobbyController.I.HideCardsCount();
            Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, 1, .5f);
        }

        private bool _cardSlotActive = false;
        public Image CardsSlot;

        /// <summary>
        /// The setter mirrors the flag onto raycastTarget, so the slot image only receives pointer
        /// input while active. A missing CardsSlot is tolerated.
        /// </summary>
        public bool CardSlotActive
        {
            get
            {
                return _cardSlotActive;
            }
            set
            {
                _cardSlotActive = value;
                if (CardsSlot != null)
                    CardsSlot.raycastTarget = value;
            }
        }

        protected override List<string> GetListToFill(int pageOfset = 0)
        {
            var tempUnits = new List<string>();
            for (var i = 0; i < MaxUnitOnPage; i++)
            {
                // With 12 per page, page 1 and offset 0 give indices 12 to 23. Indices beyond
                // _units.Count are skipped, so the last page can be short.
                var idx = (_page + pageOfset) * MaxUnitOnPage + i;
                if (_units.Count > idx)
                    tempUnits.Add(_units[idx]);
            }
            // Dictionary.Add throws on a repeated code, which is why SortUnits returns distinct
            // codes.
            _cardPack.Clear();
            foreach (var cardCode in _units)
            {
                _cardPack.Add(cardCode, new List<string>());
                // Each key in PlayerCards is a card id and each value is its code. Selected ids go
                // straight into the slot grid.
                foreach (var pCard in Game.I.Me.Army.PlayerCards.Where(x => x.Value == cardCode).Select(x => x.Key))
                {
                    _cardPack[cardCode].Add(pCard);
                    if (LobbyController.I.SelectedCards.Contains(pCard))
                        AddCardToGrid(pCard);
                }
            }
            // Picks up selected ids whose code is not in _units, such as unit cards, which are
            // filtered out of the list.
            LobbyController.I.SelectedCards.FindAll(x => !_cardsGrid.ContainsKey(x)).ForEach(AddCardToGrid);
            return tempUnits;
        }

        public void FillEmptyCards()
        {
            for (var i = 0; i < LobbyController.I.CardsCount; i++)
                CreateEmptyCard();
        }

        private GameObject CreateEmptyCard()
        {
            // A placeholder slot with the EmptyCard sprite, appended to the end of the slot grid.
            var emptyCard = new GameObject
            {
                name = "Empty"
            };
            emptyCard.AddComponent<Image>().sprite = EmptyCard;
            CardsGrid.GetComponent<UISuperGrid>().Add(emptyCard);
            return emptyCard;
        }

        public void AddCardToGrid(string cardId)
        {
            // An id already in a slot is ignored, so repeated calls are harmless.
            if (_cardsGrid.ContainsKey(cardId))
                return;

            var unitCard = Instantiate(UnitInfoPrefab);
            var lcc = unitCard.GetComponent<Lobby.LobbyCardController>();
            lcc.HideControlls();
            lcc.SetDeleteFromWarbandListener();
            lcc.ShowToolTip = true;
            lcc.InSlot = true;
            lcc.CardId = cardId;
            // Filled slots start at index 0. With two cards already placed, the third replaces the
            // slot at position 2.
            var position = _cardsGrid.Count;
            CardsGrid.GetComponent<UISuperGrid>().Replace(position, unitCard);
            _cardsGrid.Add(cardId, unitCard);
            // Finds the code that owns this id, so that only its list entry rechecks its state.
            var key = _cardPack.Where(x => x.Value.Contains(cardId)).Select(x => x.Key).FirstOrDefault();
            if (key != null && _cardsControllers.ContainsKey(key))
                _cardsControllers[key].CheckState();
            // When CardsCount reaches 0, every list entry rechecks its state.
            if (LobbyController.I.CardsCount == 0)
                UpdateCanUseState(false);
        }

        public void UpdateGrid()
        {
            // FindAll returns a new list, so removing from SelectedCards inside the loop is
            // allowed. The first pass drops selections that are not in the warband. The second
            // pass slots warband cards that are not yet selected.
            foreach (var cardId in LobbyController.I.SelectedCards.FindAll(x => !LobbyController.I.SelectedWarband.Cards.Contains(x)))
            {
                LobbyController.I.SelectedCards.Remove(cardId);
                RemoveCardFromGrid(cardId);
            }
            foreach (var cardId in LobbyController.I.SelectedWarband.Cards.FindAll(x => !LobbyController.I.SelectedCards.Contains(x)))
                AddCardToGrid(cardId);
        }

        public List<Toggle> Toogles;

        public void SelectTab(int tab)
        {
            var toogle = Toogles.ElementAtOrDefault(tab);
            if (toogle != null && toogle.isOn)
            {
                // Clicking the current tab again flips the direction. Switching tabs resets it to
                // ascending, so tab 0 to tab 1 gives ascending cost.
                if (tab == _currentTab)
                    _desc = !_desc;
                else
                    _desc = false;
                toogle.gameObject.GetChildByName("Desc").SetActive(_desc);
                toogle.gameObject.GetChildByName("Asc").SetActive(!_desc);

                _currentTab = tab;
                UpdateList();
            }
            else
            {
                // A toggle that is off shows neither arrow, and the list is not re-sorted.
                toogle.gameObject.GetChildByName("Desc").SetActive(false);
                toogle.gameObject.GetChildByName("Asc").SetActive(false);
            }
        }

        public void UpdateList()
        {
            SortUnits();
            Fill();
        }

        /// <summary>
        /// Destroys the list entry objects as well as clearing the slot grid and the maps.
        /// </summary>
        public void ClearList()
        {
            ClearGrid();
            _cardPack.Clear();
            foreach (var item in _cardsControllers.Values)
            {
                Destroy(item.gameObject);
            }
            _cardsControllers.Clear();
        }

        public void ClearGrid()
        {
            // Removes the placeholders too. InitCardsList or FillEmptyCards recreates them.
            CardsGrid.GetComponent<UISuperGrid>().Clear();
            _cardsGrid.Clear();
        }

        /// <summary>
        /// Repeats the shared init and placeholder creation that Awake performs.
        /// </summary>
        public void InitCardsList()
        {
            InitSharePart();
            FillEmptyCards();
        }

        public void RemoveCardFromGrid(string cardId)
        {
            if (!_cardsGrid.ContainsKey(cardId))
                return;

            CardsGrid.GetComponent<UISuperGrid>().Delete(_cardsGrid[cardId]);
            _cardsGrid.Remove(cardId);
            // A new placeholder is appended for each removed card, so the total slot count stays
            // the same.
            var emptyCard = CreateEmptyCard();
            var key = _cardPack.Where(x => x.Value.Contains(cardId)).Select(x => x.Key).FirstOrDefault();
            if (key != null && _cardsControllers.ContainsKey(key))
                _cardsControllers[key].CheckState();
            // When CardsCount is 1 after the removal, every list entry rechecks its state.
            if (LobbyController.I.CardsCount == 1)
                UpdateCanUseState(true);
        }

        private void UpdateCanUseState(bool canUse)
        {
            foreach (var contoller in _cardsControllers)
                contoller.Value.CheckState();
        }

        protected override UnitGridView FillOne(UnitGridView unitGridView, List<string> tempUnits)
        {
            // Replaces the whole map, so only the entries on the current page are reachable for
            // CheckState.
            _cardsControllers = unitGridView.FillCardLobbyByCode(tempUnits);
            return unitGridView;
        }

        /// <summary>
        /// Each branch keeps the non-unit cards, orders them by a primary and a secondary key, and
        /// reduces them to distinct codes. Two owned ids with code "X" yield "X" once.
        /// </summary>
        protected override void SortUnits()
        {
            if (_desc)
                switch (_currentTab)
                {
                    case 0:
                        // Tab 0 descending: by localized name, then ascending cost.
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                    case 1:
                        // Tab 1 descending: by cost, then ascending localized name.
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                    case 2:
                        // Tab 2 descending: by quality, then ascending cost.
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderByDescending(x => Game.I.Config.Cards[x.Value].Quality)
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                }
            else
                switch (_currentTab)
                {
                    case 0:
                        // Tab 0 ascending: the same keys as the descending case, with the name
                        // order reversed.
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                    case 1:
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Cards[x.Value].GetNameCode()))
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                    case 2:
                        _units = Game.I.Me.Army.PlayerCards.Where(x => !Game.I.Config.Cards[x.Value].IsUnitCard)
                            .OrderBy(x => Game.I.Config.Cards[x.Value].Quality)
                            .ThenBy(x => Game.I.Config.Cards[x.Value].CostToPlay)
                            .ToDictionary(x => x.Key, x => x.Value)
                            .Values.ToList().Distinct().ToList();
                        break;
                }
        }

        #endregion

        #region interface

        void ILobbyCardController.PlayApplyAudio()
        {
            // The explicit interface member forwards to the inherited PlayApplyAudio.
            PlayApplyAudio();
        }

        #endregion
    }
}
