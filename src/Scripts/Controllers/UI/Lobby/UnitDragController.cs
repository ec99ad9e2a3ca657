/*
 * Makes a lobby unit icon draggable between the unit list and warband slots, and paints it with
 * the unit's quality colour and the selected warband's armour paints. On drag start it publishes
 * the unit id in the static DragUnitId, turns off raycasts on slotted units so UnitSlot.OnDrop can
 * receive the drop, and takes the unit out of its slot and warband. On drag end it restores
 * raycasts, and if no slot took the unit back it removes it from the warband and animates it away.
 * Clicks either open the list item's info controller or jump the list to this unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Tools;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	class UnitDragController : DragController, IPointerClickHandler
	{
		public string UnitId = string.Empty;
		/// <summary>
		/// Shared with UnitSlot.OnDrop, which reads it to learn which unit is being dropped; it is
		/// cleared in OnEndDrag.
		/// </summary>
		public static string DragUnitId;
		public GameObject UpgradeIcon;
		public UnityEngine.UI.Image UnitImage;
		public ImageMaskColorChanger UnitMask;
		public Sprite Shadow;
		public bool NotWarpoints;
		public bool InWarband;

		public LobbyUnitInfoController Controller;

		/// <summary>
		/// Looked up by name on first use and cached in the static field; if the object is not
		/// found the field stays null and the lookup is repeated on the next access.
		/// </summary>
		public static GameObject DropFreeUnitPosition
		{
			get
			{
				if (_dropFreeUnitPosition == null)
				{
					_dropFreeUnitPosition = GameObject.Find("DropFreeUnitPosition");
				}
				return _dropFreeUnitPosition;
			}
		}

	    private Dictionary<string,string> _colors;
		public static GameObject _dropFreeUnitPosition;
		public UnitDragController()
		{
			
		}

		[HideInInspector]
		public UnitSlot Slot;

		void Awake()
		{
			this.Root = GameObject.Find("Lobby") != null ? GameObject.Find("Lobby").transform : null;
            SetCamera("CameraDecor");
		}

		public void Init(string unitId)
		{
		    // An empty or unknown id leaves the icon untouched, including any UnitId set earlier.
		    if (unitId.EmptyString() || !Game.I.Me.Army.PlayerUnits.ContainsKey(unitId)) {
		        return;
		    }
		    UnitId = unitId;
		    var unitCode = Game.I.Me.Army.PlayerUnits[unitId].UnitCode;
		    var quality = (int)Game.I.Me.Army.PlayerUnits[unitId].Quality;
		    _colors = new Dictionary<string, string>
		    {
		        { "ArmorBody", LobbyController.I.SelectedWarband.BasePaints.ArmorBody },
                { "ArmorHead", LobbyController.I.SelectedWarband.BasePaints.ArmorHead },
                { "ArmorLegs", LobbyController.I.SelectedWarband.BasePaints.ArmorLegs },
            };
		    Init(unitCode, quality, _colors);
            // Turning the image object off and on again triggers its OnDisable and OnEnable after
            // the new sprite and mask colours are set.
            UnitImage.gameObject.SetActive(false);
            UnitImage.gameObject.SetActive(true);
        }

	    /// <summary>
	    /// The quality number indexes UnitQualityColors for the background; the mask sprite uses
	    /// the same name as the unit sprite with an "m" suffix.
	    /// </summary>
	    public void Init(string unitCode, int quality, Dictionary<string, string> colors)
	    {
            this.gameObject.GetChildByName("ColorBase").GetComponent<UnityEngine.UI.Image>().color =
                Helper.Parse(Game.I.Config.UnitQualityColors[quality]);
            UnitImage.sprite = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode);
            UnitMask.MaskSprite = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode + "m");
            SetColors(colors);
        }

        private void SetColors(Dictionary<string, string> colors)
	    {
	        // Every one of the three keys must be present in colors, since the Dictionary indexer
	        // throws on a missing key.
	        var bodyColor = Game.I.Config.Paints[colors["ArmorBody"]].HexColor.Parse();
            var headColor = Game.I.Config.Paints[colors["ArmorHead"]].HexColor.Parse();
            var legsColor = Game.I.Config.Paints[colors["ArmorLegs"]].HexColor.Parse();
            UnitMask.setColors(bodyColor, headColor, legsColor);
	    }

		public override void OnBeginDrag(PointerEventData eventData)
		{
			// Empty icons, which Init never filled, cannot be dragged.
			if (this.UnitId == string.Empty)
			{
				return;
			}
			
			if (this.EnableDrag == false)
			{
                // A warpoints shortage takes priority over the in-warband message; with neither
                // flag set the drag is refused silently.
                if (NotWarpoints)
                {
                    FastNotificationController.Instance.Show("notification_unit_warpoints_not_enough", (Vector2)Input.mousePosition);
                }
                else if(InWarband)
                {
                    FastNotificationController.Instance.Show("notification_unit_in_warband", (Vector2)Input.mousePosition);
                }
				return;
			}

			base.OnBeginDrag(eventData);
			DragUnitId = this.UnitId;
			// Slotted units stop catching raycasts so the pointer reaches the UnitSlot underneath
			// and its OnDrop fires.
			foreach (var slot in LobbyController.I.UnitSlots)
			{
				if (slot.Unit == null)
				{
					continue;
				}
				slot.Unit.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
			}
			// Leaving a slot clears it and removes the id from UnitSlot.Slots; OnEndDrag uses that
			// absence to tell whether a slot accepted the unit again.
			if (this.Slot != null)
			{
				Slot.UnitId = null;
				UnitSlot.Slots.Remove(this.UnitId);
				if (LobbyController.I.SelectedUnits.Any(x => x.UniqId.Equals(this.UnitId)))
				{
					LobbyController.I.DeleteUnitFromWarband(this.UnitId);
				}
			}
			var uc = DragElement.GetComponent<UnitDragController>();
			if (uc != null)
			{
				if (uc.UpgradeIcon != null)
					uc.UpgradeIcon.SetActive(false);
			}

			// The shadow is a child drawn behind the dragged copy; UnitSlot.OnDrop destroys the
			// child named "Shadow" on the clone it keeps.
			if (Shadow != null)
			{
				var g = new GameObject();
				g.name = "Shadow";
				var image = g.AddComponent<UnityEngine.UI.Image>();
				image.sprite = Shadow;
				g.GetComponent<RectTransform>().sizeDelta = Shadow.bounds.size;
				g.transform.SetParent(DragElement.transform, false);
				g.transform.SetAsFirstSibling();
				g.transform.localPosition = new Vector2(0, -180);
				g.transform.localScale = new Vector3(2, 2, 2);
				image.color = new Color(1, 1, 1, 0.3f);
				image.raycastTarget = false;
			}

			// The 1.1 scale is undone by UnitSlot.OnDrop, which tweens the placed clone back to
			// scale 1.
			DragElement.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f);
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			// Raycasts are restored before the empty-id check, so even the repeat call from the
			// fade callback re-enables them.
			foreach (var slot in LobbyController.I.UnitSlots)
			{
			    if (slot.Unit == null) {
			        continue;
			    }
			    slot.Unit.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
			}
			if (DragUnitId.EmptyString())
			{
				return;
			}
			DragUnitId = null;
			// A unit dragged out of a slot that no UnitSlot re-added to Slots was dropped outside
			// the warband; UnitSlot.OnDrop runs before this because the event system delivers drop
			// before end-drag.
			if ((this.Slot != null) && !(UnitSlot.Slots.ContainsKey(this.UnitId)))
			{
					LobbyController.I.DeleteUnitFromWarband(this.UnitId);
					var group = DragElement.GetComponent<CanvasGroup>();
					if (group != null)
					{
						// The fade's callback calls OnEndDrag again; DragUnitId is already null by
						// then, so that pass only restores raycasts and returns. The move's ends the drag.
						group.DOFade(0, 0.3f).OnComplete(() => this.OnEndDrag(eventData));
					}
					// The copy slides to the DropFreeUnitPosition object over 0.3 s, and the base
					// end-drag runs only once that move completes.
					DragElement.transform.DOLocalMove(UnitDragController.DropFreeUnitPosition.transform.localPosition, 0.3f, false).OnComplete(() => base.OnEndDrag(eventData));
			}
			else
			{
				base.OnEndDrag(eventData);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
            // Icons in the unit list open their info controller; icons in a slot scroll the
            // current platform's unit list to this unit.
            if (Slot == null)
		    {
		        if (Controller != null)
		        {
		            Controller.OnClick();
		        }
		    }
            else
		    {
                PlatformSelector.Instance.GetCurrentUnitListController().ListToUnit(UnitId);
            }
		}
	}
}
