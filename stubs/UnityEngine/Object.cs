// Stand-in for UnityEngine.Object: names, instance ids, destroy (deferred), Unity's null semantics, Instantiate and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;

        int instanceId;
        string objectName = "";
        internal bool destroyed;       // really destroyed: compares equal to null from now on
        internal bool destroyPending;  // Destroy was called; it happens at the end of the frame

        public Object() { instanceId = nextId++; }

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null) return c.gameObjectRef != null ? c.gameObjectRef.name : objectName;
                return objectName;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.gameObjectRef != null) c.gameObjectRef.name = value;
                else objectName = value;
            }
        }

        public int GetInstanceID() { return instanceId; }

        /// <summary>
        /// Only the immediate form exists here; Unity also has Destroy(obj, t), which delays the
        /// destroy by t seconds.
        /// </summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        public static T Instantiate<T>(T original) where T : Object { return Cloner.Instantiate(original); }

        public static T FindObjectOfType<T>()
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Active objects only (disabled components on active objects count, as in Unity).
        public static T[] FindObjectsOfType<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) found.Add((T)(object)go);
                foreach (Component c in go.components)
                    if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        internal void NewInstanceId() { instanceId = nextId++; }

        internal Object MemberwiseCopy() { return (Object)MemberwiseClone(); }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            Object o = other as Object;
            return (object)o != null && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
    }
}
