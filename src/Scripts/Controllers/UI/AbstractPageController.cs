/*
 * Pages a sorted list of unit ids across a strip of page tabs and two UnitGridView grids that swap
 * roles. A subclass calls InitSharePart once, then supplies SortUnits to order _units and FillOne
 * to draw a list of ids into a grid. ReFill runs the sort, the tab rebuild and the fill, in that
 * order. Grids[0] holds the current page, and Grids[1] is filled with a neighbouring page on
 * request so Dragger, which is given this controller, can move between them; SetNextPage,
 * SetPrevPage and SetPage then swap the grids and update _page. The scroll wheel, the tabs and
 * NextPage/PrevPage send page changes through Dragger rather than setting _page themselves.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Assets.Scripts.Views;

namespace Assets.Scripts.Controllers.UI
{
	public abstract class AbstractPageController : LobbyAnimatedController, IPointerEnterHandler, IPointerExitHandler, IPageController
	{
		public GameObject Grid;
		public GameObject PageTabGrid;
		public GameObject UnitInfoPrefab;
		public GameObject PageTabPrefab;

		public Tools.UnitPageDragger Dragger;

		protected int MaxUnitOnPage = 4;

		private LobbyUnitInfoController[] _cachCards = new LobbyUnitInfoController[4];

		private List<Button> _pageTabList = new List<Button>();

		private const int MaxPageTabOnPage = 16;

		protected List<string> _units = new List<string>();

		public Views.UnitGridView[] Grids;
		protected int MaxPage = 0;
		protected int _page = 0;

		public CanvasGroup SlotsCanvas;

		protected bool _desc = false;

		private bool _isMouseOver = false;

		protected void InitSharePart()
		{
			Dragger.InitController(this);
			// The paging methods read both Grids[0] and Grids[1], so at least two grids are
			// expected.
			if (Grids.Length < 2)
				Debug.LogError("Grids Counts low");
			InstantiateCachObjects();
			// Filling needs the player data behind Game.I.Me; without it the grids stay empty
			// until OnEnable refills them.
			if (Game.I.Me != null)
				ReFill();
		}

		protected void ReFill()
		{
			SortUnits();
			InstantiatePageTabList();
			Fill();
		}
		

		private void OnEnable()
		{
			// Refills every time the page is enabled, so units that changed while it was hidden
			// are shown.
			ReFill();
			MainMenuController.I.FocusOnUnits();
			LobbyController.I.ShowWarpoint();
			SlotsCanvas.blocksRaycasts = true;
			LobbyController.I.ClearButtonRoot.MoveYOnSize(-1, 0.5f);
			this.Show();
		}

		private void InstantiatePageTabList()
		{
			Helper.DeleteAllChild(PageTabGrid.gameObject);
			_pageTabList.Clear();
			// The page count rounds up: 9 units at 4 per page give 9/4 = 2.25, so 3 tabs; 0 units
			// give 0 tabs.
			MaxPage = Mathf.CeilToInt(_units.Count / (float)MaxUnitOnPage);
			for (int i = 0; i < MaxPage; i++)
			{
				var button = GameObject.Instantiate<GameObject>(PageTabPrefab).GetComponent<Button>();
				// The for-loop variable is shared by all the lambdas, so each tab takes its own
				// copy; without it every tab would open page MaxPage.
				var page = i;
				button.gameObject.GetChildByName("PageText").GetComponent<Text>().text = (page + 1).ToString();
				button.onClick.AddListener(() =>
					{
					OpenPage(page);
					});
				button.transform.SetParent(PageTabGrid.transform);
				button.transform.localScale = new Vector3(1, 1, 1);
				_pageTabList.Add(button);
			}
		}

		protected void CheckTabsToHide()
		{
			var pageTabCount = Mathf.CeilToInt(_units.Count / (float)MaxUnitOnPage);
			if (pageTabCount != _pageTabList.Count)
				InstantiatePageTabList();
			for (int i = 0; i < pageTabCount; i++)
			{
				// Tabs are shown in groups keyed by (index+1)/16: with _page 14 the key is 0 and
				// tabs 0..14 show; with _page 15 the key is 1 and tabs 15..30 show.
				if ((_page + 1) / MaxPageTabOnPage == (i + 1) / MaxPageTabOnPage)
					_pageTabList[i].gameObject.SetActive(true);
				else
					_pageTabList[i].gameObject.SetActive(false);

				// The current page's tab takes the button's highlighted sprite, and all others
				// take its pressed sprite.
				if (i == _page)
					((Image)_pageTabList[i].targetGraphic).sprite = _pageTabList[i].spriteState.highlightedSprite;
				else
					((Image)_pageTabList[i].targetGraphic).sprite = _pageTabList[i].spriteState.pressedSprite;
			}

			// If units were removed and the current page no longer exists, go back to the first
			// page.
			if (pageTabCount <= _page)
				OpenPage(0);
		}

		protected void OpenPage(int page)
		{
			if (_page == page) return;
			var pageCount = Mathf.CeilToInt(_units.Count / (float)MaxUnitOnPage) - 1;
			// Targets outside 0..last page are ignored. The sign of page - _page picks the
			// direction, and Dragger receives the absolute target page.
			if (page <= pageCount && page >= 0)
			{
				var currentPage = page - _page;
				if (currentPage > 0)
					Dragger.SetPageForward(_page + currentPage);
				else
					Dragger.SetPageBackward(_page + currentPage);
			}
		}

		protected virtual void InstantiateCachObjects()
		{
			for (int i = 0; i < Grids.Length; i++)
			{
				// Each grid prepares MaxUnitOnPage cards up front, and only the first grid starts
				// active.
				Grids[i].InstantiateCachObjects(MaxUnitOnPage, UnitInfoPrefab);
				Grids[i].gameObject.SetActive(i == 0);
			}
		}

		void Update()
		{
			// Wheel paging works only while the pointer is over this panel. Scrolling up goes back
			// a page, and scrolling down goes forward.
			if (!_isMouseOver) return;
			float scroll = Input.GetAxis("Mouse ScrollWheel");
			if (scroll > 0)
				PrevPage();
			else
				if (scroll < 0)
					NextPage();
		}

		protected void Fill()
		{
			var units = GetListToFill();
			UnitGridView view = FillOne(Grids[0], units);
			CheckTabsToHide();
		}

		protected virtual List<string> GetListToFill(int pageOfset = 0)
		{
			List<string> units = new List<string>();
			for (int j = 0; j < MaxUnitOnPage; j++)
			{
				// pageOfset is relative to _page: on page 2 with 9 units and offset 0 the indices
				// are 8..11, only index 8 exists, so one id is returned.
				var unitIndex = (_page + pageOfset)*MaxUnitOnPage + j;
				if (_units.Count > unitIndex)
				{
					units.Add(_units[unitIndex]);
				}
			}
			return units;
		}

		protected abstract UnitGridView FillOne(UnitGridView unitGridView, List<string> tempUnits);
		protected abstract void SortUnits();
		
		public void NextPage()
		{
			var pageCount = Mathf.CeilToInt(_units.Count / (float)MaxUnitOnPage)-1;
			// Moves forward only from below the last page and only when Dragger.CanDrag allows it.
			if (_page < pageCount && Dragger.CanDrag())
					Dragger.SetPageForward(_page + 1);
		}
		public void PrevPage()
		{
			if (_page > 0 && Dragger.CanDrag())
					Dragger.SetPageBackward(_page - 1);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_isMouseOver = true;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_isMouseOver = false;
		}

		public GameObject GetCurrentGO()
		{
			return Grids[0].gameObject;
		}

		public void SetNextPage()
		{
			// The grid that was just filled as the next page becomes Grids[0].
			_page++;
			SwitchGOs();
			CheckTabsToHide();
		}
		public void SetPage(int page)
		{
			_page = page;
			SwitchGOs();
			CheckTabsToHide();
		}

		public bool HaveNextPage()
		{
			// MaxPage is set only when the tabs are rebuilt, so this reflects the last rebuild.
			return MaxPage > _page + 1;
		}

		public bool HavePrevPage()
		{
			return _page > 0;
		}

		private void SwitchGOs()
		{
			// Swaps the current grid and the spare one; the Get...Page methods fill the spare.
			var tempGO = Grids[1];
			Grids[1] = Grids[0];
			Grids[0] = tempGO;
		}

		public void SetPrevPage()
		{
			_page--;
			SwitchGOs();
			CheckTabsToHide();
		}

		public GameObject GetNextPage()
		{
			var nextCards = GetListToFill(1);
			// Fills the spare grid with the following page and returns it for Dragger to move in;
			// _page is left unchanged here.
			return FillOne(Grids[1], nextCards).gameObject;
		}

		public GameObject GetPrevPage()
		{
			var prevCards = GetListToFill(-1);
			return FillOne(Grids[1], prevCards).gameObject;
		}
		public GameObject GetPage(int page)
		{
			// The offset page - _page makes GetListToFill read the absolute page.
			var cards = GetListToFill(page - _page);
			return FillOne(Grids[1], cards).gameObject;
		}
	}
}
