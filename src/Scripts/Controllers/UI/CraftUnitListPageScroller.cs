using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Game = Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CraftUnitListPageScroller : AbstractPageController
    {
        private int _currentWarpointSelected;

        public static CraftUnitListPageScroller I { get; private set; }

        public override void Awake()
        {
            I = this;
            // Starts in tier sorting (mode 1); mode 0 sorts by localized name.
            _currentWarpointSelected = 1;

            InitSharePart();
            base.Awake();
        }

        protected virtual void InitSelfPart()
        {
            I = this;
            // Sets the page size so each grid holds four unit views.
            MaxUnitOnPage = 4;
        }

        public override void Show()
        {
            // The craft table is shown first, then the base page animation runs.
            CraftTableControll.Instance.Show();
            base.Show();
        }
        public override void Hide(Action action)
        {
            CraftTableControll.Instance.Hide(action);
            base.Hide(action);
        }
        protected override UnitGridView FillOne(UnitGridView unitGridView, List<string> tempUnits)
        {
            unitGridView.FillByUnitCode(tempUnits);
            return unitGridView;
        }

        public void Disable()
        {
            CraftTableControll.Instance.Disable();
            // Passes -1 where Enable passes 1, so the two calls shift AnimatedControl in opposite
            // directions.
            Helper.MoveYOnSize(AnimatedControl, -1, 0, 0);
        }

        public void Enable()
        {
            CraftTableControll.Instance.Enable();
            
            Helper.MoveYOnSize(AnimatedControl, 1, 0, 0);
            _isActive = true;
        }

        /// <summary>
        /// Unity calls this when the component or object is deactivated; it also clears the active
        /// flag, which Disable does not touch.
        /// </summary>
        private void OnDisable()
        {
            CraftTableControll.Instance.OnDisableCraft();
            _isActive = false;
        }

        private void OnEnable()
        {
            CraftTableControll.Instance.OnEnableCraft();
        }

        protected override void SortUnits()
        {
            // Only units without IgnoreForBooster are listed, and _desc flips the order. Any mode
            // other than 0 or 1 leaves _units as it was. The list holds config keys: tiers {a:2,
            // b:1, c:3} give [c, a, b] when descending.
            if (_desc)
            {
                switch (_currentWarpointSelected)
                {
                    case 0:
                        _units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderByDescending(x => Helper.GetLocalizationString(x.Value.Name)).Select(x => x.Key).ToList();
                        break;
                    case 1:
                        _units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderByDescending(x => x.Value.Tier).Select(x => x.Key).ToList();
                        break;
                }
            }
            else
            {
                switch (_currentWarpointSelected)
                {
                    case 0:
                        _units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderBy(x => Helper.GetLocalizationString(x.Value.Name))
                            .Select(x => x.Key)
                            .ToList();
                        break;
                    case 1:
                        _units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderBy(x => x.Value.Tier)
                            .Select(x => x.Key)
                            .ToList();
                        break;
                }
            }
        }

        protected override void InstantiateCachObjects()
        {
            for (int i = 0; i < Grids.Length; i++)
            {
                Grids[i].InstantiateCachObjects(MaxUnitOnPage, UnitInfoPrefab);
                // Every grid gets its MaxUnitOnPage cached views up front, but only the first grid
                // starts visible.
                Grids[i].gameObject.SetActive(i == 0);
            }
        }
    }
}
