// Stand-in for Unity's UnityEngine.UI.Slider (default range 0..1).
namespace UnityEngine.UI
{
    public partial class Slider : Selectable
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            // The range is fixed at 0..1 and no event fires; Unity clamps to minValue..maxValue
            // and fires onValueChanged.
            set { m_Value = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
