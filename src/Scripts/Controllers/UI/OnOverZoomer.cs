/*
 * Grows the object to 1.2 times its size over 0.1 seconds while the pointer is over it, and
 * shrinks it back to 1 on exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class OnOverZoomer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            transform.DOScale(1.2f, 0.1f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            transform.DOScale(1, 0.1f);
        }

    }
}
