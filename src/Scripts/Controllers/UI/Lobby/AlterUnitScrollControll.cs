/*
 * Shows the player's units as cards, four to a page, with paging by scrollbar, mouse wheel or a
 * drag helper. SetUnits builds the ordered `_units` dictionary from the player's army for the
 * selected tab and sort direction, keeping only units above the arena's minimum quality when the
 * arena warband is selected. InitUnitList then destroys and rebuilds every page holder and card.
 * ReSortUnitList instead reuses existing cards and only creates or destroys the difference. Only
 * the current page holder is active; SetPage animates the switch and writes the scrollbar value,
 * whose listener calls SetPage back, so SetUnits must run before either list build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
internal class AlterUnitScrollControll : LobbyAnimatedController, IPointerEnterHandler, IPointerExitHandler, IUnitListController
{
#region Fields

/// <summary>
/// Transforms with running page tweens; they are completed before a new page move starts, so
/// overlapping moves cannot leave a holder stranded off position.
/// </summary>
private List<Transform> animatedList = new List<Transform>();

/// <summary>
/// Cards per page for ViewNewUnits; the other methods use the literal 4 for the same value.
/// </summary>
private const int STEP = 4;

/// <summary>
/// Vertical local distance a holder slides when pages change.
/// </summary>
public const int OFFSET = 1500;

/// <summary>
/// Card objects keyed by the unit's unique id.
/// </summary>
private Dictionary<string, GameObject> _unitCards = new Dictionary<string, GameObject>();

/// <summary>
/// Page holders keyed by page index, filled from 0 upward.
/// </summary>
private Dictionary<int, GameObject> _holders = new Dictionary<int, GameObject>();

private Dictionary<string, UnitDynamicData> _units = new Dictionary<string, UnitDynamicData>();

[Header("AlterUnitScrollControll")]
public GameObject UnitGrid;

public GameObject UnitInfoPrefab;

public GameObject GridParent;

public Scrollbar ScrollBar;

public List<Toggle> Tabs;

private bool _isMouseOver;

public CanvasGroup SlotsCanvas;

private bool _isAnimationPlayed;

private Vector3 _nativeHolderPosition;

public UnitScrollDragger ScrollDragger;

/// <summary>
/// Tab indices; SetUnits has sort cases only for ALL, FIRST and SECOND, so other values leave
/// `_units` in its previous order (the arena filter still applies).
/// </summary>
public enum TierNum
{
ALL,
FIRST,
SECOND,
THIRD,
FOURTH,
FIFTH
}

private int _currentPage;

private int _currentWarpointSelected;

/// <summary>
/// Sort direction, flipped by SwitchTab when the already selected tab is chosen again.
/// </summary>
private bool _desc;

#endregion

#region Init

public static AlterUnitScrollControll I { get; private set; }

public override void Awake()
{
I = this;
// The list is built here only when player data exists; otherwise SetCurrent or ReInitUnits has to
// build it later.
if (Game.I.Me != null)
{
_currentWarpointSelected = (int) TierNum.ALL;
SetUnits();
InitUnitList();
}
base.Awake();
}

/// <summary>
/// Returns the scrollbar to the first page and fully rebuilds the cards for tab i.
/// </summary>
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
if (_desc)
{
switch (_currentWarpointSelected)
{
case (int)TierNum.ALL:
// Sorts by localized name, then quality, then level; `_desc` flips only this first key.
_units = Game.I.Me.Army.PlayerUnits.OrderByDescending(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name)).ThenBy(x => x.Value.Quality)
.ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
case (int)TierNum.FIRST:
// Tier comes first, then name, quality and level.
_units = Game.I.Me.Army.PlayerUnits.OrderByDescending(x => Game.I.Config.Units[x.Value.UnitCode].Tier).ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
.ThenBy(x => x.Value.Quality).ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
case (int)TierNum.SECOND:
// Quality comes first, then tier, name and level.
_units = Game.I.Me.Army.PlayerUnits.OrderByDescending(x => x.Value.Quality).ThenBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
.ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name)).ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
}
} else
{
switch (_currentWarpointSelected)
{
case (int)TierNum.ALL:
_units = Game.I.Me.Army.PlayerUnits.OrderBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name)).ThenBy(x => x.Value.Quality)
.ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
case (int)TierNum.FIRST:
_units = Game.I.Me.Army.PlayerUnits.OrderBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier).ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name))
.ThenBy(x => x.Value.Quality).ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
case (int)TierNum.SECOND:
_units = Game.I.Me.Army.PlayerUnits.OrderBy(x => x.Value.Quality).ThenBy(x => Game.I.Config.Units[x.Value.UnitCode].Tier)
.ThenBy(x => Helper.GetLocalizationString(Game.I.Config.Units[x.Value.UnitCode].Name)).ThenBy(x => x.Value.Level)
.ToDictionary(x => x.Key, x => x.Value);
break;
}
}

// Arena warbands keep only units whose quality is at least the arena's minimum.
if (LobbyController.I.SelectedWarbandType == WarbandType.Arena)
_units = _units.Where(x => (int) Game.I.Me.Army.PlayerUnits[x.Key].Quality >= Game.I.Arena.BattleConditions.MinUnitQuality).ToDictionary(x => x.Key, x => x.Value);
}

private void OnEnable()
{
MainMenuController.I.FocusOnUnits();
LobbyController.I.ShowWarpoint();
SlotsCanvas.blocksRaycasts = true;
// Moves the clear button root down; Hide moves it back with the opposite sign.
Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, -1, 0.5f, 0);
base.Show();
}

public void ListToUnit(string uniqId)
{
// Finds the unit's position in `_units` and converts it to a page, for example index 9 gives page
// 2. An id with no card makes IndexOf return -1, Floor(-0.25) gives page -1, and SetPage ignores
// it.
int tmpInt1 = _units.Keys.ToList().IndexOf(_unitCards.Keys.FirstOrDefault(x => x == uniqId));
int page1 = (int)Math.Floor(tmpInt1 / 4F);
SetPage(page1);
}

private void OnDisable()
{
if (SlotsCanvas != null)
SlotsCanvas.blocksRaycasts = false;
base.Hide();
}

/// <summary>
/// Destroys every card and holder object and empties both maps, leaving no pages until a rebuild.
/// </summary>
private void ClearGO()
{
foreach (var item in _unitCards)
{
Destroy(item.Value);
}

foreach (var item in _holders)
{
Destroy(item.Value);
}

_holders.Clear();
_unitCards.Clear();
}
#endregion

#region UpdateUnits

public void UpgradeCard(string uniqId)
{
_unitCards[uniqId].GetComponent<LobbyUnitInfoController>().InitCard(uniqId);
}

public void UpdateUnitsList()
{
foreach (var unitId in _unitCards.Keys)
{
var comp = _unitCards[unitId].GetComponent<LobbyUnitInfoController>();
if (comp == null) continue;
// A card is enabled only when its unit is among the lobby's selected units.
comp.Enabled =
LobbyController.I.SelectedUnits.Any(x => x.UniqId.Equals(unitId));
}
}

public override void Hide()
{
// Cards whose units are already viewed stop showing as new before the panel closes.
UpdateNews();
LobbyController.I.HideWarpoint();
LobbyController.I.InitWarbandUnits();

Helper.MoveYOnSize(LobbyController.I.ClearButtonRoot, 1, 0.5f, 0);

MainMenuController.I.ResetCameraPosition();
base.Hide();
}

public void ReSortUnitList()
{
// Detaches every card from its holder so it can be placed again in the new order, and collects
// cards whose unit is no longer in `_units`.
Debug.Log("Resort");
var forDelete = new List<string>();
foreach (var unitCard in _unitCards)
{
unitCard.Value.transform.SetParent(transform);
if (_units.Keys.All(x => !x.Equals(unitCard.Key)))
forDelete.Add(unitCard.Key);
}

foreach (var unitForDel in forDelete)
{
Destroy(_unitCards[unitForDel]);
_unitCards.Remove(unitForDel);
}

// Places each unit at holder i/4, creating missing holders and cards, so the card order follows
// `_units`.
var i = 0;
foreach (var unit in _units.Keys)
{
if (!_holders.ContainsKey(i/4))
{
var holder = Instantiate(UnitGrid);
holder.transform.SetParent(GridParent.transform, false);
_holders.Add(i/4, holder);
}

if (!_unitCards.ContainsKey(unit))
{
var personageObject = Instantiate(UnitInfoPrefab);
personageObject.GetComponent<LobbyUnitInfoController>().InitCard(unit);
_unitCards.Add(unit, personageObject);
}

var card = _unitCards[unit];
card.transform.SetParent(_holders[i/4].transform, false);
i++;

}

// With a unit count that is a multiple of four, an existing holder at (i+1)/4 is empty. For
// example, 8 units check holder 2, which Refresh then removes. Only one trailing holder is dropped
// per call.
if (i%4 == 0 && ScrollBar.value == 1f && _holders.ContainsKey((i+1)/4) && _holders[((i+1)/4)] != null)
{
Refresh();
}else
if (i%4 == 0 && ScrollBar.value != 1f && _holders.ContainsKey((i+1)/4) && _holders[((i+1)/4)] != null)
{
Refresh();
}
}

public void RefreshNoStep()
{
// Drops the last page's key and resizes the scrollbar to the remaining page count.
_holders.Remove(_holders.Count - 1);
ScrollBar.numberOfSteps = _holders.Count;
ScrollBar.size = 1f / ScrollBar.numberOfSteps;
ScrollBar.direction = Scrollbar.Direction.BottomToTop;
}

public void Refresh()
{
// If the last page is showing, the view steps back first so the current page still exists after
// removal.
if (_currentPage == _holders.Count - 1)
{
PrevPage();
}
// The listener is detached while the step count changes, so resizing does not call SetPage through
// it.
ScrollBar.onValueChanged.RemoveAllListeners();
Destroy(_holders[_holders.Count-1]);
_holders.Remove(_holders.Count - 1);
ScrollBar.numberOfSteps = _holders.Count;
ScrollBar.size = 1f / ScrollBar.numberOfSteps;
ScrollBar.onValueChanged.AddListener(ChangeValueListener);
}

private void ChangeValueListener(float value)
{
// Converts the value to a page; with 5 steps, 0.5 × 4 = 2.0 gives page 2.
var tmpFloat = value * (ScrollBar.numberOfSteps - 1);
var newPage = (int)Mathf.Floor(tmpFloat);
if (newPage != _currentPage)
SetPage(newPage);
}

public void InitUnitList()
{
Debug.Log("InitUnitList");
ClearGO();
var i = 0;

// An empty list still gets one empty page 0; the scrollbar and its listener are not reconfigured
// in this case.
if (_units.Count == 0)
{
var holder1 = Instantiate(UnitGrid);
holder1.transform.SetParent(GridParent.transform, false);
_holders.Add(0, holder1);
return;
}
foreach (var unit in _units.Keys)
{
if (!_holders.ContainsKey(i/4))
{
var holder = Instantiate(UnitGrid);
holder.transform.SetParent(GridParent.transform, false);
_holders.Add(i/4, holder);
}

var personageObject = Instantiate(UnitInfoPrefab);
personageObject.transform.SetParent(_holders[i / 4].transform, false);
personageObject.GetComponent<LobbyUnitInfoController>().InitCard(unit);
_unitCards.Add(unit, personageObject);
i++;
}

// Rounds the card count up to a multiple of four, for example 10 gives 12 and so 3 steps of size
// 1/3.
var numberOfSteps = (i%4 == 0)? i : i + (4 - i%4);

ScrollBar.numberOfSteps = numberOfSteps / 4;
ScrollBar.size = 1f/ScrollBar.numberOfSteps;
ScrollBar.direction = Scrollbar.Direction.BottomToTop;

_currentPage = 0;
ScrollBar.value = 0;
ScrollBar.onValueChanged.RemoveAllListeners();
ScrollBar.onValueChanged.AddListener(ChangeValueListener);
// Page 0's resting position becomes the target every incoming page slides to.
_nativeHolderPosition = _holders[_currentPage].transform.localPosition;
SetHoldersActive();
SetDragHolder(0);
// The drag helper pages through the same methods as the mouse wheel.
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
// Pages without a holder are ignored, which also covers negative indices.
if (!_holders.ContainsKey(newPage)) return;
var currentPageHolder = _holders[_currentPage];
var previousPage = _currentPage;
_currentPage = newPage;

int prevMoveDir = 0;
if (newPage > previousPage)
prevMoveDir = OFFSET;
else if (newPage < previousPage)
prevMoveDir = -OFFSET;

if (newPage != previousPage)
{
if (animatedList.Count > 0)
{
// DOKill(true) completes the running tweens, so their OnComplete callbacks (such as hiding the old
// page) run first.
foreach (var anim in animatedList)
{
anim.DOKill(true);
}
animatedList.Clear();
}
_isAnimationPlayed = true;
animatedList.Add(currentPageHolder.transform);
// The outgoing page moves by OFFSET in the move direction and is hidden when the move completes.
currentPageHolder.transform.DOLocalMoveY(
currentPageHolder.transform.localPosition.y + prevMoveDir, 0.5f).OnComplete(() => { currentPageHolder.SetActive(false); });

// An inactive incoming page starts OFFSET away on the opposite side and slides in; only then is it
// reported as viewed.
if (!_holders[newPage].activeSelf)
{
_holders[newPage].SetActive(true);
_holders[newPage].transform.localPosition = new Vector3(_nativeHolderPosition.x, _nativeHolderPosition.y - prevMoveDir);
ViewNewUnits();
}
animatedList.Add(_holders[newPage].transform);
// Drag neighbours are updated only after the incoming page reaches its place.
_holders[newPage].transform.DOLocalMoveY(_nativeHolderPosition.y, 0.5f).OnComplete(() => SetDragHolder(newPage));
}

// Maps the page back onto the scrollbar, for example page 2 of 5 gives 0.5. With a single page
// the value stays at zero.
ScrollBar.value = ScrollBar.numberOfSteps > 1 ? (1f / (ScrollBar.numberOfSteps - 1)) * newPage : 0f;
}

public void ViewNewUnits()
{
var tmp = new List<string>();
// Page p covers indices 4p to 4p+3, for example page 2 gives 8 to 11, cut short at the end of the
// list.
for (int i = STEP * _currentPage; i < STEP + STEP * _currentPage; i++)
{
if( i >= _units.Count) break;
tmp.Add(_units.Keys.ToList()[i]);
}
if (tmp.Count > 0)
GameState.Instance.Emiter.ViewUnits(tmp);
}

private void SetDragHolder(int page)
{
// Neighbour pages are null at either end of the list.
ScrollDragger.SetDragGO(_holders[page],
!_holders.ContainsKey(page - 1) ? null : _holders[page - 1],
!_holders.ContainsKey(page + 1) ? null : _holders[page + 1]);
}

private void NextPage()
{
if(_holders.ContainsKey(_currentPage + 1))
{
// Moves the scrollbar by one page, and the value listener then calls SetPage.
ScrollBar.value += 1f/ (ScrollBar.numberOfSteps-1);
Debug.Log("ScrollBar.value - " + ScrollBar.value);
}
}

private void PrevPage()
{
if (_holders.ContainsKey(_currentPage - 1))
{
ScrollBar.value -= 1f/ (ScrollBar.numberOfSteps-1);
}
}
#endregion

#region Events

private void UpdateNews()
{
// Looks up each card's unit in the army by the card key.
_unitCards.Where(x => Game.I.Me.Army.PlayerUnits[x.Key].Viewed)
.Select(x => x.Value).ToList().ForEach(x => { x.GetComponent<LobbyUnitInfoController>().IsNew = false; });
}

public void EnableCard(string unitId, bool enable)
{
if (!_unitCards.ContainsKey(unitId)) return;
var comp = _unitCards[unitId].GetComponent<LobbyUnitInfoController>();
if (comp != null) comp.Enabled = enable;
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
// For a toggle that is on, choosing the current tab again flips the direction and any other tab
// resets it to ascending; the arrow images follow, and the list is re-sorted in place. A toggle
// that is off hides both arrows.
var toggle = Tabs.ElementAtOrDefault(tab);
if (toggle != null && toggle.isOn)
{
if (tab == _currentWarpointSelected)
{
_desc = !_desc;
}
else
{
_desc = false;
}
var image = Helper.GetChildByName(toggle.gameObject, "Desc");
if (image != null)
{
image.SetActive(_desc);
Helper.GetChildByName(toggle.gameObject, "Asc").SetActive(!_desc);
}
ScrollBar.value = 0;
_currentWarpointSelected = tab;
SetUnits();
ReSortUnitList();
}
else if (toggle != null)
{
Helper.GetChildByName(toggle.gameObject, "Desc").SetActive(false);
Helper.GetChildByName(toggle.gameObject, "Asc").SetActive(false);
}
}

private void Update()
{
// The wheel pages only while the pointer is over the panel; scrolling up goes to the previous
// page.
if (!_isMouseOver) return;
var wheelAxis = Input.GetAxis("Mouse ScrollWheel");
if (wheelAxis > 0)
PrevPage();
else
if (wheelAxis < 0)
NextPage();
}

/// <summary>
/// Forwards the interface call to the inherited PlayApplyAudio.
/// </summary>
void IUnitListController.PlayApplyAudio()
{
PlayApplyAudio();
}

#endregion
}
}
