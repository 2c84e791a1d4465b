// Stand-in for the Unity engine: plain 2D physics (circles and boxes; a moving body is only pushed out of
// a still solid collider and bounces off it), contacts and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A plain 2D physics step: each body moves by its velocity, or to a MovePosition target, then
    /// every pair of enabled colliders on different objects and unignored layers is tested for
    /// overlap. A dynamic solid body is pushed out of a static or bodiless solid collider, and each
    /// pair that newly overlaps gets an Enter message. Particle systems then age and emit, and
    /// colliders their particles touch are told of the hit. Casts and overlap queries read the same
    /// cached collider list.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        [NonSerialized] internal Vector2? moveTo;

        public void MovePosition(Vector2 position) => moveTo = position;
        public void AddRelativeForce(Vector2 force) => velocity += (Vector2)(transform.rotation * force) / mass * Time.deltaTime;
        /// <summary>
        /// The position is ignored: no turn is given, while Unity also spins the body when the
        /// force is applied off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => velocity += force / mass * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // a circle at the object's position
        internal virtual float Radius => Mathf.Max(transform.localScale.x, transform.localScale.y) / 2f;
        // how far a point is from the shape's edge, less than 0 inside
        internal virtual float Distance(Vector2 point) => (point - (Vector2)transform.position).magnitude - Radius;
        internal bool Touches(Vector2 point, float radius) => Distance(point) < radius;
    }

    // an axis-aligned box of the object's scale
    public class BoxCollider2D : Collider2D
    {
        internal override float Distance(Vector2 point)
        {
            float dx = Math.Abs(point.x - transform.position.x) - transform.localScale.x / 2f;
            float dy = Math.Abs(point.y - transform.position.y) - transform.localScale.y / 2f;
            return new Vector2(Mathf.Max(dx, 0f), Mathf.Max(dy, 0f)).magnitude + Mathf.Min(Mathf.Max(dx, dy), 0f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius * Mathf.Max(transform.localScale.x, transform.localScale.y);
    }

    /// <summary>
    /// No points are kept: the shape is the base class's circle from the scale, while Unity
    /// collides with the polygon's own outline.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        // the enabled colliders, kept while the engine's list of active objects is
        static List<GameObject> seen;
        static List<Collider2D> enabled;

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static IEnumerable<Collider2D> Colliders(int layerMask = -1)
        {
            if (seen != Engine.ActiveObjects())
            {
                seen = Engine.ActiveObjects();
                enabled = seen.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            }
            foreach (Collider2D c in enabled)
                if ((layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        /// <summary>
        /// Only one shape's own outline is used: two boxes meet as a circle and a box, and a box's
        /// Radius comes from its larger side.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b) =>
            b is BoxCollider2D ? b.Touches(a.transform.position, a.Radius) : a.Touches(b.transform.position, b.Radius);

        // A solid collider of a body that moves by its velocity is pushed out of a solid collider with no moving
        // body, and its velocity into it is reflected
        static void PushOut(Collider2D a, Collider2D b)
        {
            Rigidbody2D body = a.GetComponent<Rigidbody2D>(), other = b.GetComponent<Rigidbody2D>();
            if (a.isTrigger || b.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic
                || (other != null && other.bodyType != RigidbodyType2D.Static))
                return;
            Vector2 p = a.transform.position;
            const float e = 0.01f;
            Vector2 n = new Vector2(b.Distance(p + new Vector2(e, 0f)) - b.Distance(p - new Vector2(e, 0f)),
                b.Distance(p + new Vector2(0f, e)) - b.Distance(p - new Vector2(0f, e))).normalized;
            a.transform.position += (Vector3)(n * (a.Radius - b.Distance(p)));
            if (Vector2.Dot(body.velocity, n) < 0f)
                body.velocity -= 2f * Vector2.Dot(body.velocity, n) * n;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => c.Touches(point, radius)).ToArray();

        // Only casts of distance 0 are made: the nearest collider that overlaps the circle
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Collider2D nearest = null;
            float nearestAt = float.MaxValue;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float at = ((Vector2)c.transform.position - origin).magnitude;
                if (c.Touches(origin, radius) && at < nearestAt)
                {
                    nearest = c;
                    nearestAt = at;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        /// <summary>
        /// Every collider, boxes included, is hit as the circle of its Radius; Unity hits the box's
        /// own edges.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            Collider2D nearest = null;
            float nearestAt = float.MaxValue;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 toCentre = (Vector2)c.transform.position - origin;
                float along = Vector2.Dot(toCentre, d);
                float off2 = toCentre.magnitude * toCentre.magnitude - along * along;
                float r = c.Radius;
                if (off2 > r * r)
                    continue;
                float at = Mathf.Max(0f, along - (float)Math.Sqrt(r * r - off2));
                if (along + r >= 0 && at <= distance && at < nearestAt)
                {
                    nearest = c;
                    nearestAt = at;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        // The physics step: bodies move, new contacts are sent, particles live and hit
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Engine.ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                // No gravity or drag is applied; a dynamic Unity body is pulled by gravity each
                // step.
                if (body.moveTo.HasValue)
                    body.transform.position = new Vector3(body.moveTo.Value.x, body.moveTo.Value.y, body.transform.position.z);
                else if (body.bodyType != RigidbodyType2D.Static)
                    body.transform.position += (Vector3)(body.velocity * dt);
                body.moveTo = null;
            }

            List<Collider2D> colliders = Colliders().ToList();
            List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                        || !Overlap(a, b))
                        continue;
                    PushOut(a, b);
                    PushOut(b, a);
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        began.Add((a, b));
                }
            }
            // Only Enter messages are sent: Unity also sends Stay and Exit messages, which never
            // come here.
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }

            foreach (ParticleSystem ps in Engine.ActiveObjects().SelectMany(g => g.components.OfType<ParticleSystem>()).ToList())
            {
                ps.Simulate(dt);
                if (!ps.collisionEnabled)
                    continue;
                foreach (Collider2D c in Colliders().Where(c => ps.live.Any(p => c.Touches(p.position, 0f))))
                    Engine.SendAll(c.gameObject, "OnParticleCollision", ps.gameObject);
            }
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// The rate is fixed and startSize is unused; Unity reads the rate from the emission
        /// module.
        /// </summary>
        const float emissionRate = 60f;

        public struct Particle
        {
            public Vector3 position;
            public Color startColor;
            internal float remainingLifetime;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
        }

        public struct CollisionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.collisionEnabled; set => ps.collisionEnabled = value; }
        }

        internal MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f;
        internal bool collisionEnabled;
        internal List<Particle> live = new List<Particle>();
        bool playing;
        float toEmit;

        public MainModule main => new MainModule { ps = this };
        public CollisionModule collision => new CollisionModule { ps = this };
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;

        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(live.Count, particles.Length);
            live.CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size) => live = particles.Take(size).ToList();

        // While playing it emits particles at its position; each lives startLifetime seconds
        internal void Simulate(float dt)
        {
            live = live.Select(p => { p.remainingLifetime -= dt; return p; }).Where(p => p.remainingLifetime > 0).ToList();
            if (!playing)
                return;
            // New particles stay where they were emitted, and startSpeed is unused; in Unity they
            // move off at the start speed.
            for (toEmit += emissionRate * dt; toEmit >= 1f; toEmit--)
                live.Add(new Particle { position = transform.position, startColor = Color.white, remainingLifetime = startLifetime.constant });
        }
    }
}
