// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: selection only; no input, raycasts hit nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_CurrentSelected;

        /// <summary>
        /// The last enabled EventSystem. A Unity UI scene always holds one; when no scene object
        /// provides it, one is made here on first use, as the scene would have had.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        void OnEnable()
        {
            s_Current = this;
        }

        void OnDisable()
        {
            if (s_Current == this)
                s_Current = null;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        /// <summary>There is no screen here, so a raycast hits nothing: the list is left empty.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
