/*
 * Keeps a working copy of the chosen warband for the lobby screen: its units, cards and paints,
 * plus the war points and card allowance still left, for skirmish, arena or campaign mode.
 * Assigning SelectedWarbandType runs UpdateWarband, which points WarbandController at the matching
 * warband, rebuilds the table slots and unit selection, takes the paints, refills the card
 * selection and then refreshes the unit list and paint views. The Add and Delete methods keep
 * SelectedUnits and SelectedCards in step with Warpoints and CardsCount, whose setters animate the
 * on-screen counters. The Save methods send the working copy through GameState.Instance.Emiter.
 * The Show, Switch and Close methods open panels, picking the page or scroll variant through
 * PlatformSelector.IsPage, and the Show methods do nothing while control elements are open or
 * BlockClicks is set.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using WarbandUnit = Assets.Logic.LogicBushido.Data.WarbandData.WarbandUnit;
using Assets.Scripts.Tools;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    internal class LobbyController : MonoBehaviour
    {
        [Header("LobbyController")]
        public GameObject UnitsList;

        public GameObject UnitsPageList;

        public GameObject CraftList;

        public GameObject CraftPageList;
        public GameObject CraftCardList;
        public GameObject CraftCardPageList;
        
        public GameObject PaitsList;

        public GameObject CardsList;

        public GameObject CardsPageList;

        [Header("Units Region")]
        public GameObject UnitWarbandPrefab;

        public Transform UnitsDeckRoot;

        [Header("War Points Region")]
        public RectTransform WarpointRoot;

        public Text WarpointCountText;

        public Text MaxWarpointsCountText;

        [Header("Cards Count Region")]
        public RectTransform CardsCountRoot;

        public Text CardsCountText;

        public Text MaxCardsCountText;

        [Header("Lobby controllers")]
        public Transform WarbandSelectorRoot;

        public Transform ClearButtonRoot;

        public Transform ButtonsRoot;

        public Text RatingText;

        public RectTransform Dust;

        /// <summary>
        /// Table slots in order: slot i takes PositionsOnTable[i] from the mode's layout and is
        /// locked once i reaches MaxUnitSlotCount.
        /// </summary>
        public List<UnitSlot> UnitSlots = new List<UnitSlot>();

        /// <summary>
        /// Per-mode table layouts; only the first entry whose WarbandType matches the selected mode
        /// is used.
        /// </summary>
        public UnitSlotPosition[] UnitSlotPositions;
        float _durationAnimation = 0.8f;
        /// <summary>
        /// Rest positions of the two counter panels, captured in Start and used by the Show and
        /// Hide counter methods.
        /// </summary>
        private Vector2 _startWarpointIndPos;
        private Vector2 _startCardsCountIndPos;

        private WarbandData.WarbandType _selectedWabandType;

        /// <summary>
        /// While true, every Show panel method returns at once.
        /// </summary>
        [HideInInspector]
        public bool BlockClicks;

        /// <summary>
        /// Set by ShowControlElements and cleared by HideControlElements; while set, the Show panel
        /// methods and ShowRay do nothing.
        /// </summary>
        private bool _controllOppened;

        /// <summary>
        /// Points still left to spend, not points spent: AddUnitToWarband subtracts a unit's tier
        /// and DeleteUnitFromWarband adds it back.
        /// </summary>
        private int _warpoints;

        /// <summary>
        /// Card allowance still left: it starts at the mode's full allowance and each accepted card
        /// lowers it by one.
        /// </summary>
        private int _cardsCount;

        /// <summary>
        /// Unsaved unit selection; SaveWarbandUnits compares it with the saved
        /// SelectedWarband.UniqId.
        /// </summary>
        public List<WarbandUnit> SelectedUnits = new List<WarbandUnit>();

        /// <summary>
        /// Holds card ids, the keys of PlayerCards, not card codes; the code of each id is looked
        /// up when needed.
        /// </summary>
        public List<string> SelectedCards = new List<string>();

        /// <summary>
        /// Replaced by InitWarbandPaints, edited by SetColorToWarband and sent by
        /// SaveWarbandPaints.
        /// </summary>
        private PaintSetData _paints = new PaintSetData();

        /// <summary>
        /// Animator last shown by ShowRay, kept so ShowControlElements can hide it.
        /// </summary>
        private Animator _currentAnimator;

        /// <summary>
        /// Target state of the dust panel, so repeated ToggleDust calls with the same value are
        /// ignored.
        /// </summary>
        private bool _dustIsShow;

        /// <summary>
        /// The setter rebuilds the whole lobby through UpdateWarband on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public WarbandData.WarbandType SelectedWarbandType
        {
            get { return _selectedWabandType; }
            set
            {
                _selectedWabandType = value;

                UpdateWarband();
            }
        }

        /// <summary>
        /// Picks the saved warband for the mode; any mode other than the three listed falls back to
        /// the skirmish warband at SelectedWarbandId.
        /// </summary>
        public WarbandData SelectedWarband
        {
            get
            {
                switch (SelectedWarbandType)
                {
                    case WarbandData.WarbandType.Skirmish:
                        return Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId];
                    case WarbandData.WarbandType.Arena:
                        return Game.I.Me.ArenaWarband;
                    case WarbandData.WarbandType.Campaign:
                        return Game.I.Me.PVEWarband;
                }
                return Game.I.Me.Warbands.Items[Game.I.Me.SelectedWarbandId];
            }
        }

        /// <summary>
        /// Cap on how many cards SelectedCards may hold, checked in AddCardToWarband; campaign uses
        /// a fixed 20.
        /// </summary>
        public int MaxCardCount
        {
            get
            {
                switch (SelectedWarbandType)
                {
                    case WarbandData.WarbandType.Skirmish:
                        return Game.I.Me.CardsCount;
                    case WarbandData.WarbandType.Arena:
                        return Game.I.Arena.BattleConditions.MaxCardCount;
                    case WarbandData.WarbandType.Campaign:
                        return 20;
                }
                return Game.I.Me.CardsCount;
            }
        }

        /// <summary>
        /// The max label is rewritten at once, but the value label changes only when the 0.2 second
        /// scale-up ends, and it reads the field at that moment, so quick repeated assignments show
        /// the latest value.
        /// </summary>
        public int Warpoints
        {
            get { return _warpoints; }
            set
            {
                _warpoints = value;
                MaxWarpointsCountText.text = "/";
                switch (SelectedWarbandType)
                {
                    case WarbandData.WarbandType.Skirmish:
                        MaxWarpointsCountText.text += Game.I.Me.Warpoints;
                        break;
                    case WarbandData.WarbandType.Arena:
                        MaxWarpointsCountText.text += Game.I.Arena.BattleConditions.MaxWarpointsCount;
                        break;
                    case WarbandData.WarbandType.Campaign:
                        MaxWarpointsCountText.text =String.Empty;
                        break;
                }
                WarpointCountText.transform.DOScale(1.5f, 0.2f).OnComplete(() =>
                {
                    // In campaign mode the label shows the summed tiers of the selected units, not
                    // the points left; for example tiers 2 and 3 show 5, and the max label is
                    // empty.
                    switch (SelectedWarbandType)
                    {
                        case WarbandData.WarbandType.Campaign:
                            var count = 0;
                            // First throws if a selected unit is no longer in PlayerUnits when the
                            // tween ends; CheckUnitDeck drops such units before it resets the
                            // points.
                            foreach (var unit in SelectedUnits)
                                count +=
                                    Game.I.Config.Units[
                                        Game.I.Me.Army.PlayerUnits.First(x => x.Key.Equals(unit.UniqId))
                                            .Value.UnitCode].Tier;
                             WarpointCountText.text = count.ToString();
                            break;
                        default:
                            // Outside campaign, zero points left is shown in red and any other
                            // value as plain text.
                            WarpointCountText.text = _warpoints == 0
                                ? "<color=#ff0000>" + _warpoints + "</color>"
                                : _warpoints.ToString();
                            break;
                    }

                    WarpointCountText.transform.DOScale(1f, 0.2f);
                });
            }
        }

        /// <summary>
        /// Flashes the points left in red while the label scales up and back; when that ends, zero
        /// is wrapped in another colour tag and any other value is shown plain.
        /// </summary>
        public void HighLightWarpoints()
        {
            WarpointCountText.text = "<color=#ff0000>" + _warpoints + "</color>";
            WarpointCountText.transform.DOScale(1.5f, 0.2f).OnComplete(() =>
            {
                WarpointCountText.transform.DOScale(1f, 0.2f).OnComplete(() =>
                {
                    WarpointCountText.text = _warpoints == 0
                        ? "<color=#ffefc7>" + _warpoints + "</color>"
                        : _warpoints.ToString();
                   
                });
            });
        }


        /// <summary>
        /// Maps each selected card id to its code through PlayerCards and counts the matches; for
        /// example ids a and b both with code X give 2 for X.
        /// </summary>
        public int GetUniqCountSelectedCards(string cardCode)
        {
            return SelectedCards.Count(x => Game.I.Me.Army.PlayerCards[x] == cardCode);
        }
        /// <summary>
        /// On show, the panel is activated before it slides, so the slide is visible; on hide, it
        /// is deactivated only in the callback, and only if no show was asked for during the slide.
        /// </summary>
        public void ToggleDust(bool isShow)
        {
            if (isShow == _dustIsShow)
            {
                return;
            }

            _dustIsShow = isShow;
            if (_dustIsShow) Dust.gameObject.SetActive(true);
            Helper.MoveYOnSize(Dust, !isShow ? 1 : -1, 0.5f, 0f, () =>
            {
                if (!_dustIsShow) Dust.gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// The max label shows the arena cap in arena mode and the player's CardsCount in every
        /// other mode; the value label updates after a 0.2 second scale-up and shows zero in red.
        /// </summary>
        public int CardsCount
        {
            get { return _cardsCount; }
            set
            {
                _cardsCount = value;
                var cardsCount = SelectedWarbandType != WarbandData.WarbandType.Arena
                    ? Game.I.Me.CardsCount
                    : Game.I.Arena.BattleConditions.MaxCardCount;
                MaxCardsCountText.text = "/" + cardsCount;
                CardsCountText.transform.DOScale(1.5f, 0.2f).OnComplete(() =>
                {
                    CardsCountText.text = _cardsCount == 0
                        ? "<color=#ff0000>" + _cardsCount + "</color>"
                        : _cardsCount.ToString();
                    CardsCountText.transform.DOScale(1f, 0.2f);
                });
            }
        }

        /// <summary>
        /// Set in Awake to the instance that woke most recently.
        /// </summary>
        public static LobbyController I { get; private set; }

        /// <summary>
        /// Set for each mode by InitSlotPisitionsOnTable; AddUnitToWarband refuses units once
        /// SelectedUnits reaches it.
        /// </summary>
        public int MaxUnitSlotCount;

        public int UnitCount
        {
            get { return SelectedUnits.Count; }
        }


        private void Awake()
        {
            I = this;
        }

        /// <summary>
        /// With no player loaded, nothing is built and both rest positions stay at zero.
        /// </summary>
        private void Start()
        {
            if (Game.I.Me == null)
            {
                return;
            }
            UpdateWarband();
            _startWarpointIndPos = WarpointRoot.anchoredPosition;
            _startCardsCountIndPos = CardsCountRoot.anchoredPosition;

        }


        /// <summary>
        /// Runs units first, because that resets the slots, the selection and Warpoints, then
        /// paints and cards; the unit list and paint views are refreshed last so they read the new
        /// selection.
        /// </summary>
        public void UpdateWarband()
        {
            switch (SelectedWarbandType)
            {
                case WarbandData.WarbandType.Arena:
                    WarbandController.I.SelectedWarbandIndex = WarbandController.ArenaIndex;
                    break;
                case WarbandData.WarbandType.Skirmish:
                    WarbandController.I.SelectedWarbandIndex = Game.I.Me.SelectedWarbandId;
                    break;
                case WarbandData.WarbandType.Campaign:
                    WarbandController.I.SelectedWarbandIndex = WarbandController.PVEWarbandIndex;
                    break;
            }

            InitWarbandUnits();
            InitWarbandPaints();
            InitWarbandCards();

            if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
            {
                PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();
            }

            if (LobbyPaintsController.I != null)
            {
                LobbyPaintsController.I.UpdatePaintCards();
            }
        }

        /// <summary>
        /// Clears only the list that is showing, and the unit list wins when both are active. The
        /// ids are copied into toDelete first because the delete calls remove items from
        /// SelectedUnits or SelectedCards, and changing a list while a foreach walks it throws.
        /// </summary>
        public void ClearDeck()
        {
            List<string> toDelete = new List<string>();

            if (PlatformSelector.Instance.GetCurrentUnitListController() != null &&
                (PlatformSelector.Instance.GetCurrentUnitListController() as MonoBehaviour).isActiveAndEnabled)
            {
                toDelete.AddRange(SelectedUnits.Select(x => x.UniqId));
                foreach (var t in toDelete)
                {
                    // DeleteUnitFromWarband refunds the points and DeleteUnitFromDeck empties the
                    // table slot; neither does the other's work.
                    DeleteUnitFromWarband(t);
                    DeleteUnitFromDeck(t);
                }
            }
            else if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null &&
                (PlatformSelector.Instance.GetCurrentLobbyCardController() as MonoBehaviour).isActiveAndEnabled)
            {
                toDelete.AddRange(SelectedCards);
                foreach (var t in toDelete)
                {
                    DeleteCardFromWarband(t);
                }
            }
        }


        /// <summary>
        /// The selected mode's full budget: the arena's cap, 40 for a campaign, the player's own
        /// for a skirmish.
        /// </summary>
        private int GetModeWarpoints()
        {
            switch (SelectedWarbandType)
            {
                case WarbandData.WarbandType.Arena:
                    return Game.I.Arena.BattleConditions.MaxWarpointsCount;
                case WarbandData.WarbandType.Campaign:
                    return 40;
                default:
                    return Game.I.Me.Warpoints;
            }
        }

        /// <summary>
        /// Resets Warpoints to the full budget, which InitWarbandUnits then lowers unit by unit.
        /// Every slot is first made active and placed from the mode's layout, then locked past
        /// MaxUnitSlotCount. In skirmish, locked slots stay visible up to
        /// Config.MaxWarbandUnitsCount: with 10 slots, 4 unit slots and a cap of 8, slots 0 to 3
        /// are open, 4 to 7 locked but shown, and 8 and 9 hidden. Other modes hide every locked
        /// slot.
        /// </summary>
        private void InitSlotPisitionsOnTable()
        {
            switch (SelectedWarbandType)
            {       
                case WarbandData.WarbandType.Arena:
                    MaxUnitSlotCount = Game.I.Arena.BattleConditions.MaxUnitCount;
                    break;
                case WarbandData.WarbandType.Campaign:
                    MaxUnitSlotCount = 10;
                    break;
                case WarbandData.WarbandType.Skirmish:
                    MaxUnitSlotCount = Game.I.Me.UnitSlots;
                    break;

            }
            Warpoints = GetModeWarpoints();
            for (var i = 0; i < UnitSlots.Count; i++)
            {
                UnitSlots[i].gameObject.SetActive(true);
                if (UnitSlotPositions.Any(x => x.WarbandType == SelectedWarbandType))
                {
                    var item = UnitSlotPositions.First(x => x.WarbandType == SelectedWarbandType);
                    // A slot beyond the layout's list keeps its current position.
                    if (i < item.PositionsOnTable.Count)
                    {                      
                         UnitSlots[i].GetComponent<RectTransform>().anchoredPosition= item.PositionsOnTable[i];
                    }
                }
                if (i >= MaxUnitSlotCount)
                {
                    UnitSlots[i].Lock = true;
                    switch (SelectedWarbandType)
                    {
                        case WarbandData.WarbandType.Skirmish:
                            if (i >= Game.I.Config.MaxWarbandUnitsCount)
                            {
                                UnitSlots[i].gameObject.SetActive(false);
                            }

                            break;
                        default:
                            UnitSlots[i].gameObject.SetActive(false);
                            break;
                    }
                }
                else
                {
                    UnitSlots[i].Lock = false;
                }
            }
        }

        /// <summary>
        /// Slots and the selection are cleared before InitSlotPisitionsOnTable resets the points,
        /// so each saved unit added afterwards subtracts its tier from a fresh budget.
        /// </summary>
        public void InitWarbandUnits()
        {
            ClearUnitDeck();
            SelectedUnits.Clear();
            InitSlotPisitionsOnTable();
            foreach (var unit in SelectedWarband.UniqId)
            {
                AddUnitOnDeck(unit);
                AddUnitToWarband(unit);
            }
        }

        /// <summary>
        /// Whatever BasePaints.Instance() returns becomes the paint set that later colour changes
        /// edit.
        /// </summary>
        public void InitWarbandPaints()
        {
            _paints = SelectedWarband.BasePaints.Instance();
        }


        /// <summary>
        /// CardsCount starts at the mode's full allowance and AddCardToWarband lowers it for each
        /// card it accepts. Saved cards it rejects, for example ones no longer owned, drop out of
        /// the selection. The card list view is cleared before the refill and rebuilt after it, so
        /// it shows the final selection.
        /// </summary>
        public void InitWarbandCards()
        {
            switch (SelectedWarbandType)
            {
                case WarbandData.WarbandType.Skirmish:
                    CardsCount = Game.I.Me.CardsCount;
                    break;
                case WarbandData.WarbandType.Arena:
                    CardsCount = Game.I.Arena.BattleConditions.MaxCardCount;
                    break;
                case WarbandData.WarbandType.Campaign:
                    CardsCount = 20;
                    break;

            }
            SelectedCards.Clear();
            if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                PlatformSelector.Instance.GetCurrentLobbyCardController().ClearList();
            foreach (var card in SelectedWarband.Cards)
            {
                AddCardToWarband(card);
            }
            if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                PlatformSelector.Instance.GetCurrentLobbyCardController().InitCardsList();
        }

        /// <summary>
        /// The unit must be in PlayerUnits and its code in Config.Units, since both are read before
        /// the guard. A unit is refused if it is already selected, if its tier is more than the
        /// points left, or if the slots are full. For example, with 5 points, a tier 3 unit leaves
        /// 2 and a second tier 3 unit is refused.
        /// </summary>
        public void AddUnitToWarband(WarbandUnit unit)
        {
            var unitCode = Game.I.Me.Army.PlayerUnits[unit.UniqId].UnitCode;
            var unitTier = Game.I.Config.Units[unitCode].Tier;

            if (SelectedUnits.Any(x => x.UniqId.Equals(unit.UniqId)) || Warpoints < unitTier ||
                MaxUnitSlotCount <= SelectedUnits.Count)
            {
                return;
            }

            SelectedUnits.Add(unit);
            Warpoints -= unitTier;

            if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
            {
                PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();
            }
        }

        /// <summary>
        /// Fills only an empty slot whose Position matches the unit's saved position; if there is
        /// none, the unit is not placed.
        /// </summary>
        public void AddUnitOnDeck(WarbandUnit unit)
        {
            var slot = UnitSlots.FirstOrDefault(x => Helper.EmptyString(x.UnitId) && x.Position == unit.Position);

            if (slot != null)
            {
                slot.Set(unit);
            }
        }

        /// <summary>
        /// Places the unit on the first empty slot, then returns the result of a fresh scan for an
        /// empty slot made after the placement, or -1 if there is none.
        /// </summary>
        public int AddUnitOnDeck(string uniqId)
        {
            var position = GetNewPositionUnitOnDeck(uniqId);
            var warbandUnit = new WarbandUnit {UniqId = uniqId, Position = position};
            AddUnitOnDeck(warbandUnit);

            return GetNewPositionUnitOnDeck(uniqId);
        }

        /// <summary>
        /// Returns the Position of the first slot with an empty UnitId, or -1 when every slot is
        /// taken.
        /// </summary>
        public int GetNewPositionUnitOnDeck(string unitId)
        {
            var slot = UnitSlots.FirstOrDefault(x => Helper.EmptyString(x.UnitId));
            return slot != null ? slot.Position : -1;
        }


        /// <summary>
        /// Empties only the first slot holding this id.
        /// </summary>
        public void DeleteUnitFromDeck(string unitId)
        {
            var slot = UnitSlots.FirstOrDefault(x => x.UnitId == unitId);
            if (slot != null)
            {
                slot.Clear();
            }
        }

        private void ClearUnitDeck()
        {
            foreach (var unitSlot in UnitSlots)
            {
                unitSlot.Clear();
            }
        }

        /// <summary>
        /// FindAll returns a separate list, so RemoveAll on SelectedUnits inside the loop does not
        /// disturb the walk; each Warpoints assignment below also replays the counter animation.
        /// </summary>
        public void CheckUnitDeck()
        {
            // Units no longer in the army are dropped from the selection and the table, and the
            // remaining points are then worked out again from the selected mode's budget.
            foreach (var unit in SelectedUnits.FindAll(x => !Game.I.Me.Army.PlayerUnits.ContainsKey(x.UniqId)))
            {
                DeleteUnitFromDeck(unit.UniqId);
                SelectedUnits.RemoveAll(x => x.UniqId.Equals(unit.UniqId));
            }

            Warpoints = GetModeWarpoints();
            foreach (var warbandUnit in SelectedUnits)
            {
                Warpoints -= Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[warbandUnit.UniqId].UnitCode].Tier;
            }
        }

        /// <summary>
        /// Does nothing for an unselected id; otherwise it refunds the unit's tier and removes
        /// every entry with that id. The table slot is not touched here.
        /// </summary>
        public void DeleteUnitFromWarband(string uniqId)
        {
            if (SelectedUnits.Any(x => x.UniqId.Equals(uniqId)))
            {
                Warpoints += Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[uniqId].UnitCode].Tier;
                SelectedUnits.RemoveAll(x => x.UniqId.Equals(uniqId));
                if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                {
                    PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();
                }
            }
        }
        /// <summary>
        /// colorName must be a key of Config.Paints, since it is looked up first. The chosen part
        /// is written to _paints and applied to every slot, and with no slots _paints stays
        /// unchanged because the write sits inside the loop.
        /// </summary>
        public void SetColorToWarband(LobbyPaintsController.Tabs selectedTab, string colorName)
        {
            var colorData = Game.I.Config.Paints[colorName];
            foreach (var slot in UnitSlots)
            {
                var color = colorData.HexColor.Parse();
               
                switch (selectedTab)
                {
                    case LobbyPaintsController.Tabs.Body:
                        _paints.ArmorBody = colorName;
                        slot.SetBodyColor(colorName);
                        break;
                    case LobbyPaintsController.Tabs.Head:
                        _paints.ArmorHead = colorName;
                        slot.SetHeadColor(colorName);
                        break;
                    case LobbyPaintsController.Tabs.Legs:
                        _paints.ArmorLegs = colorName;
                        slot.SetLegsColor(colorName);
                        break;
                }
            }
        }

        /// <summary>
        /// A card is refused if the id is empty or not owned, already selected, the mode's cap is
        /// reached, or its code already appears Config.MaxUniqWarbandCards times. For example, with
        /// a limit of 2 and two X cards selected, a third X card is refused.
        /// </summary>
        public void AddCardToWarband(string cardId)
        {
            if (Helper.EmptyString(cardId) || !Game.I.Me.Army.PlayerCards.ContainsKey(cardId)
                || SelectedCards.Contains(cardId) || MaxCardCount <= SelectedCards.Count ||
                GetUniqCountSelectedCards(Game.I.Me.Army.PlayerCards[cardId]) >= Game.I.Config.MaxUniqWarbandCards)
            {
                return;
            }

            CardsCount--;
            SelectedCards.Add(cardId);
        }

        /// <summary>
        /// Does nothing for an unselected id; otherwise it returns one unit of allowance and
        /// removes the card from the grid view as well.
        /// </summary>
        public void DeleteCardFromWarband(string cardId)
        {
            if (!SelectedCards.Contains(cardId))
            {
                return;
            }

            CardsCount++;
            SelectedCards.Remove(cardId);

            if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                PlatformSelector.Instance.GetCurrentLobbyCardController().RemoveCardFromGrid(cardId);

        }

        public void ShowUnitsList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }

            if (PlatformSelector.Instance.IsPage())
            {
                UnitsPageList.SetActive(true);
            }
            else
            {
                UnitsList.SetActive(true);
            }
        }

        /// <summary>
        /// The dust panel shown here is hidden again by CloseCraftScroll or CloseCardCraftScroll.
        /// </summary>
        public void ShowCraftList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }
            ToggleDust(true);

            if (PlatformSelector.Instance.IsPage())
            {
                CraftPageList.SetActive(true);
                CraftUnitListPageScroller.I.Show();
            }
            else
            {
                CraftList.SetActive(true);
                CraftUnitScrollControll.I.Show();
            }
        }

        /// <summary>
        /// Disables the unit craft controller and its panel before enabling the card ones, in the
        /// variant for the current platform; SwitchToUnitList reverses this.
        /// </summary>
        public void SwitchToCardList()
        {
            if (PlatformSelector.Instance.IsPage())
            {
                CraftUnitListPageScroller.I.Disable();
                CraftPageList.SetActive(false);
                CraftCardPageList.SetActive(true);
                CraftCardPageController.I.Enable();
            }
            else
            {
                CraftUnitScrollControll.I.Disable();
                CraftList.SetActive(false);
                CraftCardList.SetActive(true);
                CraftCardScrollController.I.Enable();
            }
        }

        public void SwitchToUnitList()
        {
            if (PlatformSelector.Instance.IsPage())
            {
                CraftCardPageController.I.Disable();
                CraftCardPageList.SetActive(false);
                CraftPageList.SetActive(true);
                CraftUnitListPageScroller.I.Enable();
            }
            else
            {
                CraftCardScrollController.I.Disable();
                CraftCardList.SetActive(false);
                CraftList.SetActive(true);
                CraftUnitScrollControll.I.Enable();
            }
        }

        public void ShowCardCraftList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }

            if (PlatformSelector.Instance.IsPage())
            {
                CraftCardPageList.SetActive(true);
            }
            else
            {
                CraftCardList.SetActive(true);
            }
        }

        /// <summary>
        /// Existing listeners are removed first, so reopening a panel does not stack handlers. The
        /// buttons are found by the child names AcceptButton and CancelButton under ButtonsRoot.
        /// </summary>
        public void SetButtonsClicks(UnityEngine.Events.UnityAction acceptCall, UnityEngine.Events.UnityAction cancelClick)
        {
            var acceptButton = ButtonsRoot.FindChild("AcceptButton").GetComponent<Button>();
            var cancelButton = ButtonsRoot.FindChild("CancelButton").GetComponent<Button>();
            acceptButton.onClick.RemoveAllListeners();
            cancelButton.onClick.RemoveAllListeners();
            acceptButton.onClick.AddListener(acceptCall);
            cancelButton.onClick.AddListener(cancelClick);            
        }

        public void ShowPaintsList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }

            PaitsList.SetActive(true);
        }

        /// <summary>
        /// Reloads the units and paints from the saved warband, so colour changes that were not
        /// saved through SaveWarbandPaints are discarded.
        /// </summary>
        public void ClosePaintsList()
        {
            LobbyPaintsController.I.Hide();
            I.InitWarbandUnits();
            I.InitWarbandPaints();
            LobbyPaintsController.I.UpdatePaintCards();
        }

        /// <summary>
        /// Accept saves the card selection; cancel only hides the list and leaves SelectedCards as
        /// it is.
        /// </summary>
        public void ShowCardsList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }

            if (PlatformSelector.Instance.IsPage())
            {
                CardsPageList.SetActive(true);
                SetButtonsClicks(SaveCardsToWarband, () => LobbyCardsPageController.I.Hide());
            }
            else
            {
                CardsList.SetActive(true);
                SetButtonsClicks(SaveCardsToWarband, () => LobbyCardsController.I.Hide());
            }
        }

        public void ShowCampaignList()
        {
            if (_controllOppened || BlockClicks)
            {
                return;
            }
        }

        /// <summary>
        /// Checks the saved warband, not the working SelectedUnits.
        /// </summary>
        public bool InWarband(string uniqId)
        {
             return SelectedWarband.UniqId.Any(x => x.UniqId.Equals(uniqId));
        }


        /// <summary>
        /// The finally block always sends SelectedUnits to the server side, even when the selection
        /// is unchanged and the list has just been hidden, and even after an exception is logged.
        /// Only the unchanged case hides the list here.
        /// </summary>
        public void SaveWarbandUnits()
        {
            try
            {
                PlatformSelector.Instance.GetCurrentUnitListController().PlayApplyAudio();

                if (SelectedUnits.SequenceEqual(SelectedWarband.UniqId))
                {
                    PlatformSelector.Instance.GetCurrentUnitListController().Hide();
                    return;
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
            finally
            {
                GameState.Instance.Emiter.SaveWarbandUnits(SelectedWarbandType, SelectedUnits);
            }
        }

        public void CloseCraftScroll()
        {
            if (PlatformSelector.Instance.IsPage())
            {
                CraftUnitListPageScroller.I.Hide();
            }
            else
            {
                CraftUnitScrollControll.I.Hide();
            }
            ToggleDust(false);
        }
        public void CloseCardCraftScroll()
        {
            if (PlatformSelector.Instance.IsPage())
            {
                CraftCardPageController.I.Hide();
            }
            else
            {
                CraftCardScrollController.I.Hide();
            }
            ToggleDust(false);
        }

        /// <summary>
        /// First gathers every owned id whose card code appears more than MaxUniqWarbandCards
        /// times. It then walks those ids and marks one for sale while the ids of that code not yet
        /// marked still exceed the limit. For example, with a limit of 2 and ids a, b, c and d of
        /// code X, a and b are sold and c and d are kept. The cost adds each marked card's
        /// CardBreakPrice by quality, and the confirmation opens only if something was marked.
        /// </summary>
        public void SellAllExtraCards()
        {
            var cardsForSell = new List<string>();
            var hasCardLimit = Game.I.Me.Army.PlayerCards.Where(x => Game.I.Me.Army.PlayerCards.Count(y => y.Value.Equals(x.Value)) > Game.I.Config.MaxUniqWarbandCards).Select(x => x.Key).ToList();
            foreach (var cardId in hasCardLimit)
                if (Game.I.Me.Army.PlayerCards.Count(x => !cardsForSell.Contains(x.Key) && x.Value.Equals(Game.I.Me.Army.PlayerCards[cardId])) > Game.I.Config.MaxUniqWarbandCards) cardsForSell.Add(cardId);

            var totalSellCost = cardsForSell.Sum(x => Game.I.Config.CardBreakPrice[Game.I.Config.Cards[Game.I.Me.Army.PlayerCards[x]].Quality]);
            if (cardsForSell.Count > 0)
            {
                WindowManager.Instance.Load(WindowManager.WindowName.SellConfirmation);
                SellConfirmationController.Instance.ShowAllExtraCards(totalSellCost, () =>
                {
                    GameState.Instance.Emiter.SellExtraCards(cardsForSell);
                });
            }
        }

        /// <summary>
        /// Sends the current paint set, then plays the apply sound and hides the paint panel.
        /// </summary>
        public void SaveWarbandPaints()
        {
            GameState.Instance.Emiter.SaveWarbandPaints(SelectedWarbandType, _paints);
            LobbyPaintsController.I.PlayApplyAudio();
            LobbyPaintsController.I.Hide();

        }

        /// <summary>
        /// Sends SelectedCards as they stand, then plays the apply sound and hides the card panel.
        /// </summary>
        public void SaveCardsToWarband()
        {
            GameState.Instance.Emiter.SaveWarbandCards(SelectedWarbandType, SelectedCards);
            PlatformSelector.Instance.GetCurrentLobbyCardController().PlayApplyAudio();
            PlatformSelector.Instance.GetCurrentLobbyCardController().Hide();
        }



        /// <summary>
        /// Hides any shown ray first, then slides the selector up and the buttons down; the flags
        /// choose which of the two move.
        /// </summary>
        public void ShowControlElements(bool showButtons = true, bool showselector = true)
        {
            _controllOppened = true;
            if (_currentAnimator != null)
            {
                HideRay(_currentAnimator);
            }
            if (showselector)
            {
                Helper.MoveYOnSize(WarbandSelectorRoot, 1, 0.5f);
            }
            if (showButtons)
            {
                Helper.MoveYOnSize(ButtonsRoot, -1, 0.5f);
            }
        }

        /// <summary>
        /// Clears the open flag and slides each chosen element back the opposite way from
        /// ShowControlElements.
        /// </summary>
        public void HideControlElements(bool showButtons = true, bool showselector = true)
        {
            _controllOppened = false;
            if (showselector)
            {
                Helper.MoveYOnSize(WarbandSelectorRoot, -1, 0.5f);
            }
            if (showButtons)
            {
                Helper.MoveYOnSize(ButtonsRoot, 1, 0.5f);
            }
        }
        /// <summary>
        /// DOKill stops any running slide so show and hide calls do not fight. The panel keeps its
        /// rest x and rises to 145 times the display scale.
        /// </summary>
        public void ShowWarpoint()
        {
            WarpointRoot.DOKill();

            WarpointRoot.DOAnchorPos(new
                Vector3(_startWarpointIndPos.x, 145f * SmallDisplayObjectsScaler.Instance.ScaleValue), 0.4f);
        }
        public void HideWarpoint()
        {
            WarpointRoot.DOKill();
            WarpointRoot.DOAnchorPos(_startWarpointIndPos, 0.4f);
        }
        /// <summary>
        /// Same as ShowWarpoint, for the cards counter panel.
        /// </summary>
        public void ShowCardsCount()
        {
            CardsCountRoot.DOKill();

            CardsCountRoot.DOAnchorPos(new
                Vector3(_startCardsCountIndPos.x, 145f * SmallDisplayObjectsScaler.Instance.ScaleValue), 0.4f);
        }
        public void HideCardsCount()
        {
            CardsCountRoot.DOKill();
            CardsCountRoot.DOAnchorPos(_startCardsCountIndPos, 0.4f);
        }

        /// <summary>
        /// Ignored while control elements are open; otherwise the animator is remembered so
        /// ShowControlElements can hide it.
        /// </summary>
        public void ShowRay(Animator animator)
        {
            if (_controllOppened) return;
            _currentAnimator = animator;
            animator.SetBool("show", true);
        }
        public void HideRay(Animator animator)
        {

            animator.SetBool("show", false);
            _currentAnimator = null;
        }

        /// <summary>
        /// Serializable so layouts can be set in the inspector; PositionsOnTable[i] is the anchored
        /// position of UnitSlots[i].
        /// </summary>
        [Serializable]
        public struct UnitSlotPosition
        {
            public WarbandData.WarbandType WarbandType;

            public List<Vector2> PositionsOnTable;
        }
    }
}
