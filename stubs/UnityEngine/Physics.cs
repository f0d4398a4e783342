// Stand-in for Unity's physics, plainly: every collider is an axis-aligned box, the ground is the plane
// y = 0, rigidbodies fly with gravity and stop where they meet the ground or a solid box, and triggers
// report enter and exit by box overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Solid => enabled && !destroyed && gameObject.activeInHierarchy;

        internal (Vector3 min, Vector3 max) Box(Vector3 offset = default)
        {
            var half = Vector3.Scale(size, transform.lossyScale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            var middle = transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale) + offset;
            return (middle - half, middle + half);
        }

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y &&
            a.min.z < b.max.z && b.min.z < a.max.z;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>Moves by Move and stands on the ground plane.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// The motion is never blocked by other colliders, and only the ground plane stops it.
        /// Unity's controller is stopped and slides along solid colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            var bottom = Box().min.y;
            isGrounded = bottom <= 0;
            if (isGrounded) transform.position += new Vector3(0, -bottom, 0);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 linearVelocity;
        public Vector3 angularVelocity;
        internal HashSet<Collider> contacts = new();

        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += force / mass;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> _overlaps = new();

        internal static void Reset() => _overlaps = new();

        private static List<Collider> Colliders() => Host.Find<Collider>(false).Where(c => c.Solid).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider within maxDistance on a layer of layerMask, triggers included; a box that
        /// holds the origin is never hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            direction = direction.normalized;
            var best = maxDistance;
            foreach (var collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var (min, max) = collider.Box();
                if (Enter(origin, direction, min, max) is not float distance || distance > best) continue;
                best = distance;
                hitInfo = new RaycastHit { collider = collider };
            }
            return hitInfo.collider != null;
        }

        private static float? Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                var t1 = (lo[i] - o[i]) / d[i];
                var t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : null;
        }

        /// <summary>One fixed step: bodies move, then trigger overlaps are compared with the last step's.</summary>
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            foreach (var body in Host.Find<Rigidbody>(false))
                if (body.isKinematic) body.contacts.Clear();
                else Move(body, colliders, dt);

            var bodies = colliders.Where(c => c.GetComponent<Rigidbody>() != null || c is CharacterController).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Only enter and exit are sent, once per pair; no OnTriggerStay is sent, while Unity
            // sends it each physics step for every pair that still overlaps.
            foreach (var a in bodies)
                foreach (var b in colliders)
                {
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (now.Contains((b, a)) || !Collider.Overlap(a.Box(), b.Box())) continue;
                    now.Add((a, b));
                    if (_overlaps.Contains((a, b)) || _overlaps.Contains((b, a))) continue;
                    Host.SendToObject(a.gameObject, "OnTriggerEnter", b, false);
                    Host.SendToObject(b.gameObject, "OnTriggerEnter", a, false);
                }
            foreach (var (a, b) in _overlaps.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))))
                if (a.Solid && b.Solid)
                {
                    Host.SendToObject(a.gameObject, "OnTriggerExit", b, false);
                    Host.SendToObject(b.gameObject, "OnTriggerExit", a, false);
                }
            _overlaps = now;
        }

        private static void Move(Rigidbody body, List<Collider> colliders, float dt)
        {
            var own = body.GetComponent<Collider>();
            if (body.useGravity) body.linearVelocity += gravity * dt;
            var step = body.linearVelocity * dt;
            if (own == null || !own.Solid || own.isTrigger)
            {
                body.transform.position += step;
                return;
            }
            var before = own.Box();
            var after = own.Box(step);
            // The ground is the null contact.
            var contacts = colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject &&
                                                Collider.Overlap(after, c.Box()) && !Collider.Overlap(before, c.Box())).ToHashSet();
            if (contacts.Count == 0)
            {
                body.transform.position += step;
                if (after.min.y < 0) body.transform.position += new Vector3(0, -after.min.y, 0);
            }
            if (after.min.y < 0) contacts.Add(null);
            if (contacts.Count > 0) body.linearVelocity = Vector3.zero;
            // This stub sends no OnCollisionStay or OnCollisionExit, whereas Unity sends both
            // while contacts last and when they end.
            foreach (var other in contacts.Where(c => !body.contacts.Contains(c))) Collide(body, other);
            body.contacts = contacts;
        }

        private static void Collide(Rigidbody body, Collider other)
        {
            Host.SendToObject(body.gameObject, "OnCollisionEnter", new Collision { collider = other }, false);
            if (other != null)
                Host.SendToObject(other.gameObject, "OnCollisionEnter", new Collision { collider = body.GetComponent<Collider>() }, false);
        }
    }
}
