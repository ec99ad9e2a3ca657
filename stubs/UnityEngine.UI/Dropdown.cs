// Stand-in for Unity's UnityEngine.UI.Dropdown: an option list and the chosen index.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class Dropdown : Selectable
    {
        public partial class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private readonly List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
        }

        /// <summary>Kept within the option list, as in Unity.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = value;
                if (v > m_Options.Count - 1)
                    v = m_Options.Count - 1;
                if (v < 0)
                    v = 0;
                // No change event follows, unlike Unity's Dropdown, whose value setter invokes
                // onValueChanged when the value changes.
                m_Value = v;
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }
}
