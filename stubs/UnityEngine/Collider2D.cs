// Stand-in for UnityEngine's 2D colliders: circle and box shapes (offset, scaled by the transform's lossy scale,
// rotation ignored). The engine sends OnTriggerEnter2D to both objects when two colliders begin to overlap.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        // Half extents of the shape in world units (a circle gives its radius twice).
        internal virtual Vector2 HalfExtents { get { return Vector2.zero; } }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            Vector2 pa = a.WorldCenter, pb = b.WorldCenter;
            Vector2 ha = a.HalfExtents, hb = b.HalfExtents;
            if (ca != null && cb != null)
            {
                float r = ha.x + hb.x;
                Vector2 d = pa - pb;
                return d.x * d.x + d.y * d.y <= r * r;
            }
            if (ca != null || cb != null)
            {
                // circle against box: nearest point of the box to the circle's centre
                Vector2 pc = ca != null ? pa : pb, pbox = ca != null ? pb : pa;
                float r = ca != null ? ha.x : hb.x;
                Vector2 h = ca != null ? hb : ha;
                float nx = Math.Max(pbox.x - h.x, Math.Min(pc.x, pbox.x + h.x));
                float ny = Math.Max(pbox.y - h.y, Math.Min(pc.y, pbox.y + h.y));
                float dx = pc.x - nx, dy = pc.y - ny;
                return dx * dx + dy * dy <= r * r;
            }
            return Math.Abs(pa.x - pb.x) <= ha.x + hb.x && Math.Abs(pa.y - pb.y) <= ha.y + hb.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
            }
        }
    }
}
