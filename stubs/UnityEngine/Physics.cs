// Stand-in for UnityEngine.Physics, colliders and Rigidbody (plain replacement of the Unity engine, see README).
// Each frame: gravity moves non-kinematic rigidbodies, then every two enabled colliders of active objects
// that start to overlap (checked along their motion since the last frame) get OnTriggerEnter, sent to the
// collider's object and to the object of its Rigidbody, like the engine does. A collider that becomes active
// or enabled starts where it then is.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Runs once per Engine.Step with that frame's delta time, rather than at Unity's fixed
        /// time step. Velocity changes only by gravity, with no mass, drag or collision response,
        /// so bodies move through one another.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic && body.useGravity)
                {
                    body.velocity += gravity * dt;
                }
                if (!body.isKinematic)
                {
                    body.transform.position += body.velocity * dt;
                }
            }
            List<Collider> live = colliders.Where(c => c.IsLive).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    // Unlike Unity, this needs neither a trigger flag nor a Rigidbody. Any two
                    // live colliders on different bodies, even two without any Rigidbody, get
                    // OnTriggerEnter when they start to overlap, and OnTriggerStay or
                    // OnTriggerExit is never sent.
                    if (a.Body == b.Body || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        SendTrigger(a, b);
                        SendTrigger(b, a);
                    }
                }
            }
            touching = now;
            foreach (Collider c in live)
            {
                c.lastCenter = c.Center;
            }
        }

        private static void SendTrigger(Collider self, Collider other)
        {
            if (!self.IsLive || !other.IsLive)
            {
                return;
            }
            self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && self.IsLive && other.IsLive)
            {
                rb.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            }
        }

        // A collider just switched on or placed has no last position: the pair is tested where both now are.
        private static bool Overlap(Collider a, Collider b)
        {
            if (a.lastCenter == null || b.lastCenter == null)
            {
                return Distance(a, Vector3.zero, b, Vector3.zero) <= 0f;
            }
            Vector3 moveA = a.Center - a.lastCenter.Value;
            Vector3 moveB = b.Center - b.lastCenter.Value;
            float step = Mathf.Max(0.5f, Mathf.Min(a.Thickness, b.Thickness));
            int samples = Mathf.Clamp(Mathf.CeilToInt(Mathf.Max(moveA.magnitude, moveB.magnitude) / step), 1, 32);
            for (int s = samples; s >= 1; s--)
            {
                float back = 1f - (float)s / samples;
                if (Distance(a, -moveA * back, b, -moveB * back) <= 0f)
                {
                    return true;
                }
            }
            return false;
        }

        // Distance between the surfaces of two colliders (each shifted), negative when they overlap.
        private static float Distance(Collider a, Vector3 shiftA, Collider b, Vector3 shiftB)
        {
            if (a is BoxCollider boxA && b is BoxCollider boxB)
            {
                return BoxBoxGap(boxA, shiftA, boxB, shiftB);
            }
            if (a is BoxCollider)
            {
                return Distance(b, shiftB, a, shiftA);
            }
            a.Segment(out Vector3 p0, out Vector3 p1, out float ra);
            p0 += shiftA;
            p1 += shiftA;
            if (b is BoxCollider box)
            {
                return SegmentBoxDistance(p0, p1, box, shiftB) - ra;
            }
            b.Segment(out Vector3 q0, out Vector3 q1, out float rb);
            return SegmentSegmentDistance(p0, p1, q0 + shiftB, q1 + shiftB) - ra - rb;
        }

        /// <summary>
        /// Compares world axis-aligned bounds, so rotated boxes can count as overlapping where
        /// Unity's oriented test finds a gap. Two unit cubes turned 45° about y and placed 1.3
        /// apart along the line x = z have a 0.3 gap between their faces, yet overlap here.
        /// </summary>
        private static float BoxBoxGap(BoxCollider a, Vector3 shiftA, BoxCollider b, Vector3 shiftB)
        {
            Bounds ba = a.bounds;
            Bounds bb = b.bounds;
            Vector3 d = (ba.center + shiftA) - (bb.center + shiftB);
            float gx = Mathf.Abs(d.x) - ba.extents.x - bb.extents.x;
            float gy = Mathf.Abs(d.y) - ba.extents.y - bb.extents.y;
            float gz = Mathf.Abs(d.z) - ba.extents.z - bb.extents.z;
            return Mathf.Max(gx, gy, gz);
        }

        private static float SegmentBoxDistance(Vector3 p0, Vector3 p1, BoxCollider box, Vector3 shift)
        {
            float best = float.MaxValue;
            for (int i = 0; i <= 16; i++)
            {
                best = Mathf.Min(best, box.SurfaceDistance(Vector3.Lerp(p0, p1, i / 16f) - shift));
            }
            return best;
        }

        private static float SegmentSegmentDistance(Vector3 p0, Vector3 p1, Vector3 q0, Vector3 q1)
        {
            Vector3 d1 = p1 - p0;
            Vector3 d2 = q1 - q0;
            Vector3 r = p0 - q0;
            float a = Vector3.Dot(d1, d1);
            float e = Vector3.Dot(d2, d2);
            float f = Vector3.Dot(d2, r);
            float s;
            float t;
            if (a <= 1e-6f && e <= 1e-6f)
            {
                return (p0 - q0).magnitude;
            }
            if (a <= 1e-6f)
            {
                s = 0f;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= 1e-6f)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((b - c) / a);
                    }
                }
            }
            return ((p0 + d1 * s) - (q0 + d2 * t)).magnitude;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = Cast(origin, 0f, direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            return Cast(origin, radius, direction, maxDistance);
        }

        // Colliders met by a sphere (radius 0 for a ray) swept from origin along direction, nearest first;
        // a collider that already holds the origin is not met, as in the engine.
        private static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            float length = Mathf.Min(maxDistance, 100000f);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in colliders.Where(x => x.IsLive).ToList())
            {
                if (c.SurfaceDistance(origin) <= 0f)
                {
                    continue;
                }
                float travelled = 0f;
                // Marches by the remaining gap, at least 0.05 per step, and accepts any gap of
                // 0.01 or less. The point and distance are therefore only close to Unity's exact
                // ones, and a 0.05 step can end slightly inside the collider.
                while (travelled <= length)
                {
                    Vector3 p = origin + dir * travelled;
                    float gap = c.SurfaceDistance(p) - radius;
                    if (gap <= 0.01f)
                    {
                        hits.Add(new RaycastHit { collider = c, point = p, distance = travelled });
                        break;
                    }
                    travelled += Mathf.Max(gap, 0.05f);
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    /// <summary>
    /// Holds only collider, point and distance; Unity's RaycastHit also gives normal, rigidbody,
    /// transform and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        public Vector3 extents => size * 0.5f;
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal Vector3? lastCenter;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                lastCenter = null;
            }
        }

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal Object Body => (Object)attachedRigidbody ?? this;

        internal bool IsLive => !destroyed && m_Enabled && gameObject.activeInHierarchy;

        internal abstract Vector3 Center { get; }

        internal abstract float Thickness { get; }

        public abstract Bounds bounds { get; }

        // The shape as a segment with a radius (a sphere is a segment of no length).
        internal virtual void Segment(out Vector3 p0, out Vector3 p1, out float radius)
        {
            p0 = p1 = Center;
            // Radius ignores the transform's scale here, and box size does too in its bounds and
            // distances, while Unity scales collider shapes with the object's scale.
            radius = Thickness * 0.5f;
        }

        internal virtual float SurfaceDistance(Vector3 point)
        {
            Segment(out Vector3 p0, out Vector3 p1, out float radius);
            Vector3 d = p1 - p0;
            float t = d.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - p0, d) / d.sqrMagnitude) : 0f;
            return (point - (p0 + d * t)).magnitude - radius;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center => transform.TransformPoint(center);

        internal override float Thickness => radius * 2f;

        public override Bounds bounds => new Bounds(Center, Vector3.one * radius * 2f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        // 0: x axis, 1: y axis, 2: z axis.
        public int direction = 1;

        internal override Vector3 Center => transform.TransformPoint(center);

        internal override float Thickness => radius * 2f;

        /// <summary>
        /// Gives a cube of edge max(height, 2·radius) whatever the direction or rotation, where
        /// Unity's bounds fit the capsule: height 2 and radius 0.5 give 2×2×2 here, not 1×2×1.
        /// </summary>
        public override Bounds bounds => new Bounds(Center, Vector3.one * Mathf.Max(height, radius * 2f));

        internal override void Segment(out Vector3 p0, out Vector3 p1, out float r)
        {
            Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
            float half = Mathf.Max(0f, height * 0.5f - radius);
            p0 = transform.TransformPoint(center - axis * half);
            p1 = transform.TransformPoint(center + axis * half);
            r = radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => transform.TransformPoint(center);

        internal override float Thickness => Mathf.Min(size.x, size.y, size.z);

        // Axis-aligned bounds of the (possibly rotated) box.
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 h = size * 0.5f;
                Vector3 ext = Vector3.zero;
                foreach (Vector3 axis in new[] { r * new Vector3(h.x, 0, 0), r * new Vector3(0, h.y, 0), r * new Vector3(0, 0, h.z) })
                {
                    ext += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
                }
                return new Bounds(Center, ext * 2f);
            }
        }

        internal override float SurfaceDistance(Vector3 point)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (point - t.position) - center;
            Vector3 half = size * 0.5f;
            Vector3 outside = new Vector3(Mathf.Max(Mathf.Abs(local.x) - half.x, 0f), Mathf.Max(Mathf.Abs(local.y) - half.y, 0f), Mathf.Max(Mathf.Abs(local.z) - half.z, 0f));
            return outside.sqrMagnitude > 0f ? outside.magnitude : Mathf.Max(Mathf.Abs(local.x) - half.x, Mathf.Abs(local.y) - half.y, Mathf.Abs(local.z) - half.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }
}
