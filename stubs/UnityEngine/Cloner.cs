// Stand-in for UnityEngine's Instantiate: copies an object tree the way Unity serializes it.
// Copied: public and [SerializeField] instance fields (inherited ones too; not [NonSerialized], readonly or const);
// [Serializable] plain classes, arrays and List<T> deep; references to Objects inside the copied tree point to the
// copies, others stay. Other fields keep the values the copy's constructor gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if ((object)go == null && (object)comp == null)
            {
                Object copy = original.MemberwiseCopy();
                copy.NewInstanceId();
                copy.destroyed = false;
                copy.destroyPending = false;
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            GameObject source = (object)go != null ? go : comp.gameObjectRef;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = null;
            Engine.Building(() =>
            {
                root = CopyTree(source, null, map);
                root.name = source.name + "(Clone)";
                if (source.transformRef.parentRef != null)
                {
                    root.transformRef.localPosition = source.transformRef.position;
                    root.transformRef.localRotation = source.transformRef.rotation;
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g;
            if (src.transformRef is RectTransform) g.AddComponent<RectTransform>();
            g.transformRef.CopyFrom(src.transformRef);
            map[src.transformRef] = g.transformRef;
            if (parent != null)
            {
                g.transformRef.parentRef = parent;
                parent.children.Add(g.transformRef);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = g;
                Behaviour b = copy as Behaviour;
                if (b != null) b.enabledFlag = ((Behaviour)c).enabledFlag;
                g.components.Add(copy);
                map[c] = copy;
                Engine.ComponentAdded(copy);
            }
            foreach (Transform child in src.transformRef.children)
                CopyTree(child.gameObjectRef, g.transformRef, map);
            return g;
        }

        static bool EngineType(Type t)
        {
            return t == typeof(object) || t == typeof(MonoBehaviour) || t == typeof(Behaviour)
                || t == typeof(Component) || t == typeof(Object);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && !EngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object value;
                    if (CopyValue(f.GetValue(src), map, depth, out value)) f.SetValue(dst, value);
                }
            }
        }

        // False when Unity would not serialize the value (the copy keeps its own).
        static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null field stays null in the copy; Unity instead gives a null field of a
            // [Serializable] class a new instance.
            if (v == null) return true;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            Type vt = v.GetType();
            // Every struct is copied whole here, private fields included; Unity copies only
            // built-in or [Serializable] structs, and those by their serialized fields.
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
            Delegate call = v as Delegate;
            if (call != null)
            {
                // Unlike Unity, which serializes no delegates, a delegate aimed at an Object
                // inside the copied tree is rebound to that Object's copy; any other delegate
                // leaves the copy's own value.
                Object target = call.Target as Object;
                Object mapped;
                if ((object)target == null || !map.TryGetValue(target, out mapped)) return false;
                result = Delegate.CreateDelegate(vt, mapped, call.Method);
                return true;
            }
            if (depth >= MaxDepth) return false;
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    // An element Unity would not serialize is not left out here but stays shared
                    // with the original, and nested or multidimensional arrays are copied too.
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out e) ? e : a.GetValue(i), i);
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)v;
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in list)
                {
                    object e;
                    copy.Add(CopyValue(item, map, depth + 1, out e) ? e : item);
                }
                result = copy;
                return true;
            }
            if (!vt.IsDefined(typeof(SerializableAttribute), false)) return false;
            object instance = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true)
                : RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(v, instance, vt, map, depth + 1);
            result = instance;
            return true;
        }
    }
}
