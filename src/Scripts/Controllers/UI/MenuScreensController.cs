/*
 * Turns horizontal drags into camera panning and screen switches for MainMenuController. OnDrag
 * adds delta.x to _lastDelta and moves UICamera the opposite way. OnEndDrag checks the total
 * against DurationScroll to switch left or right, or snaps back with ResetCameraPosition, then
 * clears the total. Both do nothing while MainMenuController.I.MoveCamera is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class MenuScreensController : MonoBehaviour,
        IEventSystemHandler, IDragHandler, IEndDragHandler
    {

        #region Inspector variables

        public Transform UICamera;

        private float _lastDelta;

        [Header("Maps objects")]
        public Transform MapObjectsRoot;

        public Transform Flag;

        [Header("Campaign Sprites")]
        public UnityEngine.UI.Image[] CampaignSprites;

        /// <summary>
        /// DurationScroll is the total drag needed for a switch on release; SwitchScreenValue is
        /// how far the camera may be dragged past an edge screen.
        /// </summary>
        public float DurationScroll = 300;
        public float SwitchScreenValue = 300;
        #endregion
		public static MenuScreensController I { get; private  set; }
        #region Start awake
        private void Awake()
        {
			I = this;
        }
        #endregion

        #region Inputs

        public void OnDrag(PointerEventData eventData)
        {
            if (!MainMenuController.I.MoveCamera)
                return;

            _lastDelta += eventData.delta.x;

            // _lastDelta is updated before this check, so at an edge it keeps growing while the
            // camera stops. For example, on Shop with SwitchScreenValue 300, a total of 350 to the
            // right freezes the camera.
            if ((MainMenuController.I.CurrentScreen == MainMenuController.MenuScreenE.Collection && _lastDelta < -SwitchScreenValue) ||
                (MainMenuController.I.CurrentScreen == MainMenuController.MenuScreenE.Shop && _lastDelta > SwitchScreenValue))
                return;

			// Subtracting the delta moves the camera against the finger so the content follows it;
			// Z stays at -100 to match MainMenuController.
			UICamera.localPosition = new Vector3(UICamera.localPosition.x - eventData.delta.x, UICamera.localPosition.y, -100);

		}

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!MainMenuController.I.MoveCamera)
                return;

			// A positive total (dragging right) goes to the left screen. For example, 350 against
			// a DurationScroll of 300 on Main switches to Shop; anything inside ±300 snaps back.
			if (_lastDelta > DurationScroll && MainMenuController.I.CurrentScreen != MainMenuController.MenuScreenE.Shop)
				MainMenuController.I.SwitchToLeftScreen();

			else if (_lastDelta < -DurationScroll && MainMenuController.I.CurrentScreen != MainMenuController.MenuScreenE.Collection)
				MainMenuController.I.SwitchToRightScreen();

			else
				MainMenuController.I.ResetCameraPosition();

			_lastDelta = 0;
		}

        /// <summary>
        /// An overload without event data that can be called from code; it also returns early when
        /// MainMenuController.I is missing.
        /// </summary>
        public void OnEndDrag()
        {
            if (MainMenuController.I == null)
                return;
            if (!MainMenuController.I.MoveCamera)
                return;

            if (_lastDelta > DurationScroll && MainMenuController.I.CurrentScreen != MainMenuController.MenuScreenE.Shop)
                MainMenuController.I.SwitchToLeftScreen();

            else if (_lastDelta < -DurationScroll && MainMenuController.I.CurrentScreen != MainMenuController.MenuScreenE.Collection)
                MainMenuController.I.SwitchToRightScreen();

            else
                MainMenuController.I.ResetCameraPosition();

            _lastDelta = 0;
        }
        #endregion

    }
}
