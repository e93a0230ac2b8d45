// Stand-in for Unity's physics, kept plain: every shape is its axis-aligned bounds, rotation is
// ignored. Colliders, Rigidbody, CharacterController, trigger messages, OverlapSphere, Raycast and
// the collision messages of a ParticleSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal struct Box
    {
        public Vector3 center, extents;

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        const float Skin = 1e-4f;

        public bool Overlaps(Box other)
        {
            for (int i = 0; i < 3; i++)
                if (min[i] >= other.max[i] - Skin || other.min[i] >= max[i] - Skin) return false;
            return true;
        }

        public bool Contains(Vector3 p)
        {
            for (int i = 0; i < 3; i++)
                if (p[i] < min[i] || p[i] > max[i]) return false;
            return true;
        }

        public float DistanceTo(Vector3 p)
        {
            Vector3 d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Math.Max(0f, Math.Max(min[i] - p[i], p[i] - max[i]));
            return d.magnitude;
        }
    }

    internal interface IShape
    {
        Component Component { get; }
        bool isTrigger { get; }
        bool Enabled { get; }
        Box Box { get; }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component, IShape
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalExtents { get { return Vector3.zero; } }

        Component IShape.Component { get { return this; } }
        bool IShape.Enabled { get { return enabled; } }
        Box IShape.Box { get { return Box; } }
        internal Box Box { get { return new Box { center = transform.TransformPoint(LocalCenter), extents = Vector3.Scale(LocalExtents, transform.lossyScale) }; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// Each axis of the scale stretches the extents here, so a non-uniformly scaled sphere
        /// becomes a box. Unity scales a SphereCollider's radius by the largest axis of its scale.
        /// </summary>
        internal override Vector3 LocalExtents { get { return Vector3.one * radius; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return size / 2f; } }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public CollisionFlags collisionFlags { get; private set; }
        public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }

        internal override Vector3 LocalExtents { get { return new Vector3(radius, Math.Max(height / 2f, radius), radius); } }

        // Moves axis by axis, in steps short enough not to pass through a wall, and is pushed back
        // out of the solid colliders it runs into.
        public CollisionFlags Move(Vector3 motion)
        {
            collisionFlags = CollisionFlags.None;
            // Move here has no slope limit, step offset or skin width, which Unity's
            // CharacterController has.
            Collider[] solids = Physics.Colliders().OfType<Collider>()
                .Where(c => !c.isTrigger && !(c is CharacterController) && c.transform.root != transform.root).ToArray();
            for (int axis = 0; axis < 3; axis++)
            {
                int steps = (int)Math.Ceiling(Math.Abs(motion[axis]) / 0.1f);
                for (int step = 0; step < steps; step++)
                    MoveAxis(axis, motion[axis] / steps, solids);
            }
            return collisionFlags;
        }

        void MoveAxis(int axis, float d, Collider[] solids)
        {
            Vector3 p = transform.position;
            p[axis] += d;
            transform.position = p;
            foreach (Collider solid in solids)
            {
                Box me = Box, other = solid.Box;
                if (!me.Overlaps(other)) continue;
                float push = d > 0 ? other.min[axis] - me.max[axis] : other.max[axis] - me.min[axis];
                if (Math.Abs(push) > Math.Abs(d) + 1e-3f) continue;
                p = transform.position;
                p[axis] += push;
                transform.position = p;
                collisionFlags |= axis != 1 ? CollisionFlags.Sides : d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
            }
        }
    }

    public class Collider2D : Behaviour, IShape
    {
        public bool isTrigger { get; set; }

        internal virtual Vector2 LocalSize { get { return new Vector2(0, 0); } }

        Component IShape.Component { get { return this; } }
        bool IShape.Enabled { get { return enabled; } }
        Box IShape.Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                return new Box { center = transform.position, extents = new Vector3(size.x * s.x / 2f, size.y * s.y / 2f, float.MaxValue / 4) };
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2 LocalSize { get { return size; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class ParticleSystem : Component
    {
        float playedAt;
        bool playing;

        /// <summary>Seconds a Play lasts unless it loops.</summary>
        public float duration { get; set; } = 5f;
        /// <summary>
        /// Defaults to false here, while a new Unity ParticleSystem loops.
        /// </summary>
        public bool loop { get; set; }
        /// <summary>Plays when its object becomes active, as Unity's Play On Awake.</summary>
        public bool playOnAwake { get; set; } = true;
        /// <summary>How near a collider must be to get hit by the particles.</summary>
        public float collisionRadius { get; set; } = 1f;

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// Stop ends IsAlive at once here; in Unity IsAlive stays true while emitted particles
        /// still live.
        /// </summary>
        public bool IsAlive() { return playing && (loop || Time.time - playedAt < duration); }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(IShape, IShape)> overlaps = new HashSet<(IShape, IShape)>();

        internal static IShape[] Colliders()
        {
            return Host.ActiveObjects().SelectMany(go => go.components).OfType<IShape>().Where(s => s.Enabled).ToArray();
        }

        internal static void Reset() { overlaps.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Host.ActiveObjects().SelectMany(go => go.components).OfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Bodies only fall and drift by velocity here. Unlike Unity, no Rigidbody is
                // pushed out of colliders or bounced, and no drag is applied.
                rb.transform.position += rb.velocity * dt;
            }

            IShape[] shapes = Colliders();
            var now = new HashSet<(IShape, IShape)>();
            for (int i = 0; i < shapes.Length; i++)
                for (int j = i + 1; j < shapes.Length; j++)
                {
                    IShape a = shapes[i], b = shapes[j];
                    // A trigger pair fires here even when neither side has a Rigidbody, while
                    // Unity sends trigger messages only when one of the two has one. No
                    // OnTriggerStay is sent either.
                    if (!(a.isTrigger || b.isTrigger) || (a is Collider) != (b is Collider) || SameBody(a, b) || !a.Box.Overlaps(b.Box)) continue;
                    now.Add((a, b));
                    if (!overlaps.Contains((a, b))) SendPair(a, b, "OnTriggerEnter");
                }
            foreach (var pair in overlaps)
                if (!now.Contains(pair) && shapes.Contains(pair.Item1) && shapes.Contains(pair.Item2)) SendPair(pair.Item1, pair.Item2, "OnTriggerExit");
            overlaps = now;

            foreach (ParticleSystem ps in Host.ActiveObjects().SelectMany(go => go.components).OfType<ParticleSystem>().ToArray())
            {
                if (!ps.IsAlive()) continue;
                // Only the particle system's object gets OnParticleCollision here; Unity also
                // sends it to the collider that was hit.
                foreach (Collider c in shapes.OfType<Collider>())
                    if (c.transform.root != ps.transform.root && c.Box.DistanceTo(ps.transform.position) <= ps.collisionRadius)
                        Host.Send(ps.gameObject, "OnParticleCollision", c.gameObject);
            }
        }

        static bool SameBody(IShape a, IShape b)
        {
            if (a.Component.transform.root == b.Component.transform.root) return true;
            Rigidbody ra = (a as Collider)?.attachedRigidbody;
            return ra != null && ra == (b as Collider)?.attachedRigidbody;
        }

        static void SendPair(IShape a, IShape b, string message)
        {
            if (a is Collider2D) message += "2D";
            Host.Send(a.Component.gameObject, message, b);
            Host.Send(b.Component.gameObject, message, a);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().OfType<Collider>()
                .Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.Box.DistanceTo(position) <= radius).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // All layers, ~0, are searched here. Unity's Raycast(Ray, out RaycastHit) uses the
            // default raycast layers, which leave out Ignore Raycast.
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, ~0);
        }

        // The nearest collider whose bounds the ray enters; one that holds the origin is passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            direction = direction.normalized;
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Colliders().OfType<Collider>())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Box box = c.Box;
                if (box.Contains(origin)) continue;
                float near = 0f, far = float.PositiveInfinity;
                int faceAxis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-9f)
                    {
                        miss = origin[i] < box.min[i] || origin[i] > box.max[i];
                        continue;
                    }
                    float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        faceAxis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || faceAxis < 0 || near > maxDistance || (found && near >= hitInfo.distance)) continue;
                Vector3 normal = Vector3.zero;
                normal[faceAxis] = direction[faceAxis] > 0 ? -1f : 1f;
                hitInfo = new RaycastHit { point = origin + direction * near, normal = normal, distance = near, collider = c };
                found = true;
            }
            return found;
        }
    }
}
