// Stand-in for Unity's physics, kept plain: every collider is an axis-aligned box sized from its
// fields and its transform's scale (rotation ignored). Each frame moves non-kinematic rigidbodies
// by their velocity (no gravity), then sends OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay to
// both sides' objects. Raycast and OverlapSphere test the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>Half size of the box in local units, before scaling.</summary>
        internal virtual Vector3 LocalExtents => new Vector3(0.5f, 0.5f, 0.5f);
        internal virtual Vector3 LocalCenter => Vector3.zero;

        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 e = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), LocalExtents);
            Vector3 c = transform.TransformPoint(LocalCenter);
            min = c - e;
            max = c + e;
        }

        internal bool Active => !destroyed && m_Enabled && gameObject.InScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents => size / 2f;
        internal override Vector3 LocalCenter => center;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalExtents => new Vector3(radius, radius, radius);
        internal override Vector3 LocalCenter => center;
    }

    /// <summary>Without a mesh, a mesh collider is the unit box of its transform.</summary>
    public class MeshCollider : Collider { }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents
        {
            get
            {
                float h = Math.Max(height / 2f, radius);
                return new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
            }
        }
    }



    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public Vector3 centerOfMass;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Physics.stepTime;
        }

        /// <summary>A force away from the blast, falling off linearly to zero at the radius; lifted by upwardsModifier.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = transform.position - from;
            float dist = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir.normalized * explosionForce * falloff, ForceMode.Force);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>
    /// Only the other collider and one contact point are filled, where Unity's Collision also gives
    /// the rigidbody, gameObject, relativeVelocity and impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static float stepTime = 1f / 30f;
        static HashSet<(Collider, Collider)> lastTriggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> lastCollisions = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            lastTriggers.Clear();
            lastCollisions.Clear();
        }

        static List<Collider> AllColliders() =>
            World.Objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<Collider>().Where(c => c.Active).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            a.WorldBox(out var amin, out var amax);
            b.WorldBox(out var bmin, out var bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            stepTime = dt;
            foreach (Rigidbody rb in World.Objects.Where(g => g.InScene && g.activeInHierarchy)
                         .SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (!rb.isKinematic && !rb.destroyed) rb.transform.position += rb.velocity * dt;
            }

            var cols = AllColliders();
            var triggers = new HashSet<(Collider, Collider)>();
            var collisions = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    if (!Overlap(a, b)) continue;
                    if (a.isTrigger || b.isTrigger) triggers.Add((a, b));
                    else if ((ra != null && !ra.isKinematic) || (rbb != null && !rbb.isKinematic)) collisions.Add((a, b));
                }
            }

            foreach (var p in triggers)
                Send(p, lastTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", false);
            foreach (var p in lastTriggers.ToList())
                if (!triggers.Contains(p) && p.Item1.Active && p.Item2.Active) Send(p, "OnTriggerExit", false);
            // No OnCollisionExit is ever sent: a pair that stops touching just drops out of
            // lastCollisions, where Unity sends OnCollisionExit to both sides.
            foreach (var p in collisions)
                Send(p, lastCollisions.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter", true);
            lastTriggers = triggers;
            lastCollisions = collisions;
        }

        static IEnumerable<GameObject> Receivers(Collider c)
        {
            yield return c.gameObject;
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }

        static void Send((Collider a, Collider b) p, string message, bool collision)
        {
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
            {
                object arg = other;
                if (collision) arg = new Collision { collider = other, contacts = new[] { Contact(self, other) } };
                foreach (GameObject g in Receivers(self).ToList())
                    if (!g.destroyed) World.SendToAll(g, message, arg);
            }
        }

        /// <summary>The centre of the overlap, with the normal along the axis of least penetration, pointing at self.</summary>
        static ContactPoint Contact(Collider self, Collider other)
        {
            self.WorldBox(out var smin, out var smax);
            other.WorldBox(out var omin, out var omax);
            Vector3 lo = new Vector3(Math.Max(smin.x, omin.x), Math.Max(smin.y, omin.y), Math.Max(smin.z, omin.z));
            Vector3 hi = new Vector3(Math.Min(smax.x, omax.x), Math.Min(smax.y, omax.y), Math.Min(smax.z, omax.z));
            Vector3 depth = hi - lo, d = (smin + smax) / 2f - (omin + omax) / 2f;
            Vector3 n = depth.x <= depth.y && depth.x <= depth.z ? new Vector3(Math.Sign(d.x), 0, 0)
                : depth.y <= depth.z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
            if (n == Vector3.zero) n = Vector3.up;
            return new ContactPoint { point = (lo + hi) / 2f, normal = n };
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        /// <summary>The nearest box the ray enters within maxDistance; a box holding the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(out var min, out var max);
                if (!Slab(ray, min, max, out float t, out Vector3 normal) || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = c };
            }
            return found;
        }

        static bool Slab(Ray ray, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            normal = Vector3.zero;
            float tExit = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(ds[axis]) < 1e-9f)
                {
                    if (os[axis] < mins[axis] || os[axis] > maxs[axis]) return false;
                    continue;
                }
                float t1 = (mins[axis] - os[axis]) / ds[axis], t2 = (maxs[axis] - os[axis]) / ds[axis];
                float sign = -1f;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                    sign = 1f;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                }
                tExit = Math.Min(tExit, t2);
            }
            return tEnter <= tExit && tEnter >= 0f;
        }

        /// <summary>Colliders whose box comes within radius of the point, triggers included.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var result = new List<Collider>();
            foreach (Collider c in AllColliders())
            {
                c.WorldBox(out var min, out var max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }
    }
}
