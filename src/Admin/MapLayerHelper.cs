/*
 * Forwards clicks and drag events from the map layer to the editor singleton. It does nothing
 * until MapEditorController's Start has set that singleton.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Admin
{
    public class MapLayerHelper : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            // Each handler checks for null, because the singleton may not exist yet when events
            // arrive.
            if (MapEditorController.I != null)
            {
                MapEditorController.I.OnPointerClick(eventData);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (MapEditorController.I != null)
            {
                MapEditorController.I.OnDrag(eventData);
            }

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (MapEditorController.I != null)
            {
                MapEditorController.I.OnBeginDrag(eventData);
            }

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (MapEditorController.I != null)
            {
                MapEditorController.I.OnEndDrag(eventData);
            }

        }
    }
}
