// Stand-in for UnityEngine.UI.Toggle: isOn, onValueChanged on each change, a click flips it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // No ToggleGroup is consulted here, unlike Unity's Toggle.
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked()) isOn = !isOn;
        }
    }
}
