/*
 * Holds one warband position in the lobby and accepts units dropped on it from the unit list or
 * from another slot. The static Slots dictionary, shared by every slot and by UnitDragController,
 * records which unit ids are placed and maps each one to a GameObject. OnDrop adds the dragged
 * unit to the warband at this slot's Position and keeps a clone of the drag element here; dropping
 * onto an occupied slot swaps units if the unit came from another slot. Set fills a slot from
 * saved warband data, and Clear empties it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	class UnitSlot : MonoBehaviour, IDropHandler
	{
	    /// <summary>
	    /// Keyed by unit id; UnitDragController removes an id when its unit is dragged out and
	    /// checks it again at drag end.
	    /// </summary>
	    public static Dictionary<string, GameObject> Slots = new Dictionary<string, GameObject>();
        public static Camera CanvasCamera;
	    public int Position;
		public GameObject UnitPrefab;
		[HideInInspector]
		public GameObject Unit;
	    public GameObject LlockObject;
	    public string UnitId;
	    public Vector2 UnitDeltaPosition = new Vector3(0, 0);
	    private Image _rootImage;
	    private bool _lock;
        private Image RootImage
        {
            get
            {
                if (this._rootImage == null)
                {
                    this._rootImage = this.GetComponent<Image>();
                }
                return this._rootImage;
            }
        }

	    /// <summary>
	    /// Locking shows the lock object and stops the slot's image from catching raycasts, and
	    /// OnDrop also refuses drops while locked.
	    /// </summary>
	    public bool Lock
	    {
	        get { return _lock; }
	        set {
	            _lock = value;
	            LlockObject.SetActive(_lock);
	            RootImage.raycastTarget = !_lock;
	        }
	    }

	    void Awake()
	    {
            // The static camera is overwritten by each slot's Awake; every slot finds the same
            // "CameraUI" object by name.
            CanvasCamera = GameObject.Find("CameraUI").GetComponent<Camera>();
            LlockObject.AddComponent<TooltipTarget>().TooltipType = TooltipType.UNIT_SLOT_LOCK;
	    }

		public void OnDrop(PointerEventData eventData)
		{
		    // Drops are ignored when nothing is being dragged, no unit id is published, or the
		    // slot is locked.
		    if (DragController.DragElement == null || Helper.EmptyString(UnitDragController.DragUnitId) || Lock) {
		        return;
		    }
			var slot = DragController.DragElement.GetComponent<UnitDragController>().Slot;
            // A list icon whose unit already sits in some slot cannot be placed a second time.
            if (slot == null && Slots.ContainsKey(UnitDragController.DragUnitId)) {
                return;
            }
            // An occupied slot swaps only with a unit coming from another slot; a list unit
            // dropped on it is rejected.
            if (!UnitId.EmptyString() && UnitId != UnitDragController.DragUnitId)
            {
                if (slot != null)
                {
                    slot.DropUnit(UnitId, Unit);
                }
                else
                {
                    return;
                }
				// Clear removes this slot's id and destroys its object; the displaced unit is then
				// registered under the object DropUnit created in the source slot.
				Clear();
				Slots[slot.UnitId] = slot.Unit;
            }
            LobbyController.I.AddUnitToWarband(
		        new WarbandUnit()
		        {
		            UniqId = UnitDragController.DragUnitId,
		            Position = this.Position
		        });
            // The dragged unit's id was removed from Slots in OnBeginDrag, so Add finds no
            // duplicate even when a unit is dropped back onto its own slot.
            UnitId = UnitDragController.DragUnitId;
            Slots.Add(UnitId, Unit);
			// The drop point goes through screen space, from the drag camera to the UI camera, so
			// the clone starts where the drag ended before tweening into place.
			var pos = DragController.CanvasCamera.WorldToScreenPoint(DragController.DragElement.transform.position);
			Unit = Object.Instantiate(DragController.DragElement);
			var unitDragController = Unit.GetComponent<UnitDragController>();
			unitDragController.SaveOriginal = false;
			unitDragController.Slot = this;
		    // Only the drag copy carries the shadow, so the kept clone drops it.
		    var shadow = Unit.transform.FindChild("Shadow");
		    if (shadow != null)
                Destroy(shadow.gameObject);
			Unit.transform.SetParent(this.transform, false);
			Unit.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
			Unit.GetComponent<CanvasGroup>().blocksRaycasts = true;
			Unit.transform.position = CanvasCamera.ScreenToWorldPoint(pos);
			// The tweens settle the clone at UnitDeltaPosition with no rotation and scale 1,
			// undoing the 1.1 drag scale.
			Unit.transform.DOLocalMove(UnitDeltaPosition, 0.3f, false);
			Unit.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
			Unit.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
		}

	    /// <summary>
	    /// Receives the displaced unit in a swap: it keeps its warband entry, only its position
	    /// changes, and OnDrop adds it to Slots again.
	    /// </summary>
	    public void DropUnit(string unitId, GameObject unit)
	    {
	        // Every warband entry with this id gets this slot's Position.
	        foreach (var warbandUnit in LobbyController.I.SelectedUnits.Where(x => x.UniqId.Equals(unitId)))
            {
                warbandUnit.Position = Position;
            }
            UnitId = unitId;
            {
                var pos = DragController.CanvasCamera.WorldToScreenPoint(unit.transform.position);
                // The incoming object is cloned because the caller destroys the original in Clear
                // right after this.
                Unit = Object.Instantiate(unit);
                Unit.transform.SetParent(this.transform, false);
                Unit.transform.position = CanvasCamera.ScreenToWorldPoint(pos);
                Unit.transform.DOLocalMove(UnitDeltaPosition, 0.3f, false);
                Unit.GetComponent<UnitDragController>().Slot = this;
            }
	    }

	    public void Set(WarbandUnit unit)
	    {
	        UnitId = unit.UniqId;
			Unit = Object.Instantiate(UnitPrefab);
			var controller = Unit.GetComponent<UnitDragController>();
			controller.Init(unit.UniqId);
			controller.SaveOriginal = false;
			Unit.transform.SetParent(this.transform, false);
			Unit.transform.localPosition = UnitDeltaPosition;
			Unit.GetComponent<UnitDragController>().Slot = this;
			// Saved units already in Slots are not added to the warband again; the new object is
			// still created and parented here.
			if (!Slots.ContainsKey(UnitId))
			{
                LobbyController.I.AddUnitToWarband(unit);
                Slots.Add(UnitId, Unit);
			}
		}

	    /// <summary>
	    /// Body, head and legs map to the mask's red, green and blue channels, the same order
	    /// UnitDragController passes to setColors.
	    /// </summary>
	    public void SetBodyColor(string colorName)
	    {
            if (Unit == null)
                return;
	        var color = Game.I.Config.GetColor(colorName).HexColor.Parse();
            Unit.GetComponent<UnitDragController>().UnitMask.SetRedChannelColor(color);
	    }

	    public void SetHeadColor(string colorName)
	    {
	        if (Unit == null)
	            return;
	        var color = Game.I.Config.GetColor(colorName).HexColor.Parse();
            Unit.GetComponent<UnitDragController>().UnitMask.SetGreenChannelColor(color);
	    }

	    public void SetLegsColor(string colorName)
	    {
	        if (Unit == null)
	            return;
	        var color = Game.I.Config.GetColor(colorName).HexColor.Parse();
            Unit.GetComponent<UnitDragController>().UnitMask.SetBlueChannelColor(color);
	    }

	    public void Clear()
	    {
            // Clearing an empty slot does nothing, so it can be called repeatedly.
            if (UnitId.EmptyString())
                return;
            if (Slots.ContainsKey(UnitId))
            {
                Slots.Remove(UnitId);
            }
            UnitId = null;
			Destroy(Unit);
	    }
	}
}
