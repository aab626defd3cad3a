// Stand-in for the Unity engine: Physics2D queries and a plain fixed-step simulation (gravity, blocking, contact messages).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>
        /// Gravity is an internal field in this stub, while Unity exposes Physics2D.gravity as a
        /// public property that scripts can read and set.
        /// </summary>
        internal static Vector2 gravity = new Vector2(0f, -9.81f);
        const float ContactEps = 0.02f;
        static bool hooked;
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            PlayerLoop.physicsStep = Step;
        }

        // ---- queries (triggers are hit; a query starting inside a collider hits it at distance 0)
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, 0f, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
            Cast(start, 0f, end - start, (end - start).magnitude, layerMask).FirstOrDefault();
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, radius, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, radius, direction, distance, layerMask).ToArray();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            float a = angle * Mathf.Deg2Rad;
            var ax = new Vector2((float)Math.Cos(a), (float)Math.Sin(a));
            var half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) * 0.5f;
            return ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && c.GetShape().OverlapsBox(point, ax, new Vector2(-ax.y, ax.x), half)).ToArray();
        }

        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.sqrMagnitude > 0f ? direction / direction.magnitude : Vector2.zero;
            var hits = new List<RaycastHit2D>();
            foreach (var col in ActiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                var s = col.GetShape();
                float t = s.Sweep(origin, dir, distance, radius);
                if (t < 0f) continue;
                var at = origin + dir * t;
                hits.Add(new RaycastHit2D(col, t == 0f || radius == 0f ? at : s.Closest(at), t));
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.SceneObjects())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is Collider2D col && !col.destroyed && col.enabled) list.Add(col);
            }
            return list;
        }

        // ---- simulation
        static void Step(float dt)
        {
            var cols = ActiveColliders();
            var bodyOf = new Dictionary<Collider2D, Rigidbody2D>();
            var owned = new Dictionary<Rigidbody2D, List<Collider2D>>();
            var shapes = new Dictionary<Collider2D, Shape>();
            foreach (var c in cols)
            {
                var b = bodyOf[c] = c.attachedRigidbody;
                if (b == null) continue;
                if (!owned.TryGetValue(b, out var l)) owned[b] = l = new List<Collider2D>();
                l.Add(c);
            }
            var bodies = new List<Rigidbody2D>();
            foreach (var go in Engine.SceneObjects())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Rigidbody2D rb && !rb.destroyed) bodies.Add(rb);
            foreach (var rb in bodies) rb.Integrate(dt);
            foreach (var c in cols) shapes[c] = c.GetShape();
            foreach (var rb in bodies)
                if (rb.bodyType == RigidbodyType2D.Dynamic && owned.ContainsKey(rb)) Resolve(rb, cols, bodyOf, owned, shapes);
            Contacts(cols, bodyOf, shapes);
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return ignoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
        }

        /// <summary>
        /// A one-way platform here blocks only a body landing from above, whatever the effector's
        /// useOneWay, surfaceArc or rotationalOffset settings, which Unity reads to decide which
        /// sides block.
        /// </summary>
        static bool OneWay(Collider2D c) => c.usedByEffector && c.GetComponent<PlatformEffector2D>() is PlatformEffector2D e && e.enabled;

        // Pushes the body's solid colliders out of other solid colliders, along the axis it came in on (else the shallower one).
        static void Resolve(Rigidbody2D rb, List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> bodyOf,
            Dictionary<Rigidbody2D, List<Collider2D>> owned, Dictionary<Collider2D, Shape> shapes)
        {
            foreach (var a in owned[rb])
            {
                if (a.isTrigger) continue;
                foreach (var o in cols)
                {
                    var ob = bodyOf[o];
                    if (o.isTrigger || ob == rb) continue;
                    Shape s = shapes[a], t = shapes[o];
                    float dx = s.h.x + t.h.x - Math.Abs(s.c.x - t.c.x), dy = s.h.y + t.h.y - Math.Abs(s.c.y - t.c.y);
                    if (dx <= 1e-4f || dy <= 1e-4f || Ignored(a, o)) continue;
                    Vector2 pmin = s.min - rb.moved, pmax = s.max - rb.moved;
                    bool wasAbove = pmin.y >= t.max.y - ContactEps;
                    bool sepY = wasAbove || pmax.y <= t.min.y + ContactEps;
                    bool sepX = pmin.x >= t.max.x - ContactEps || pmax.x <= t.min.x + ContactEps;
                    bool alongY = sepY != sepX ? sepY : dy <= dx;
                    var push = alongY ? new Vector2(0f, s.c.y >= t.c.y ? dy : -dy) : new Vector2(s.c.x >= t.c.x ? dx : -dx, 0f);
                    if (OneWay(o) && !(alongY && push.y > 0f && wasAbove && rb.velocity.y <= 0f)) continue;
                    if (ob != null && ob.bodyType == RigidbodyType2D.Dynamic)
                    {
                        // Two dynamic bodies split the overlap equally here, whatever their
                        // masses, unlike Unity, whose solver moves the lighter body more.
                        push *= 0.5f;
                        Move(ob, -push, owned, shapes);
                    }
                    Move(rb, push, owned, shapes);
                }
            }
        }

        static void Move(Rigidbody2D rb, Vector2 push, Dictionary<Rigidbody2D, List<Collider2D>> owned, Dictionary<Collider2D, Shape> shapes)
        {
            rb.transform.position += (Vector3)push;
            rb.velocity = Stop(rb.velocity, push);
            if (owned.TryGetValue(rb, out var l))
                foreach (var c in l) shapes[c] = c.GetShape();
        }

        static Vector2 Stop(Vector2 v, Vector2 push)
        {
            // Only the velocity part heading against the push is zeroed, so contacts here add no
            // friction, unlike Unity, where the colliders' material friction slows a sliding body.
            if (push.x * v.x < 0f) v.x = 0f;
            if (push.y * v.y < 0f) v.y = 0f;
            return v;
        }

        // Tracks touching pairs and sends Enter / Stay (triggers) / Exit messages.
        static void Contacts(List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> bodyOf, Dictionary<Collider2D, Shape> shapes)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < cols.Count; i++)
            {
                var a = cols[i]; var ba = bodyOf[a];
                bool aMoves = ba != null && ba.bodyType != RigidbodyType2D.Static;
                for (int j = 0; j < cols.Count; j++)
                {
                    var b = cols[j]; var bb = bodyOf[b];
                    bool bMoves = bb != null && bb.bodyType != RigidbodyType2D.Static;
                    if (i == j || !aMoves || (bMoves && j < i) || (ba != null && ba == bb) || Ignored(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ba.bodyType != RigidbodyType2D.Dynamic && (bb == null || bb.bodyType != RigidbodyType2D.Dynamic)) continue;
                    Shape sa = shapes[a], sb = shapes[b];
                    if (!Shape.Touch(sa, sb, trigger ? 0f : ContactEps)) continue;
                    if (!trigger && (OneWay(b) && sa.min.y < sb.max.y - ContactEps || OneWay(a) && sb.min.y < sa.max.y - ContactEps)) continue;
                    now[a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a)] = trigger;
                }
            }
            var before = touching;
            touching = now;
            foreach (var p in now)
                if (!before.ContainsKey(p.Key)) Notify(p.Key, p.Value, p.Value ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                else if (p.Value) Notify(p.Key, true, "OnTriggerStay2D");
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) Notify(p.Key, p.Value, p.Value ? "OnTriggerExit2D" : "OnCollisionExit2D");
        }

        static void Notify((Collider2D a, Collider2D b) pair, bool trigger, string message)
        {
            Send(pair.a, pair.b, trigger, message);
            Send(pair.b, pair.a, trigger, message);
        }

        static void Send(Collider2D self, Collider2D other, bool trigger, string message)
        {
            if (self == null || (object)other.gameObject == null) return;
            var otherBody = other.attachedRigidbody;
            object arg = trigger ? (object)other : new Collision2D(other, otherBody);
            var body = self.attachedRigidbody;
            Messages.Send(self.gameObject, message, arg);
            if (body != null && body.gameObject != self.gameObject) Messages.Send(body.gameObject, message, arg);
        }
    }
}
