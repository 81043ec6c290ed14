// Stand-in for UnityEngine.RectTransform: a UI rectangle. Anchors stay at the parent's centre and the pivot at the
// rectangle's centre (Unity's defaults), so anchoredPosition is the local x/y and the rectangle's size is sizeDelta.
namespace UnityEngine
{
    /// <summary>
    /// Size and local position hold the rectangle. offsetMin and offsetMax derive its edges from
    /// them, and setting either edge keeps the opposite one fixed: raising offsetMin.x by 10
    /// shrinks the width by 10 and moves x by 5.
    /// </summary>
    public class RectTransform : Transform
    {
        Vector2 size = new Vector2(100f, 100f);
        static readonly Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return size; } set { size = value; } }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(size, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                size -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(size, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            float x0 = -pivot.x * size.x, y0 = -pivot.y * size.y;
            float x1 = x0 + size.x, y1 = y0 + size.y;
            Matrix4x4 m = localToWorldMatrix;
            fourCornersArray[0] = m.MultiplyPoint3x4(new Vector3(x0, y0, 0f));
            fourCornersArray[1] = m.MultiplyPoint3x4(new Vector3(x0, y1, 0f));
            fourCornersArray[2] = m.MultiplyPoint3x4(new Vector3(x1, y1, 0f));
            fourCornersArray[3] = m.MultiplyPoint3x4(new Vector3(x1, y0, 0f));
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            RectTransform r = source as RectTransform;
            if (r != null) size = r.size;
        }
    }
}
