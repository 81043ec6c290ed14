// Stand-in for UnityEngine.UI.Button: a pointer click invokes onClick when the button is interactable and active.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked()) onClick.Invoke();
        }
    }
}
