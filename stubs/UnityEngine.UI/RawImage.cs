// Stand-in for Unity's UnityEngine.UI.RawImage.
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get; set; }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }
}
