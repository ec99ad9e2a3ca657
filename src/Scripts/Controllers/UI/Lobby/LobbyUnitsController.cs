using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class LobbyUnitsController : LobbyAnimatedController
    {
        [Header("Lobby Units Controller")]
        public GameObject UnitInfoPrefab;
        public Transform Content;
        public Transform GridRoot;
        public GameObject UnitWarbandPrefab;
        public Transform UnitWarbadRoot;

        private Dictionary<string, UnitDynamicData> _units = new Dictionary<string, UnitDynamicData>();
        private Dictionary<string, GameObject> _unitCards = new Dictionary<string, GameObject>();

        private List<int> _playerUnitWarpoints = new List<int>();

        private int _minElementOnScreen = 6;
        /// <summary>
        /// SortUnits uses this as the highest tier it collects. Units whose tier lies outside 1 to
        /// this value are left out of the sorted dictionary, so they get no card.
        /// </summary>
        private int _maxWarPointCost = 5;

        public static LobbyUnitsController I { get; private set; }

        public override void Awake()
        {
            I = this;

            // With no player, _units stays empty and InitUnitList creates no cards.
            if (Game.I.Me != null)
            {
                _units = Game.I.Me.Army.PlayerUnits;
                // SortUnits assigns a new dictionary to _units, so the player's own army
                // dictionary is not reordered.
                SortUnits();
            }
            base.Awake();
        }

        private void Start()
        {
            InitUnitList();
        }

        private void OnEnable()
        {
            Show();
        }

        /// <summary>
        /// Init list of unit
        /// </summary>
        public void InitUnitList()
        {
            foreach (var unitId in _units.Keys)
            {
                GameObject obj = Instantiate(UnitInfoPrefab);
                obj.transform.SetParent(GridRoot, false);
                obj.GetComponent<LobbyUnitInfoController>().InitCard(unitId);
                // InitUnitList must run only once, because Dictionary.Add throws ArgumentException
                // for an id that is already present.
                _unitCards.Add(unitId, obj);
            }

            UpdateUnitList();
        }

        public void UpdateUnitListByTier(int tier)
        {
            int count = 0;

            foreach (var unitId in _units.Keys)
            {
                // Tier 0 means every tier: each card is shown without a config lookup.
                if (tier == 0)
                {
                    count++;
                    _unitCards[unitId].SetActive(true);
                    continue;
                }

                // The tier comes from the static config entry for the unit's UnitCode, not from
                // the dynamic data.
                var unitData = Game.I.Config.Units[_units[unitId].UnitCode];

                if (unitData.Tier == tier)
                {
                    count++;
                    _unitCards[unitId].SetActive(true);
                }
                else
                {
                    _unitCards[unitId].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Update list of units
        /// </summary>
        public void UpdateUnitList()
        {
            foreach (var unitId in _unitCards.Keys)
            {
                // Enabled follows warband membership. CantUse is set for units already in
                // LobbyController.SelectedUnits, matched by UniqId.
                _unitCards[unitId].GetComponent<LobbyUnitInfoController>().Enabled = LobbyController.I.InWarband(unitId);

                if (LobbyController.I.SelectedUnits.Any(x => x.UniqId.Equals(unitId)))
                {
                    _unitCards[unitId].GetComponent<LobbyUnitInfoController>().CantUse = true;
                }
                else
                {
                    _unitCards[unitId].GetComponent<LobbyUnitInfoController>().CantUse = false;
                }
            }
        }


        public void SelectTab(int tab)
        {
            UpdateUnitListByTier(tab);
        }

        public override void Show()
        {
            base.Show();
            MainMenuController.I.FocusOnUnits();
            LobbyController.I.ShowWarpoint();
        }

        public override void Hide()
        {
            base.Hide();
            MainMenuController.I.ResetCameraPosition();
            LobbyController.I.HideWarpoint();
            // InitWarbandUnits runs before UpdateUnitList, so the card flags are refreshed after
            // the warband view is rebuilt.
            LobbyController.I.InitWarbandUnits();
            UpdateUnitList();
        }

        /// <summary>
        /// Sort units by tier
        /// </summary>
        public void SortUnits()
        {
            List<string> unitList = new List<string>();

            // The first ordering uses UnitDynamicData's own comparison, and that order is kept
            // within each tier below.
            foreach (var keyValuePair in _units.OrderBy(pair => pair.Value))
            {
                unitList.Add(keyValuePair.Key);
            }

            List<string> sortedUnitList = new List<string>();

            // Each pass collects one tier in the earlier order. Example: ids with tiers 2, 1, 2
            // give the tier-1 id first on pass i=1, then both tier-2 ids on pass i=2.
            for (int i = 1; i <= _maxWarPointCost; i++)
            {
                foreach (var unitId in unitList)
                {
                    var unitData = Game.I.Config.Units[_units[unitId].UnitCode];

                    if (unitData.Tier == i)
                    {
                        sortedUnitList.Add(unitId);
                    }
                }
            }

            // The new dictionary is filled in sorted order, and InitUnitList later walks its keys
            // to place the cards in the grid.
            var map = new Dictionary<string, UnitDynamicData>();

            foreach (var unit in sortedUnitList)
            {
                map.Add(unit, _units[unit]);
            }

            _units = map;
        }

    }
}
