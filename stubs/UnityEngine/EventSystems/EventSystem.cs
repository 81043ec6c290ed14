// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection and its select/deselect events.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this) current = null;
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            BaseEventData data = new BaseEventData();
            GameObject old = currentSelectedGameObject;
            if (old != null)
                foreach (IDeselectHandler h in old.transform.GetComponents<IDeselectHandler>())
                    if (Receives(h)) h.OnDeselect(data);
            currentSelectedGameObject = selected;
            if (selected != null)
            {
                // Logs every selection change to standard output, which Unity's EventSystem does
                // not do.
                Debug.Log("EventSystem: selected " + selected.name);
                foreach (ISelectHandler h in selected.transform.GetComponents<ISelectHandler>())
                    if (Receives(h)) h.OnSelect(data);
            }
        }

        // As in Unity, events go to components of active objects, and only to enabled behaviours.
        static bool Receives(object handler)
        {
            Component c = (Component)handler;
            Behaviour b = c as Behaviour;
            return c.gameObject.activeInHierarchy && (b == null || b.enabled);
        }
    }
}
