// Stand-in for the game engine's 2D physics, kept small: gravity and velocity move each body, a body
// is pushed out of colliders that have no body, touching colliders get contact messages, and a
// circle can be swept against the colliders of some layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        internal void Move(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        // The body this collider moves with: its own or its nearest ancestor's.
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
                        return rb;
                return null;
            }
        }

        // Axis-aligned box, scaled by the object's scale.
        internal Vector2 Centre => transform.position + Vector3.Scale(transform.lossyScale, offset);
        internal Vector2 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Vector2(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2);
            }
        }
        internal Vector2 Min => Centre - Half;
        internal Vector2 Max => Centre + Half;

        internal bool Touches(Collider2D other, float margin)
        {
            Vector2 min = Min, max = Max, otherMin = other.Min, otherMax = other.Max;
            return min.x <= otherMax.x + margin && otherMin.x <= max.x + margin &&
                min.y <= otherMax.y + margin && otherMin.y <= max.y + margin;
        }

        // Touching is not overlapping: the circle must reach into the box.
        internal bool Overlaps(Vector2 centre, float radius)
        {
            float dx = centre.x - Math.Clamp(centre.x, Min.x, Max.x), dy = centre.y - Math.Clamp(centre.y, Min.y, Max.y);
            float r = radius - 1e-4f;
            return r > 0 && dx * dx + dy * dy < r * r;
        }

        internal void PushOut(Collider2D wall, Rigidbody2D body)
        {
            float ox = Math.Min(Max.x, wall.Max.x) - Math.Max(Min.x, wall.Min.x);
            float oy = Math.Min(Max.y, wall.Max.y) - Math.Max(Min.y, wall.Min.y);
            if (ox <= 0 || oy <= 0)
                return;
            if (ox < oy)
            {
                float side = Centre.x < wall.Centre.x ? -1 : 1;
                transform.position += new Vector3(side * ox, 0);
                if (body.velocity.x * side < 0)
                    body.velocity.x = 0;
            }
            else
            {
                float side = Centre.y < wall.Centre.y ? -1 : 1;
                transform.position += new Vector3(0, side * oy);
                if (body.velocity.y * side < 0)
                    body.velocity.y = 0;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    // Treated as its bounding box.
    public class CapsuleCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static implicit operator int(LayerMask mask) => mask.value;

        static string[] layers;

        // Reads the layer names from the project's TagManager.asset beside the program.
        public static int NameToLayer(string layerName)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.Trim().StartsWith("-"))
                .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            return Array.IndexOf(layers, layerName);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Fixed here, while the engine's Physics2D.gravity is a public setting that scripts can
        /// change.
        /// </summary>
        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // The project's layer collision settings: colliders on these layers neither push nor touch.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        static bool Ignored(Collider2D a, Collider2D b) => ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        /// <summary>
        /// The hit holds only the collider, while the engine's result also gives point, normal,
        /// distance and fraction.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var candidates = Engine.Active<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();
            Vector2 unit = direction / ((Vector3)direction).magnitude;
            int steps = Math.Max(1, (int)Math.Ceiling(distance / 0.01f));
            for (int i = 0; i <= steps; i++)
                foreach (var c in candidates)
                    if (c.Overlaps(origin + unit * (distance * i / steps), radius))
                        return new RaycastHit2D { collider = c };
            return default;
        }

        internal static void Simulate(float dt)
        {
            var colliders = Engine.Active<Collider2D>().Where(c => c.enabled).ToList();
            // Found once a frame: moving bodies does not change which body a collider moves with.
            var bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (var body in Engine.Active<Rigidbody2D>())
            {
                body.Move(dt);
                var own = body.GetComponent<Collider2D>();
                if (own is null || !own.enabled || own.isTrigger)
                    continue;
                // Only colliders without a body push a body out; in the engine two solid colliders
                // on different bodies also block each other, but here such bodies pass through one
                // another and only exchange contact messages.
                foreach (var wall in colliders)
                    if (!wall.isTrigger && bodyOf[wall] is null && !Ignored(own, wall))
                        own.PushOut(wall, body);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Colliders of one body, or of no body at all, never touch.
                    if (!ReferenceEquals(bodyOf[a], bodyOf[b]) && !Ignored(a, b) && a.Touches(b, 1e-3f))
                        now.Add((a, b));
                }
            foreach (var pair in now)
                Contact(pair.Item1, pair.Item2, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)))
                Contact(pair.Item1, pair.Item2, "Exit");
            contacts = now;
        }

        internal static void ClearContacts() => contacts.Clear();

        static void Contact(Collider2D a, Collider2D b, string kind)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + kind + "2D", b);
                Engine.Send(b.gameObject, "OnTrigger" + kind + "2D", a);
                return;
            }
            var point = new ContactPoint2D
            {
                point = new Vector2((Math.Max(a.Min.x, b.Min.x) + Math.Min(a.Max.x, b.Max.x)) / 2,
                    (Math.Max(a.Min.y, b.Min.y) + Math.Min(a.Max.y, b.Max.y)) / 2)
            };
            Engine.Send(a.gameObject, "OnCollision" + kind + "2D", new Collision2D { collider = b, contacts = new[] { point } });
            Engine.Send(b.gameObject, "OnCollision" + kind + "2D", new Collision2D { collider = a, contacts = new[] { point } });
        }
    }
}
