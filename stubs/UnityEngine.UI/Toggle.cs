// Stand-in for Unity's UnityEngine.UI.Toggle: setting isOn to a new value fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Toggle : Selectable
    {
        public partial class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
