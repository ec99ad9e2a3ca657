// Stand-in for Unity's UnityEngine.UI.CanvasScaler: settings only, nothing is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        private float m_ScaleFactor = 1f;

        public float matchWidthOrHeight { get; set; }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            // Stored as given; Unity raises a value below 0.01 to 0.01.
            set { m_ScaleFactor = value; }
        }
    }
}
