// Stand-in for Unity's UnityEngine.EventSystems.EventTrigger and EventTriggerType: a pointer click calls the callbacks
// of the entries that name it, in the entries' order.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerClick = 4
    }

    public partial class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public partial class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;

            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get { return m_Delegates; }
        }

        /// <summary>As Unity's, for a click of any mouse button.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (var entry in m_Delegates)
                if (entry.eventID == EventTriggerType.PointerClick)
                    entry.callback.Invoke(eventData);
        }
    }
}
