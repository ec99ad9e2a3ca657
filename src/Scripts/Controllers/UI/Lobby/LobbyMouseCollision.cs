/*
 * Forwards pointer enter and exit on this element to the lobby controller, which shows or hides a
 * ray for the assigned animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    class LobbyMouseCollision : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Animator animator;

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Skipped without an animator or lobby controller.
            if (animator != null && LobbyController.I != null)
                LobbyController.I.ShowRay(animator);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (animator != null && LobbyController.I != null)
                LobbyController.I.HideRay(animator);
        }
    }
}
