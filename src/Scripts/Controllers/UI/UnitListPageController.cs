/*
 * Drives the lobby's paged list of the player's units: it sorts unit ids, cuts them into pages of
 * four, and fills a grid view for each page. Sorting is picked with tab toggles: each tab chooses
 * a primary key, and clicking the active tab again flips its direction. Every sort rebuilds the id
 * list from the player's army, and a fill follows it, so the pages always show the current order.
 * Showing the page sets up lobby state (camera focus, warpoint, slot raycasts, clear-button
 * offset), and Hide undoes each of these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GameState = Assets.Logic.LogicBushido.Core.GameState;

// ReSharper disable CheckNamespace
namespace Assets.Scripts.Controllers.UI
{
public class UnitListPageController : AbstractPageController, IUnitListController
{
	public static UnitListPageController I { get; private set; }



	/// <summary>
	/// Tab toggles indexed by sort type: 0 is name, 1 is tier, 2 is quality; SwitchTab looks them
	/// up by that same index.
	/// </summary>
	public List<Toggle> Tabs;

	public override void Awake()
	{
		// The singleton and the page size are set before the shared setup and the base Awake run.
		InitSelfPart();
		InitSharePart();
		base.Awake();
	}

	protected void InitSelfPart()
	{
		I = this;
		MaxUnitOnPage = 4;
	}

	void OnEnable()
	{
		ReFill();

		MainMenuController.I.FocusOnUnits();

		LobbyController.I.ShowWarpoint();
		SlotsCanvas.blocksRaycasts = true;

		// Moves the clear button by -1 size steps; Hide moves it back by +1, so the two calls must
		// stay paired.
		Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, -1, 0.5f);

		Show();
	}

	public void ReInitUnits()
	{
		ReFill();
	}

	public void UpdateUnits()
	{
		SortUnits();
		Fill();
	}

	public void UpgradeCard(string uniqId)
	{
		Fill();
	}

	public void SwitchTab(int tab)
	{
		var toggle = Tabs.ElementAtOrDefault(tab);
		if (toggle != null && toggle.isOn)
		{
			// Descending is set only when the already-active tab is chosen again while ascending.
			// Example: with _sortType 1 ascending, tab 1 gives descending, tab 1 again gives
			// ascending, and tab 2 starts ascending.
			_desc = tab == _sortType && !_desc;

			var toggleDesc = Helper.GetChildByName(toggle.gameObject, "Desc");
			if (toggleDesc != null)
			{
				toggleDesc.SetActive(_desc);
				Helper.GetChildByName(toggle.gameObject, "Asc")
					.SetActive(!_desc);
			}

			_sortType = tab;
			SortUnits();
			Fill();
		}
		else
		{
			// A tab that is switched off shows neither direction arrow.
			Helper.GetChildByName(toggle.gameObject, "Desc")
				.SetActive(false);
			Helper.GetChildByName(toggle.gameObject, "Asc")
				.SetActive(false);
		}
	}

	public void UpdateUnitsList()
	{
		ReFill();
	}

	public override void Hide()
	{
		LobbyController.I.HideWarpoint();
		LobbyController.I.InitWarbandUnits();
		Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, 1, 0.5f);
		MainMenuController.I.ResetCameraPosition();
		SlotsCanvas.blocksRaycasts = false;

		base.Hide();
	}

	/// <summary>
	/// Current primary sort key; it matches the index in Tabs.
	/// </summary>
	int _sortType;


	public void ListToUnit(string uniqId)
	{
		// The page holding the unit is its index divided by the page size and rounded down.
		// Example: index 9 with four per page gives 2.25, so page 2.
		var nPage = (int)Math.Floor((_units.IndexOf(uniqId) / (float)MaxUnitOnPage));
		OpenPage(nPage);
	}

	protected override UnitGridView FillOne(UnitGridView unitGridView, List<string> tempUnits)
	{
		unitGridView.Fill(tempUnits);
		// Reports the ids on the filled page as viewed through the game state emitter.
		GameState.Instance.Emiter.ViewUnits(tempUnits);

		return unitGridView;
	}

	protected override void SortUnits()
	{
	    // Direction changes only the primary key; tie-breakers (name, tier, quality, level) are
	    // always ascending.
	    if (_desc)
	    {
		    switch(_sortType)
		    {
			    case 0:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderByDescending(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Quality)
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
			    case 1:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderByDescending(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
					    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Quality)
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
			    case 2:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderByDescending(x => x.Value.Quality)
					    .ThenBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
					    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
		    }
	    }
	    else
	    {
		   	switch(_sortType)
		    {
			    case 0:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Quality)
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
			    case 1:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
					    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Quality)
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
			    case 2:
				    _units = Game.I.Me.Army.PlayerUnits
					    .OrderBy(x => x.Value.Quality)
					    .ThenBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
					    .ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
					    .ThenBy(x => x.Value.Level)
					    .ToDictionary(x => x.Key, x => x.Value).Keys.ToList();
				    break;
		    }
	    }

	    // Arena warbands drop units whose quality is below the arena's minimum, after sorting, so
	    // the order of the rest is unchanged.
	    if (LobbyController.I.SelectedWarbandType == WarbandType.Arena)
	    {
	    	_units.RemoveAll(x => (int)Game.I.Me.Army.PlayerUnits[x].Quality < Game.I.Arena.BattleConditions.MinUnitQuality);
	    }
	}

	/// <summary>
	/// Explicit interface member that forwards to the base page's apply sound.
	/// </summary>
	void IUnitListController.PlayApplyAudio()
	{
		base.PlayApplyAudio();
	}
}
}
