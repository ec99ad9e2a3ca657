// Stand-in for Unity's UnityEngine.UI.ToggleGroup: of the toggles given to it (Toggle.group) one is on at a time; the one
// turned on turns the others off, and the one that is on stays on when it is turned off (no switching off).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ToggleGroup : UIBehaviour
    {
        private List<Toggle> m_Toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in m_Toggles.ToArray())
                if (other != toggle)
                    other.isOn = false;
        }
    }
}
