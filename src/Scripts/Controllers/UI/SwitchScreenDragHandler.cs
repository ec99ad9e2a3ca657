/*
 * Forwards drag and end-drag events on this object to the shared MenuScreensController instance,
 * so drags here are handled by the menu screens.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class SwitchScreenDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public void OnDrag(PointerEventData eventData)
        {
            MenuScreensController.I.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            MenuScreensController.I.OnEndDrag(eventData);
        }
    }
}
