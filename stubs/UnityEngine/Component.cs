// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject; Behaviour adds `enabled`.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }

        public Transform transform { get { return gameObjectRef.transform; } }

        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set, changing the GameObject's tag.
        /// </summary>
        public string tag
        {
            get { return gameObjectRef.tag; }
        }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>
        /// Unity also offers overloads without options; only these two exist here.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Turning a MonoBehaviour on or off on an active object calls OnEnable / OnDisable.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}
