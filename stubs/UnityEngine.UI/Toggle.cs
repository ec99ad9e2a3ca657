// Stand-in for Unity's UnityEngine.UI.Toggle: setting isOn to a new value fires onValueChanged; in a ToggleGroup
// the toggle turned on turns the others off first, and the one that is on stays on.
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

        private ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (m_Group != null && (m_IsOn || !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group == null)
                    return;
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                    m_Group.NotifyToggleOn(this);
            }
        }
    }
}
