// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent/child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentRef == null ? localPos : parentRef.localToWorldMatrix.MultiplyPoint3x4(localPos); }
            set { localPos = parentRef == null ? value : parentRef.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
            set { localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies local scales only and ignores rotations, unlike Unity, whose lossyScale comes
        /// from the world matrix with parent rotations included.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScl;
                for (Transform p = parentRef; p != null; p = p.parentRef)
                    s = new Vector3(s.x * p.localScl.x, s.y * p.localScl.y, s.z * p.localScl.z);
                return s;
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentRef == null ? local : parentRef.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        /// <summary>
        /// Getter only here; Unity's parent also has a setter, which acts as SetParent with
        /// worldPositionStays true.
        /// </summary>
        public Transform parent
        {
            get { return parentRef; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Unity also offers SetParent with one argument (world position kept); only this form
        /// exists here.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentRef) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scl = lossyScale;
            bool wasActive = gameObjectRef.activeInHierarchy;
            if (parentRef != null) parentRef.children.Remove(this);
            parentRef = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
            }
            if (wasActive != gameObjectRef.activeInHierarchy) Engine.ActivationChanged(gameObjectRef);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        // Copies the local values (Instantiate).
        internal virtual void CopyFrom(Transform source)
        {
            localPos = source.localPos;
            localRot = source.localRot;
            localScl = source.localScl;
        }

        // AddComponent<RectTransform>: the new transform takes this one's place in the object and in the tree.
        internal void ReplaceWith(Transform replacement)
        {
            GameObject go = gameObjectRef;
            replacement.gameObjectRef = go;
            replacement.CopyFrom(this);
            replacement.parentRef = parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = replacement;
            foreach (Transform child in children)
            {
                child.parentRef = replacement;
                replacement.children.Add(child);
            }
            children.Clear();
            go.components[go.components.IndexOf(this)] = replacement;
            go.transformRef = replacement;
            destroyed = true;
        }
    }
}
