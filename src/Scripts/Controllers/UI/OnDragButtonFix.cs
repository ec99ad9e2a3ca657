/*
 * Passes drags on to the menu screen controller once any single drag event moves more than 12
 * pixels sideways; from then on every event is forwarded until the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class OnDragButtonFix : MonoBehaviour, IDragHandler, IEndDragHandler {
        private bool _isDrag;

        public void OnDrag(PointerEventData eventData) {
            if (Mathf.Abs(eventData.delta.x) > 12) {
                _isDrag = true;
            }
            if (!_isDrag) {
                return;
            }
            MenuScreensController.I.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData) {
            _isDrag = false;
            MenuScreensController.I.OnEndDrag(eventData);
        }

        public void OnDisable()
        {
            if (MenuScreensController.I == null)
            {
                return;
            }
            // Ends the menu drag if disabled mid-drag, unless no controller exists.
            _isDrag = false;
            MenuScreensController.I.OnEndDrag();
        }
    }
}
