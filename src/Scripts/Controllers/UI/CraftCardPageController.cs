/*
 * Lists every card that is not a unit card as a paged grid of up to twelve codes per page, ordered
 * by the active tab and sort direction, and keeps the shared card crafting table in step with the
 * page. Show, Hide, Enable and Disable forward to CraftCardTableControll.Instance, and Unity's
 * OnEnable/OnDisable callbacks restore or reset that table. SortUnits rebuilds _units as a list of
 * card keys, and FillOne hands a list of codes to a grid view.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Views;


namespace Assets.Scripts.Controllers.UI
{


public class CraftCardPageController : AbstractPageController
{
    public static CraftCardPageController I;

    /// <summary>
    /// Picks the sort key in SortUnits: 0 is the localized name, 1 is play cost and 2 is quality,
    /// so the page starts in quality order. Any other value leaves _units unchanged.
    /// </summary>
    private int _currentTab = 2;

    #region ctor

    public override void Awake()
    {
        // The page size and the static instance are set before InitSharePart and base.Awake run.
        MaxUnitOnPage = 12;
        I = this;
        InitSharePart();
        base.Awake();
    }

    protected override UnitGridView FillOne(UnitGridView unitGridView, List<string> tempUnits)
    {
        unitGridView.FillCardByCode(tempUnits);
        return unitGridView;
    }

    public override void Show()
    {
        base.Show();
        // During silent initialisation the page is shown without bringing up the craft table.
        if (MenuController.I.SilentModeInit) return;
        CraftCardTableControll.Instance.Show();
    }

    public override void Hide()
    {
        base.Hide();
        // Unlike Show, this hides the table even during silent initialisation, and the table's
        // Hide also refreshes the lobby warband cards and resets the menu camera.
        CraftCardTableControll.Instance.Hide();
        if (MenuController.I.SilentModeInit) return;
    }

    public void Disable()
    {
        CraftCardTableControll.Instance.Disable();
        AnimatedControl.MoveYOnSize(-1);
    }

    public void Enable()
    {
        CraftCardTableControll.Instance.Enable();
        AnimatedControl.MoveYOnSize(1);
        _isActive = true;
    }

    /// <summary>
    /// Unity calls this when the component is disabled; it hides the table's circle, clears its
    /// selection and marks the page inactive until Enable sets the flag back.
    /// </summary>
    private void OnDisable()
    {
        CraftCardTableControll.Instance.OnDisableCraft();
        _isActive = false;
    }

    private void OnEnable()
    {
        CraftCardTableControll.Instance.OnEnableCraft();
    }
    #endregion

    #region Methods
    /// <summary>
    /// сортируем
    /// </summary>
    protected override void SortUnits()
    {
        // Only the primary key follows _desc, and the tie-breaker is always ascending. For
        // example, tab 1 descending with costs 3, 1, 3 puts the two cost-3 cards first in
        // ascending name order, then the cost-1 card.
        if (_desc)
            switch (_currentTab)
            {
                case 0:
                    // Names are compared as localized strings, so this order changes with the game
                    // language.
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderByDescending(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Value.CostToPlay).Select(x => x.Key).ToList();
                    break;
                case 1:
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderByDescending(x => x.Value.CostToPlay).ThenBy(x => Helper.GetLocalizationString(x.Value.GetNameCode())).Select(x => x.Key).ToList();
                    break;
                case 2:
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderByDescending(x => x.Value.Quality).ThenBy(x => x.Value.CostToPlay).Select(x => x.Key).ToList();
                    break;
            }
        else
            switch (_currentTab)
            {
                case 0:
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderBy(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Value.CostToPlay).Select(x => x.Key).ToList();
                    break;
                case 1:
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderBy(x => x.Value.CostToPlay).ThenBy(x=>Helper.GetLocalizationString(x.Value.GetNameCode())).Select(x => x.Key).ToList();
                    break;
                case 2:
                    _units = Game.I.Config.Cards.Where(x =>
                        !x.Value.IsUnitCard).OrderBy(x => x.Value.Quality).ThenBy(x => x.Value.CostToPlay).Select(x => x.Key).ToList();
                    break;
            }

    }
    #endregion
}
}
