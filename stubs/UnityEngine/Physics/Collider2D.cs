// Stand-in for the Unity engine: 2D colliders (axis-aligned box and circle shapes), contacts and hits.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Collider2D() { Physics2D.Hook(); }

        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => gameObject == null ? null : GetComponentInParent<Rigidbody2D>();
        public Bounds bounds
        {
            get
            {
                var s = GetShape();
                return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), new Vector3(s.h.x * 2f, s.h.y * 2f, 0f));
            }
        }

        internal Vector2 WorldCenter => transform.TransformPoint(offset);
        internal abstract Shape GetShape();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Shape GetShape()
        {
            var s = transform.lossyScale;
            // Rotation is ignored here, so the box stays axis-aligned in world space. Unity's
            // BoxCollider2D turns with its transform.
            return new Shape { c = WorldCenter, h = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape GetShape()
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Shape { c = WorldCenter, h = new Vector2(r, r), r = r, circle = true };
        }
    }

    // Marks a collider with usedByEffector as a one-way platform: it only blocks bodies coming down from above.
    public class PlatformEffector2D : Behaviour { }

    public class Collision2D
    {
        readonly Rigidbody2D body;
        internal Collision2D(Collider2D collider, Rigidbody2D body) { this.collider = collider; this.body = body; }
        public Collider2D collider { get; }
        public GameObject gameObject => body != null ? body.gameObject : collider.gameObject;
    }

    public struct RaycastHit2D
    {
        Collider2D hitCollider;
        internal float distance;
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { hitCollider = collider; this.point = point; this.distance = distance; }
        public Collider2D collider => hitCollider;
        public Vector2 point { get; }
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                var body = hitCollider.attachedRigidbody;
                return body != null ? body.transform : hitCollider.transform;
            }
        }
        public static implicit operator bool(RaycastHit2D hit) => hit.hitCollider != null;
    }

    // A world-space shape: an axis-aligned box (centre c, half size h) or a circle (centre c, radius r; h = (r, r)).
    internal struct Shape
    {
        public Vector2 c, h;
        public float r;
        public bool circle;
        public Vector2 min => c - h;
        public Vector2 max => c + h;

        public Vector2 Closest(Vector2 p)
        {
            if (!circle) return new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
            var d = p - c;
            float m = d.magnitude;
            return m <= r ? p : c + d * (r / m);
        }

        // True when the shapes overlap or are closer than eps.
        public static bool Touch(Shape a, Shape b, float eps)
        {
            if (a.circle && b.circle) return (a.c - b.c).magnitude < a.r + b.r + eps;
            if (a.circle || b.circle)
            {
                var box = a.circle ? b : a; var cir = a.circle ? a : b;
                return (box.Closest(cir.c) - cir.c).magnitude < cir.r + eps;
            }
            return Math.Abs(a.c.x - b.c.x) < a.h.x + b.h.x + eps && Math.Abs(a.c.y - b.c.y) < a.h.y + b.h.y + eps;
        }

        // Overlap with a box of centre p and half size hb whose local x and y axes are ax and ay.
        public bool OverlapsBox(Vector2 p, Vector2 ax, Vector2 ay, Vector2 hb)
        {
            var d = c - p;
            var local = new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay));
            if (circle) return (local - new Vector2(Mathf.Clamp(local.x, -hb.x, hb.x), Mathf.Clamp(local.y, -hb.y, hb.y))).magnitude < r;
            if (Math.Abs(d.x) >= h.x + hb.x * Math.Abs(ax.x) + hb.y * Math.Abs(ay.x)) return false;
            if (Math.Abs(d.y) >= h.y + hb.x * Math.Abs(ax.y) + hb.y * Math.Abs(ay.y)) return false;
            if (Math.Abs(local.x) >= hb.x + h.x * Math.Abs(ax.x) + h.y * Math.Abs(ax.y)) return false;
            return Math.Abs(local.y) < hb.y + h.x * Math.Abs(ay.x) + h.y * Math.Abs(ay.y);
        }

        // Distance along unit dir (within max) at which a circle of radius rad swept from o first touches this shape; -1 if never.
        public float Sweep(Vector2 o, Vector2 dir, float max, float rad)
        {
            if (Touch(this, new Shape { c = o, h = new Vector2(rad, rad), r = rad, circle = true }, 0f) || (rad == 0f && !circle && Inside(o)))
                return 0f;
            if (dir.x == 0f && dir.y == 0f || max <= 0f) return -1f;
            float best = float.PositiveInfinity;
            if (circle) best = RayCircle(o, dir, c, r + rad);
            else
            {
                best = Math.Min(RayBox(o, dir, c, h + new Vector2(rad, 0f)), RayBox(o, dir, c, h + new Vector2(0f, rad)));
                if (rad > 0f)
                    for (int i = 0; i < 4; i++)
                        best = Math.Min(best, RayCircle(o, dir, c + new Vector2(i % 2 == 0 ? -h.x : h.x, i < 2 ? -h.y : h.y), rad));
            }
            return best <= max ? best : -1f;
        }

        bool Inside(Vector2 p) => Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;

        static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
        {
            float t0 = 0f, t1 = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return float.PositiveInfinity; continue; }
                float a = (lo - oi) / di, b = (hi - oi) / di;
                if (a > b) { var t = a; a = b; b = t; }
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return float.PositiveInfinity;
            }
            return t0;
        }

        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            var m = o - c;
            float b = Vector2.Dot(m, d), q = Vector2.Dot(m, m) - r * r;
            if (q > 0f && b > 0f) return float.PositiveInfinity;
            float disc = b * b - q;
            if (disc < 0f) return float.PositiveInfinity;
            return Math.Max(0f, -b - (float)Math.Sqrt(disc));
        }
    }
}
