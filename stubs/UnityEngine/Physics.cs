// Stand-in for the Unity engine's physics (not PhysX): axis-aligned colliders, raycasts, overlap tests,
// rigidbodies moved by velocity and pushed out of solid colliders, trigger enter/exit messages, NavMesh edges.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each step applies gravity and velocity to every active rigidbody, pushes it out of any solid
    /// collider it overlaps, and then compares trigger overlaps with the previous step's set to
    /// send enter and exit messages.
    /// </summary>
    public enum ForceMode { Force, Impulse }
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Every collider here, including spheres and capsules, is tested as a box aligned with the
    /// world axes and sized by Extents times lossyScale, ignoring rotation, unlike Unity, which
    /// tests each shape as it is.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }
        internal Vector3 Min { get { return transform.position + center - Vector3.Scale(Extents, transform.lossyScale); } }
        internal Vector3 Max { get { return transform.position + center + Vector3.Scale(Extents, transform.lossyScale); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
        internal bool Contains(Vector3 p)
        {
            Vector3 a = Min, b = Max;
            return p.x > a.x && p.y > a.y && p.z > a.z && p.x < b.x && p.y < b.y && p.z < b.z;
        }
        internal bool Overlaps(Collider o)
        {
            Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { return size * 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents { get { return Vector3.one * radius; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 Extents { get { return new Vector3(radius, height / 2, radius); } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit { distance = maxDistance };
            var dir = direction.normalized;
            foreach (var c in Colliders())
            {
                if (c.Contains(origin)) continue;
                Vector3 min = c.Min, max = c.Max;
                float near = 0, far = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-7f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || axis < 0 || near > hit.distance) continue;
                var normal = Vector3.zero;
                normal[axis] = dir[axis] > 0 ? -1 : 1;
                hit = new RaycastHit { distance = near, point = origin + dir * near, normal = normal, collider = c };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Vector3 min = c.Min, max = c.Max, p = position;
                var closest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
                return Vector3.Distance(closest, p) <= radius;
            }).ToArray();
        }

        internal static void Step(float dt)
        {
            var all = Colliders();
            foreach (var rb in Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                // Only FreezeAll stops the body in this stub; FreezePosition and FreezeRotation
                // are ignored, whereas Unity honours each constraint flag.
                if (rb.isKinematic || rb.constraints == RigidbodyConstraints.FreezeAll) continue;
                rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                foreach (var own in rb.gameObject.GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger))
                    foreach (var other in all.Where(o => !o.isTrigger && o.attachedRigidbody != rb && own.Overlaps(o)))
                        PushOut(rb, own, other);
            }
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var a in all)
                foreach (var b in all)
                    if (a != b && a.attachedRigidbody != null && a.attachedRigidbody != b.attachedRigidbody && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                        now.Add(Tuple.Create(a, b));
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Message(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 && p.Item2) Message(p, "OnTriggerExit");
            touching = now;
        }

        static void Message(Tuple<Collider, Collider> p, string name)
        {
            p.Item1.SendMessage(name, p.Item2);
            if (p.Item2.attachedRigidbody == null) p.Item2.SendMessage(name, p.Item1);
        }

        static void PushOut(Rigidbody rb, Collider own, Collider other)
        {
            Vector3 a = own.Min, b = own.Max, c = other.Min, d = other.Max;
            int axis = 0; float best = float.PositiveInfinity, push = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = d[i] - a[i], down = b[i] - c[i];
                if (up < best) { best = up; axis = i; push = up; }
                if (down < best) { best = down; axis = i; push = -down; }
            }
            var move = Vector3.zero;
            move[axis] = push;
            rb.transform.position += move;
            var v = rb.velocity;
            if (v[axis] * push < 0) v[axis] = 0;
            rb.velocity = v;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    public static class NavMesh
    {
        /// <summary>The whole ground is walkable here: the edge is the ground point itself.</summary>
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }
}
