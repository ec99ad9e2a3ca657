// Stand-in for Unity's UnityEngine.UI.InputField: the text is kept; it has focus while it is the selected object.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable, IPointerClickHandler
    {
        public partial class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        private int m_CharacterLimit;
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        /// <summary>Longer text is cut to characterLimit when one is set, as in Unity.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string val = value ?? string.Empty;
                if (m_CharacterLimit > 0 && val.Length > m_CharacterLimit)
                    val = val.Substring(0, m_CharacterLimit);
                m_Text = val;
            }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = value < 0 ? 0 : value;
                text = m_Text;
            }
        }

        public Text textComponent { get; set; }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public bool isFocused
        {
            get { return isActiveAndEnabled && EventSystem.current.currentSelectedGameObject == gameObject; }
        }

        /// <summary>A left click selects the field, which gives it focus.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!isActiveAndEnabled || !interactable)
                return;
            Select();
        }
    }
}
