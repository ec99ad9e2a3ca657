/*
 * On pointer release over this object, calls the replay view controller's ChangeValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class OnPointerUpReplayScroll : MonoBehaviour, IPointerUpHandler {
        public void OnPointerUp(PointerEventData eventData) {
            ReplayViewController.Instance.ChangeValue();
        }
    }
}
