// Stand-in for UnityEngine.GameObject: a named node with a Transform and components, active or not.
// `new GameObject(name)` gets a Transform; AddComponent<RectTransform>() (or `new GameObject(name, typeof(RectTransform))`)
// swaps it for a RectTransform keeping parent, children and local values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.ObjectCreated(this);
            transformRef = new Transform();
            transformRef.gameObjectRef = this;
            components.Add(transformRef);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return transformRef; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reports false here, unlike Unity, where reading a property of
                // a destroyed GameObject throws a MissingReferenceException.
                if (destroyed || !activeSelfFlag) return false;
                Transform p = transformRef.parentRef;
                return p == null || p.gameObjectRef.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (before != activeInHierarchy) Engine.ActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Adds the [RequireComponent] types first (concrete ones; interfaces and abstract types are skipped).
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformRef;
            if (componentType == typeof(RectTransform))
            {
                if (!(transformRef is RectTransform)) transformRef.ReplaceWith(new RectTransform());
                return transformRef;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0.IsInterface || rc.m_Type0.IsAbstract) continue;
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            }
            // [DisallowMultipleComponent] is not checked, so a second component of such a type is
            // added, unlike Unity, which refuses it and logs an error.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        // This object first, then its children depth-first.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in go.transformRef.children)
                Collect(child.gameObjectRef, includeInactive, found);
        }

        // This object first, then its parents; active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                if (!t.gameObjectRef.activeInHierarchy) continue;
                T c = t.gameObjectRef.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
    }
}
