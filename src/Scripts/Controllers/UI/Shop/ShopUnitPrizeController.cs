/*
 * Shows an owned unit as a prize and shows its info panel only while the pointer is over it. Init
 * reads the unit from the player's army, colours the base and rays by quality, and fills the name,
 * info card and draggable view. Update raycasts the mouse position each frame and toggles the
 * panel when the pointer enters or leaves.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Shop
{
	class ShopUnitPrizeController : MonoBehaviour
	{
		private PointerEventData _pe;
		private List<RaycastResult> _hits;

		public Image ColorBase;
		public Image FirstRay;
		public Image SecondRay;
		public Animator RayAnimator;
		public UnitDragController UnitViewController;
        
		public Text UnitName;
		public PrizeUnitInfoController UnitInfoController;
        
        /// <summary>
        /// Holds whether the pointer was over this object last frame, so the panel is toggled only
        /// when that changes.
        /// </summary>
        bool _isColision;
		
		public void Awake()
		{
			_hits = new List<RaycastResult>();
			// Update reuses this event and list every frame, so Awake must run first.
			_pe = new PointerEventData(EventSystem.current);
		}

		public void Init(string unitId)
		{
			// Ids missing from the player's army are ignored, because the unit's quality and code
			// come from it.
			if (Helper.EmptyString(unitId) || !Game.I.Me.Army.PlayerUnits.ContainsKey(unitId))
			{
				return;
			}

            var unitcode = Game.I.Me.Army.PlayerUnits[unitId].UnitCode;

            var startColor = Helper.Parse(Game.I.Config.UnitQualityColors[(int)Game.I.Me.Army.PlayerUnits[unitId].Quality]);
			ColorBase.color = startColor;

            startColor.a = 0f;
			FirstRay.color = startColor;
			SecondRay.color = startColor;

			RayAnimator.SetBool("show", true);

		    UnitInfoController.InitCard(unitId);

            UnitName.text = Helper.GetLocalizationString(Game.I.Config.Units[unitcode].Name);

			UnitViewController.Init(unitId);
		}
        
	    public void Update()
		{
			_pe.position = Input.mousePosition;
			EventSystem.current.RaycastAll(_pe, _hits);

			if (!_isColision && _hits.Any(x => x.gameObject == gameObject))
			{
				UnitInfoController.gameObject.SetActive(true);
				_isColision = true;
			}
            // When nothing is under the pointer, _hits is empty, All returns true, and the panel
            // hides.
            if (_isColision && _hits.All(x => x.gameObject != gameObject))
			{
				UnitInfoController.gameObject.SetActive(false);
				_isColision = false;
			}
		}
	}
}
