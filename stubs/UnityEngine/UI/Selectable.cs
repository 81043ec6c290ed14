// Stand-in for UnityEngine.UI.Selectable and Navigation: interactable state, explicit neighbours, selection.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; }

        // Active, enabled and interactable: what Unity requires before a click does anything.
        protected bool CanBeClicked()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
