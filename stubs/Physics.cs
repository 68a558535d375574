// Stand-in for Unity: plain 2D physics with axis-aligned boxes, as the game's scripts call it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public float angularDrag = 0.05f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.zero;
        /// <summary>
        /// The box ignores the transform's rotation and scale, which Unity's collider bounds take
        /// into account.
        /// </summary>
        public Bounds bounds => new Bounds((Vector2)transform.position + offset, Size);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float touch = 1e-3f;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled).ToList();

        /// <summary>The nearest box on the ray; a ray that starts inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D { distance = Mathf.Infinity };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)) continue;
                if (near < best.distance) best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }

        static bool Touching(Bounds a, Bounds b) =>
            a.min.x <= b.max.x + touch && b.min.x <= a.max.x + touch && a.min.y <= b.max.y + touch && b.min.y <= a.max.y + touch;

        // One fixed step: gravity and velocity move the bodies, solid boxes push dynamic bodies out, and contacts are sent.
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            // Only position is moved here; angularVelocity and angularDrag are never applied to
            // rotation, unlike in Unity.
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>().Where(b => b.bodyType != RigidbodyType2D.Static))
            {
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += Vector2.down * (9.81f * body.gravityScale * dt);
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt, p.z);
                if (body.bodyType == RigidbodyType2D.Dynamic) PushOut(body, colliders);
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    // A contact keeps the order it was first found in, whatever order the hierarchy lists its colliders now.
                    if (Touching(a.bounds, b.bounds)) now.Add(contacts.Contains((b, a)) ? (b, a) : (a, b));
                }
            }
            foreach (var pair in now) Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void PushOut(Rigidbody2D body, List<Collider2D> colliders)
        {
            BoxCollider2D own = body.GetComponent<BoxCollider2D>();
            if (own == null || !own.enabled || own.isTrigger) return;
            foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject))
            {
                Bounds a = own.bounds, b = other.bounds;
                float x = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
                float y = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
                if (x <= 1e-5f || y <= 1e-5f) continue;
                Vector3 p = body.transform.position;
                if (x < y)
                {
                    body.transform.position = new Vector3(p.x + (a.center.x < b.center.x ? -x : x), p.y, p.z);
                    body.velocity = new Vector2(0, body.velocity.y);
                }
                else
                {
                    body.transform.position = new Vector3(p.x, p.y + (a.center.y < b.center.y ? -y : y), p.z);
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
            }
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.Dead) continue;
                if (trigger) self.gameObject.SendMessage("OnTrigger" + phase + "2D", other);
                else self.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = other });
            }
        }
    }
}
