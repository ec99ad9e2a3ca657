// Stand-in for Unity's UnityEngine.UI.Selectable and SpriteState.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public SpriteState spriteState { get; set; }

        public Graphic targetGraphic { get; set; }

        /// <summary>Makes this object the EventSystem's selected object.</summary>
        public virtual void Select()
        {
            // Unity returns first when EventSystem.current is null or already selecting; this stub
            // has no such check.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public partial struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }

        public Sprite pressedSprite { get; set; }

        public Sprite disabledSprite { get; set; }
    }
}
