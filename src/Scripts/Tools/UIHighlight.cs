/*
 * Shows HighlightObject while the pointer is over this UI element and hides it when the pointer
 * leaves, doing nothing if no object is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Tools
{
    public class UIHighlight : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject HighlightObject;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (HighlightObject == null) return;
            HighlightObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (HighlightObject == null) return;
            HighlightObject.SetActive(false);
        }
    }
}
