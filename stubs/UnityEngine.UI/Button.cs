// Stand-in for Unity's UnityEngine.UI.Button: onClick stores and invokes listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// As a Unity left click: the button is selected (Unity does that on pointer down) and,
        /// when it is active and interactable, onClick is invoked.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!isActiveAndEnabled || !interactable)
                return;
            Select();
            m_OnClick.Invoke();
        }
    }
}
