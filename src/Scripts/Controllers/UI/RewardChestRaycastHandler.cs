/*
 * Checks every frame whether the mouse is over this object by raycasting the UI at the cursor
 * position. On each change it calls TooltipTarget enter or exit once, with null event data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class RewardChestRaycastHandler : MonoBehaviour
    {
        public TooltipTarget TooltipTarget;
        private bool _isColision = false;
        private PointerEventData _pe;
        private List<RaycastResult> _hits;

        public void Awake()
        {
            _hits = new List<RaycastResult>();
            // Created once and reused every frame, so EventSystem.current must already exist when
            // Awake runs.
            _pe = new PointerEventData(EventSystem.current);
        }

        private void Update()
        {
            _pe.position = Input.mousePosition;
            EventSystem.current.RaycastAll(_pe, _hits);
            // Only a hit on this exact object counts, not a hit on its children. The flag makes
            // enter fire on the transition, not on every frame.
            if (!_isColision && _hits.Any(x => x.gameObject == gameObject))
            {
                this.TooltipTarget.OnPointerEnter(null);
                _isColision = true;
            }

            // Exit fires once, on the first frame in which no hit is this object.
            if (_isColision && _hits.All(x => x.gameObject != gameObject))
            {
                this.TooltipTarget.OnPointerExit(null);
                _isColision = false;
            }
        }
    }
}
