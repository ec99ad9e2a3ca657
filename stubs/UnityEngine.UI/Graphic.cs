// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: display state only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;
        protected Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        private static Material s_DefaultUI;

        /// <summary>As in Unity, a graphic without its own material reports the shared default one.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (s_DefaultUI == null)
                    s_DefaultUI = new Material { name = "Default UI Material" };
                return s_DefaultUI;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>Layout is inert here: the size is left as it is.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
