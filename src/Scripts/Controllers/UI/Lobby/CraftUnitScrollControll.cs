/*
 * Lists unit cards in pages of four that slide vertically, driven by a scrollbar. SetUnits builds
 * the sorted list of unit codes, InitUnitList destroys and recreates the cards and page holders,
 * and ReSortUnitList only re-parents existing cards into pages after a re-sort. Every page change
 * goes through the scrollbar value: the wheel, the dragger and NextPage/PrevPage move it, and
 * ChangeValueListener turns it into a page for SetPage, which tweens the old holder out and the
 * new one in. Holders are keyed by page number starting at 0.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	using System;
	using System.Collections.Generic;
	using DG.Tweening;
	using Assets.Logic.LogicBushido.Data.Units;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class CraftUnitScrollControll : LobbyAnimatedController, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// Number of cards in each holder, so a unit at list index i sits on page i / STEP.
		/// </summary>
		private const int STEP = 4;

		/// <summary>
		/// Distance in local units that a page slides on the Y axis when it leaves or enters.
		/// </summary>
		public const int OFFSET = 1500;

		public static CraftUnitScrollControll I { get; private set; }

		[Header("AlterUnitScrollControll")]
		public GameObject UnitGrid;

		public GameObject UnitInfoPrefab;

		public GameObject GridParent;

		public Scrollbar ScrollBar;

		public List<Toggle> Tabs;

		private bool _isMouseOver;

		private bool _isAnimationPlayed;

		private Vector3 _nativeHolderPosition;

		public UnitScrollDragger ScrollDragger;

		private int _currentPage;

		/// <summary>
		/// Index of the selected tab, compared with TierNum values; only ALL and FIRST produce a
		/// new ordering.
		/// </summary>
		private int _currentWarpointSelected;

		private bool _desc;

		private string _currentUnitCode = string.Empty;

		private List<Transform> animatedList = new List<Transform>();

		private Dictionary<string, GameObject> _unitCards = new Dictionary<string, GameObject>();

		private Dictionary<int, GameObject> _holders = new Dictionary<int, GameObject>();

		private List<string> _units = new List<string>();

		private GameAudioSourceController _openBoosterAudio;

		public enum TierNum
		{
			ALL,
			FIRST,
			SECOND,
			THIRD,
			FOURTH,
			FIFTH
		}

		public override void Awake()
		{
			I = this;
			// Without a signed-in player the list stays empty until SetCurrent or ReInitUnits is
			// called.
			_openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>().Init("busters", AudioType.EffectOnce);
			if (Game.I.Me != null)
			{
				_currentWarpointSelected = (int)TierNum.FIRST;
				SetUnits();
				InitUnitList();
			}
			base.Awake();
		}

		public void SetCurrent(int i)
		{
			ScrollBar.value = 0;
			_currentWarpointSelected = i;
			SetUnits();
			InitUnitList();
		}

		public void UpdateUnits()
		{
			SetUnits();
			ReSortUnitList();
		}

		public void ReInitUnits()
		{
			SetUnits();
			InitUnitList();
		}

		private void SetUnits()
		{
			// Any tab other than ALL or FIRST falls through to default and keeps the previous
			// _units unchanged.
			if (_desc)
			{
				switch (_currentWarpointSelected)
				{
					case (int)TierNum.ALL:
						{
							// ALL orders by localized display name and FIRST by tier. Both skip
							// units flagged IgnoreForBooster and keep only the keys.
							_units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderByDescending(x=> Helper.GetLocalizationString(x.Value.Name)).Select(x => x.Key).ToList();
							break;
						}
					case (int)TierNum.FIRST:
						{
							_units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderByDescending(x => x.Value.Tier).Select(x=>x.Key).ToList();
							break;
						}
					default:
						break;
				}
			}
			else
			{
				switch (_currentWarpointSelected)
				{
					case (int)TierNum.ALL:
						{
							_units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderBy(x => Helper.GetLocalizationString(x.Value.Name)).Select(x => x.Key).ToList();
							break;
						}
					case (int)TierNum.FIRST:
						{
							_units = Game.I.Config.Units.Where(x => !x.Value.IgnoreForBooster).OrderBy(x => x.Value.Tier).Select(x => x.Key).ToList();
							break;
						}
					default:
						break;
				}
			}
		}
		public override void Show()
		{
			CraftTableControll.Instance.Show();
			base.Show();
		}

		public void ListToUnit(string uniqId)
		{
			// A unit at index 9 gives 9 / 4 = 2.25, which floors to page 2. An unknown id gives
			// IndexOf(null) = -1, which floors to -1, and SetPage ignores that because no such
			// holder exists.
			int pageNum = (int)Math.Floor((_units.IndexOf(_unitCards.Keys.FirstOrDefault(x => x == uniqId)) / (float)STEP));
			SetPage(pageNum);
		}

		public void Disable()
		{
			CraftTableControll.Instance.Disable();

			Helper.MoveYOnSize(AnimatedControl, (int)MDirection.Down, 0, 0);
		}

		public void Enable()
		{
			CraftTableControll.Instance.Enable();
			Helper.MoveYOnSize(AnimatedControl, (int)MDirection.Up, 0, 0);
			_isActive = true;
		}

		private void OnDisable()
		{
			CraftTableControll.Instance.OnDisableCraft();
			_isActive = false;
		}

		private void OnEnable()
		{
			CraftTableControll.Instance.OnEnableCraft();
		}

		private void ClearGO()
		{
			// Destroying the holders also removes any cards still parented to them. Both maps are
			// cleared so InitUnitList can add the same keys again.
			foreach (var go in _unitCards)
			{
				Destroy(go.Value);
			}

			foreach (var go in _holders)
			{
				Destroy(go.Value);
			}
			_holders.Clear();
			_unitCards.Clear();
		}

		public void UpgradeCard(string uniqId)
		{
			// The dictionary indexer throws if the id has no card.
			_unitCards[uniqId].GetComponent<LobbyUnitInfoController>().InitCard(uniqId);
		}

		public void UpdateUnitsList()
		{
			foreach (var unitId in _unitCards.Keys)
			{
				var unitInfoController = _unitCards[unitId].GetComponent<LobbyUnitInfoController>();
				if (unitInfoController == null)
				{
					continue;
				}
				// A card is enabled only while its unit code matches the UniqId of a selected
				// unit.
				unitInfoController.Enabled = LobbyController.I.SelectedUnits.Any(x => x.UniqId.Equals(unitId));
			}
		}

		public override void Hide(Action action = null)
		{
			CraftTableControll.Instance.Hide(action);
			base.Hide(action);
		}

		public void ReSortUnitList()
		{
			Debug.Log("Resort");
			int num = 0;
			// Every code in _units must already have a card from the last InitUnitList, otherwise
			// the indexer below throws. Missing holders are added, but surplus holders, the
			// scrollbar steps and the current page are left as they were.
			foreach (var unit in _units)
			{
				if (!_holders.ContainsKey(num / STEP))
				{
					GameObject NewHolder = Instantiate(UnitGrid);
					NewHolder.transform.SetParent(GridParent.transform, false);
					_holders.Add(num / STEP, NewHolder);
				}

				GameObject go = _unitCards[unit];
				go.transform.SetParent(_holders[num / STEP].transform, false);
				num++;
			}
		}

		public void RefreshNoStep()
		{
			// The last holder is dropped from the map but not destroyed. Count - 1 is the last
			// page only while the keys run without gaps from 0.
			_holders.Remove(_holders.Count - 1);
			ScrollBar.numberOfSteps = _holders.Count;
			ScrollBar.size = 1f / ScrollBar.numberOfSteps;
			ScrollBar.direction = Scrollbar.Direction.TopToBottom;
		}

		public void Refresh()
		{
			// Stepping back first, while the listener is still attached, moves the view off the
			// page that is about to be removed.
			if (_currentPage == _holders.Count - 1)
			{
				PrevPage();
			}
			// The listener is detached while the last holder is destroyed and the step count
			// shrinks, then reattached.
			ScrollBar.onValueChanged.RemoveAllListeners();
			Destroy(_holders[_holders.Count - 1]);
			_holders.Remove(_holders.Count - 1);
			ScrollBar.numberOfSteps = _holders.Count;
			ScrollBar.size = (float)1 / ScrollBar.numberOfSteps;
			ScrollBar.onValueChanged.AddListener(ChangeValueListener);
		}

		private void ChangeValueListener(float value)
		{
			// With 3 steps, a value of 0.5 gives 0.5 * 2 = 1, which is page 1.
			var newPageValue = value * (ScrollBar.numberOfSteps - 1);
			var page = (int)Mathf.Floor(newPageValue);
			if (_currentPage != page)
			{
				SetPage(page);
			}
		}

		public void InitUnitList()
		{
			Debug.Log("InitUnitList");
			ClearGO();
			int num = 0;
			// With no units there is one empty holder at key 0, and the method returns before the
			// scrollbar, listener and dragger are set up.
			if (_units.Count == 0)
			{
				GameObject NewHolder = Instantiate(UnitGrid);
				NewHolder.transform.SetParent(GridParent.transform, false);
				_holders.Add(0, NewHolder);
				return;
			}

			foreach (var unit in _units)
			{
				if (!_holders.ContainsKey(num / STEP))
				{
					GameObject NewHolder = Instantiate(UnitGrid);
					NewHolder.transform.SetParent(GridParent.transform, false);
					_holders.Add(num / STEP, NewHolder);
				}

				GameObject go = Instantiate(UnitInfoPrefab);
				go.transform.SetParent(_holders[num / STEP].transform, false);
				go.GetComponent<LobbyUnitInfoController>().InitCardByUnitCode(unit);
				_unitCards.Add(unit, go);
				num++;
			}
			// Rounds the count up to a multiple of STEP: 10 units give 10 + (4 - 2) = 12, so 3
			// steps, one for each of holders 0 to 2.
			int num2 = (num % STEP != 0) ? (num + (STEP - num % STEP)) : num;
			ScrollBar.numberOfSteps = num2 / STEP;
			ScrollBar.size = 1f / ScrollBar.numberOfSteps;
			ScrollBar.direction = Scrollbar.Direction.TopToBottom;
			_currentPage = 0;
			ScrollBar.value = 0;
			ScrollBar.onValueChanged.RemoveAllListeners();
			ScrollBar.onValueChanged.AddListener(ChangeValueListener);
			// This is the resting position of page 0; SetPage always slides the incoming page to
			// this Y.
			_nativeHolderPosition = _holders[_currentPage].transform.localPosition;
			SetHoldersActive();
			SetDragHolder(0);
			// Drag steps go through the same scrollbar-driven path as the mouse wheel.
			ScrollDragger.StepDown = NextPage;
			ScrollDragger.StepUp = PrevPage;
			ViewNewUnits();
		}

		private void SetHoldersActive()
		{
			foreach (var holder in _holders)
			{
				holder.Value.SetActive(holder.Key == _currentPage);
			}
		}

		private void SetPage(int newPage)
		{
			if (!_holders.ContainsKey(newPage))
			{
				return;
			}
			var currentPageHolder = _holders[_currentPage];
			var old = _currentPage;
			_currentPage = newPage;
			int dir = 0;
			if (newPage > old)
			{
				dir = OFFSET;
			}
			else if (newPage < old)
			{
				dir = -OFFSET;
			}

			if (newPage != old)
			{
				// Killing with completion finishes the earlier tweens, so their OnComplete
				// callbacks (hiding a holder, binding the dragger) run before the new slide
				// starts.
				if (animatedList.Count > 0)
				{
					foreach (var tr in animatedList)
					{
						tr.DOKill(true);
					}
					animatedList.Clear();
				}
				_isAnimationPlayed = true;
				animatedList.Add(currentPageHolder.transform);
				currentPageHolder.transform.DOLocalMoveY(currentPageHolder.transform.localPosition.y + dir, 0.5f)
						.OnComplete(() => { currentPageHolder.SetActive(false); });

				// Only a hidden holder is placed OFFSET away on the opposite side. One that is
				// still visible from an interrupted slide moves from where it is now.
				if (!_holders[newPage].activeSelf)
				{
					_holders[newPage].SetActive(true);
					_holders[newPage].transform.localPosition = new Vector3(_nativeHolderPosition.x,
							_nativeHolderPosition.y - dir);
					ViewNewUnits();
				}
				animatedList.Add(_holders[newPage].transform);
				// The dragger is rebound to the new page and its neighbors only once the slide
				// ends.
				_holders[newPage].transform.DOLocalMoveY(_nativeHolderPosition.y, 0.5f)
						.OnComplete(() => { SetDragHolder(newPage); });
			}
			// Keeps the scrollbar in step with the page; with a single step the value stays at zero.
			ScrollBar.value = ScrollBar.numberOfSteps > 1 ? 1f/(ScrollBar.numberOfSteps - 1) * newPage : 0f;
		}

		public void ViewNewUnits()
		{
		}

		private void SetDragHolder(int page)
		{
			// At the first or last page the missing neighbor is passed as null.
			ScrollDragger.SetDragGO(_holders[page],
					_holders.ContainsKey(page - 1) ? _holders[page - 1] : null,
					_holders.ContainsKey(page + 1) ? _holders[page + 1] : null);
		}

		private void NextPage()
		{
			if (!_holders.ContainsKey(_currentPage + 1))
			{
				return;
			}

			// Each page is one step fraction: with 3 steps, one page is 0.5. The listener then
			// turns the new value into a page.
			ScrollBar.value = ScrollBar.value + 1f/(ScrollBar.numberOfSteps - 1);
			Debug.Log("ScrollBar.value - " + ScrollBar.value);
		}

		private void PrevPage()
		{
			if (!_holders.ContainsKey(_currentPage - 1))
			{
				return;
			}
			ScrollBar.value = ScrollBar.value - 1f/(ScrollBar.numberOfSteps - 1);
		}

		private void UpdateNews()
		{
			// Clears the new marker on every card whose player unit is already viewed, looking
			// units up by the card's code.
			_unitCards.Where(x => Game.I.Me.Army.PlayerUnits[x.Key].Viewed).Select(x => x.Value).ToList().ForEach(x => x.GetComponent<LobbyUnitInfoController>().IsNew = false);
		}

		public void EnableCard(string unitId, bool enable)
		{
			if (!_unitCards.ContainsKey(unitId))
			{
				return;
			}
			LobbyUnitInfoController lobbyInfo = _unitCards[unitId].GetComponent<LobbyUnitInfoController>();
			if (lobbyInfo != null)
			{
				lobbyInfo.Enabled = enable;
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_isMouseOver = true;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_isMouseOver = false;
		}

		public void SwitchTab(int tab)
		{
			var toggle = Tabs.ElementAtOrDefault(tab);
			if ((toggle != null) && toggle.isOn)
			{
				// Clicking the active tab again flips the sort direction, while moving to another
				// tab starts ascending. The Desc/Asc children show the direction. The existing
				// cards are re-parented rather than rebuilt.
				if (tab == _currentWarpointSelected)
				{
					_desc = !_desc;
				}
				else
				{
					_desc = false;
				}
				var desc = Helper.GetChildByName(toggle.gameObject, "Desc");
				if (desc != null)
				{
					desc.SetActive(_desc);
					Helper.GetChildByName(toggle.gameObject, "Asc").SetActive(!_desc);
				}
				ScrollBar.value = 0;
				_currentWarpointSelected = tab;
				SetUnits();
				ReSortUnitList();
			}
			else
			{
				// For a toggle that is off, both direction markers are hidden.
				var desc = toggle != null ? Helper.GetChildByName(toggle.gameObject, "Desc") : null;
				if (desc != null)
				{
					desc.SetActive(false);
					Helper.GetChildByName(toggle.gameObject, "Asc").SetActive(false);
				}
			}

		}

		private void Update()
		{
			if (!_isMouseOver)
			{
				return;
			}
			// The wheel is read only while the pointer is over this panel: scrolling up goes to
			// the previous page and scrolling down to the next.
			float axis = UnityEngine.Input.GetAxis("Mouse ScrollWheel");
			if (axis > 0f)
			{
				PrevPage();
			}
			else if (axis < 0f)
			{
				NextPage();
			}
		}
	}
}
