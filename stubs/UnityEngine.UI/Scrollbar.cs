// Stand-in for Unity's UnityEngine.UI.Scrollbar: value kept in 0..1, snapped to numberOfSteps, changes fire onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        public partial class ScrollEvent : UnityEvent<float>
        {
        }

        private float m_Value;
        private float m_Size = 0.2f;
        private int m_NumberOfSteps;
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get; set; }

        /// <summary>With more than one step, the value read back is the nearest step.</summary>
        public float value
        {
            get
            {
                float val = m_Value;
                if (m_NumberOfSteps > 1)
                    val = (float)System.Math.Round(val * (m_NumberOfSteps - 1), System.MidpointRounding.ToEven) / (m_NumberOfSteps - 1);
                return val;
            }
            set { Set(value); }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Clamp01(value); }
        }

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set
            {
                if (m_NumberOfSteps == value)
                    return;
                m_NumberOfSteps = value;
                Set(m_Value);
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private void Set(float input)
        {
            float currentValue = m_Value;
            m_Value = Clamp01(input);
            if (currentValue == value)
                return;
            m_OnValueChanged.Invoke(value);
        }

        private static float Clamp01(float v)
        {
            if (v < 0f)
                return 0f;
            if (v > 1f)
                return 1f;
            return v;
        }
    }
}
