// Stand-in for Unity's 2D physics (UnityEngine: Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D,
// Collision2D, Physics2D), written for this project's player: bodies move by velocity and gravity, overlaps
// send OnTriggerEnter2D to both sides once, a dynamic body meeting a solid collider is pushed out, bounces
// and both sides get OnCollisionEnter2D. Boxes are axis-aligned (rotation ignored).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps bodies and colliders in static lists. Each Step moves every awake body, then tests
    /// each pair of live colliders once and pushes dynamic bodies apart. It queues enter messages
    /// for pairs that were not touching in the previous step and sends them only after every pair
    /// is tested. No Exit or Stay message is ever sent, unlike Unity, which sends both.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] internal bool m_asleep;
        [NonSerialized] float m_stillTime;
        [NonSerialized] Vector2 m_velocity;
        RigidbodyType2D m_bodyType;
        public float gravityScale = 1;
        public bool simulated = true;

        public Vector2 velocity
        {
            get => m_velocity;
            set { m_velocity = value; if (value.sqrMagnitude > 0) m_asleep = false; }
        }
        public RigidbodyType2D bodyType { get => m_bodyType; set { m_bodyType = value; if (value == RigidbodyType2D.Static) m_velocity = Vector2.zero; m_asleep = false; } }
        public bool isKinematic { get => m_bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
        public void Sleep() { m_asleep = true; m_velocity = Vector2.zero; }
        public void WakeUp() { m_asleep = false; m_stillTime = 0; }
        public bool IsSleeping() => m_asleep;

        internal bool Active => simulated && !m_destroyed && m_go.activeInHierarchy;
        internal bool Dynamic => m_bodyType == RigidbodyType2D.Dynamic;
        internal override void OnAttach() => Physics2D.s_bodies.Add(this);
        internal override void OnDetach() => Physics2D.s_bodies.Remove(this);

        internal void Integrate(float dt)
        {
            if (!Active || m_asleep || m_bodyType == RigidbodyType2D.Static || dt <= 0) return;
            if (Dynamic) m_velocity += Physics2D.gravity * gravityScale * dt;
            var p = transform.position;
            transform.position = new Vector3(p.x + m_velocity.x * dt, p.y + m_velocity.y * dt, p.z);
            // Box2D puts a resting dynamic body to sleep after half a second below its speed tolerance.
            if (Dynamic && m_velocity.sqrMagnitude < 0.0001f) { if ((m_stillTime += dt) >= 0.5f) Sleep(); }
            else m_stillTime = 0;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Internal in this stub, unlike Unity, where attachedRigidbody is a public property of
        /// Collider2D.
        /// </summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.m_parent) { var rb = t.m_go.GetComponent<Rigidbody2D>(); if (rb != null) return rb; }
                return null;
            }
        }
        internal bool Live => enabled && !m_destroyed && m_go.activeInHierarchy;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal override void OnAttach() => Physics2D.s_colliders.Add(this);
        internal override void OnDetach() => Physics2D.s_colliders.Remove(this);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 WorldHalf { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    /// <summary>
    /// Carries only the other collider, unlike Unity's Collision2D, which also reports the
    /// contacts, the rigidbodies and the relative velocity.
    /// </summary>
    public sealed class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly List<Rigidbody2D> s_bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();
        const float Skin = 0.01f;

        // Part of the project's physics settings (the layer collision matrix); all layers collide by default.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var k = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_ignoredLayers.Add(k); else s_ignoredLayers.Remove(k);
        }
        internal static bool GetIgnoreLayerCollision(int layer1, int layer2) => s_ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static void Clear() { s_bodies.Clear(); s_colliders.Clear(); s_touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (var rb in s_bodies.ToArray()) rb.Integrate(dt);

            var cols = s_colliders.Where(c => c.Live).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<(Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = bodies[i] != null && bodies[i].Active ? bodies[i] : null, rb = bodies[j] != null && bodies[j].Active ? bodies[j] : null;
                    if (bodies[i] != null && ra == null || bodies[j] != null && rb == null) continue; // not simulated
                    if (ra == null && rb == null || ra == rb) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool aDyn = ra != null && ra.Dynamic, bDyn = rb != null && rb.Dynamic;
                    if (!trigger && !aDyn && !bDyn) continue; // kinematic and static bodies pass through each other
                    if (!Overlap(a, b, out var normal, out var depth)) continue;
                    var key = (a, b);
                    if (depth < -Skin) continue;
                    if (depth < 0 && !(s_touching.Contains(key) && !trigger)) continue;
                    now.Add(key);
                    if (!trigger && depth > 0)
                    {
                        // A sleeping body only moves when an awake dynamic one pushes it (and then wakes).
                        bool aAwake = aDyn && !ra.m_asleep, bAwake = bDyn && !rb.m_asleep;
                        if (aAwake || bAwake)
                        {
                            if (aDyn && !aAwake) ra.WakeUp();
                            if (bDyn && !bAwake) rb.WakeUp();
                            Resolve(ra, rb, aDyn, bDyn, normal, depth);
                        }
                    }
                    if (!s_touching.Contains(key)) events.Add((a, b, trigger));
                }
            s_touching = now;

            foreach (var (a, b, trigger) in events)
            {
                if (!a.Live || !b.Live) continue;
                if (trigger) { Notify(a, "OnTriggerEnter2D", b); if (a.Live && b.Live) Notify(b, "OnTriggerEnter2D", a); }
                else
                {
                    Notify(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    if (a.Live && b.Live) Notify(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        // The message goes to the collider's object and, when the body sits on another object, to the body's too.
        static void Notify(Collider2D self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_destroyed && go.activeInHierarchy) Engine.Send(mb, message, arg);
        }

        /// <summary>
        /// Ignores mass and material. Two dynamic bodies share the push equally and swap their
        /// normal speeds, and a body hitting a fixed one bounces back at full speed. Unity instead
        /// weighs the push by mass and bounces by the material's bounciness, which is zero by
        /// default.
        /// </summary>
        static void Resolve(Rigidbody2D ra, Rigidbody2D rb, bool aDyn, bool bDyn, Vector2 n, float depth)
        {
            // n points from b towards a.
            if (aDyn && bDyn)
            {
                Move(ra, n * (depth / 2)); Move(rb, -n * (depth / 2));
                float va = Vector2.Dot(ra.velocity, n), vb = Vector2.Dot(rb.velocity, n);
                if (va - vb < 0) { ra.velocity += n * (vb - va); rb.velocity += n * (va - vb); }
            }
            else if (aDyn) { Move(ra, n * depth); Reflect(ra, n); }
            else if (bDyn) { Move(rb, -n * depth); Reflect(rb, -n); }
        }
        static void Move(Rigidbody2D r, Vector2 d) { var p = r.transform.position; r.transform.position = new Vector3(p.x + d.x, p.y + d.y, p.z); }
        static void Reflect(Rigidbody2D r, Vector2 n) { float v = Vector2.Dot(r.velocity, n); if (v < 0) r.velocity -= n * (2 * v); }

        // Penetration depth (negative: gap) and the normal pointing from b to a.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 n, out float depth)
        {
            n = Vector2.up; depth = -1;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                var d = ca.Center - cb.Center; float dist = d.magnitude;
                depth = ca.WorldRadius + cb.WorldRadius - dist;
                n = dist > 1e-6f ? d / dist : Vector2.up;
                return true;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2 d = ba.Center - bb.Center, h = ba.WorldHalf + bb.WorldHalf;
                float px = h.x - Math.Abs(d.x), py = h.y - Math.Abs(d.y);
                if (px < py) { depth = px; n = new Vector2(d.x >= 0 ? 1 : -1, 0); }
                else { depth = py; n = new Vector2(0, d.y >= 0 ? 1 : -1); }
                if (px < 0 && py < 0) depth = -(float)Math.Sqrt(px * px + py * py);
                else depth = Math.Min(px, py);
                return true;
            }
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return CircleBox(c1, b1, out n, out depth);
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2) { bool r = CircleBox(c2, b2, out n, out depth); n = -n; return r; }
            return false;
        }

        static bool CircleBox(CircleCollider2D c, BoxCollider2D b, out Vector2 n, out float depth)
        {
            Vector2 cc = c.Center, bc = b.Center, h = b.WorldHalf, d = cc - bc;
            float r = c.WorldRadius;
            if (Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y)
            {
                float px = h.x - Math.Abs(d.x), py = h.y - Math.Abs(d.y);
                if (px < py) { n = new Vector2(d.x >= 0 ? 1 : -1, 0); depth = px + r; }
                else { n = new Vector2(0, d.y >= 0 ? 1 : -1); depth = py + r; }
                return true;
            }
            var closest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            var diff = d - closest; float dist = diff.magnitude;
            n = dist > 1e-6f ? diff / dist : Vector2.up;
            depth = r - dist;
            return true;
        }
    }
}
