/*
 * Each frame raycasts the UI at the mouse position to track whether this object is under the
 * pointer. When the pointer enters, it asks LobbyController to show the ray for the animator and
 * hides the sibling CostText. When the pointer leaves, it reverses both. _isColision makes each
 * transition fire once instead of every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class RaycastMouseColision : MonoBehaviour
    {

        private PointerEventData _pe;                   // Pointer event data
        private List<RaycastResult> _hits;              // RaycastResult's

        public Animator animator;

        private bool _isColision;
        private GameObject _toHide;

        public void Awake()
        {
            _hits = new List<RaycastResult>();
            _pe = new PointerEventData(EventSystem.current);
            // CostText is looked up among the parent's children, so this object needs a parent
            // that has such a child.
            _toHide = Helper.GetChildByName(transform.parent.gameObject, "CostText");
        }

        public void Update()
        {
            _pe.position = Input.mousePosition;
            EventSystem.current.RaycastAll(_pe, _hits);

            if (!_isColision && _hits.Any(x => x.gameObject == gameObject))
            {
                if (animator != null && LobbyController.I != null)
                {
                    LobbyController.I.ShowRay(animator);
                }

                _toHide.SetActive(false);
                _isColision = true;
            }

            // The exit check needs this object to be absent from every hit, so overlapping UI that
            // also lies in the hits does not count as leaving.
            if (_isColision && _hits.All(x => x.gameObject != gameObject))
            {
                if (animator != null && LobbyController.I != null)
                {
                    LobbyController.I.HideRay(animator);
                }
                _toHide.SetActive(true);
                _isColision = false;
            }
        }
    }
}
