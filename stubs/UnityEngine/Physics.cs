// Stand-in for the Unity engine's physics: box and sphere colliders, Rigidbody (velocity,
// AddForce, isKinematic), raycasts with layer masks against active and enabled colliders, and
// trigger enter/stay/exit and collision enter messages from collider overlaps in the fixed step.
// Boxes are tested as oriented boxes for rays and spheres, and by their world bounds against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool mEnabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.mParent)
                {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal bool Live { get { return !mDestroyed && mEnabled && gameObject.activeInHierarchy; } }

        internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            return false;
        }

        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal Vector3 HalfExtents { get { return Vector3.Scale(size, transform.lossyScale) * 0.5f; } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - WorldCenter);
            Vector3 d = inv * ray.direction;
            Vector3 h = HalfExtents;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            distance = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f)
                {
                    if (oa[i] < -ha[i] || oa[i] > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // As in Unity, a ray starting inside a collider does not hit it.
            if (tMax < 0 || tMin < 0) return false;
            distance = tMin;
            if (axis >= 0)
            {
                float[] n = new float[3];
                n[axis] = da[axis] > 0 ? -1 : 1;
                normal = transform.rotation * new Vector3(n[0], n[1], n[2]);
            }
            return true;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter, h = HalfExtents;
            Quaternion r = transform.rotation;
            Vector3 ex = r * new Vector3(h.x, 0, 0), ey = r * new Vector3(0, h.y, 0), ez = r * new Vector3(0, 0, h.z);
            Vector3 e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            min = c - e;
            max = c + e;
        }

        /// <summary>The point of this box nearest to p.</summary>
        internal Vector3 Closest(Vector3 p)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 l = inv * (p - WorldCenter);
            Vector3 h = HalfExtents;
            l = new Vector3(Mathf.Clamp(l.x, -Math.Abs(h.x), Math.Abs(h.x)), Mathf.Clamp(l.y, -Math.Abs(h.y), Math.Abs(h.y)), Mathf.Clamp(l.z, -Math.Abs(h.z), Math.Abs(h.z)));
            return WorldCenter + transform.rotation * l;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            distance = 0;
            normal = Vector3.zero;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc);
            float t = -b - sq;
            if (t < 0) return false;
            distance = t;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 r = Vector3.one * WorldRadius;
            min = WorldCenter - r;
            max = WorldCenter + r;
        }
    }

    public sealed class Rigidbody : Component
    {
        Vector3 mVelocity;
        bool mKinematic;

        /// <summary>A kinematic body has no velocity, as in PhysX: going kinematic stops it, and a velocity set then is ignored.</summary>
        public Vector3 velocity { get { return mVelocity; } set { if (!mKinematic) mVelocity = value; } }
        public bool isKinematic { get { return mKinematic; } set { if (value) mVelocity = Vector3.zero; mKinematic = value; } }
        public float mass { get; set; } = 1f;

        /// <summary>ForceMode.Force: the change of velocity is force / mass over one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// No gravity, drag or rotation is applied in this stub, where a Unity Rigidbody falls
        /// under gravity by default and can spin.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static readonly HashSet<(Collider, Collider)> sIgnored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();
        static List<(Collider, Collider)> sTouchingOrder = new List<(Collider, Collider)>();

        internal static void Reset()
        {
            sIgnored.Clear();
            sTouching.Clear();
            sTouchingOrder.Clear();
        }

        /// <summary>
        /// A pair ignored here stays ignored until Reset, while Unity's IgnoreCollision takes a
        /// third argument that, when false, lets the pair collide again.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            sIgnored.Add((collider1, collider2));
            sIgnored.Add((collider2, collider1));
        }

        static IEnumerable<Collider> Live()
        {
            foreach (Component c in Engine.Components())
            {
                Collider collider = c as Collider;
                if (collider != null && collider.Live) yield return collider;
            }
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                Vector3 n;
                if (c.Raycast(ray, out d, out n) && d <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n });
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance, DefaultRaycastLayers).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        /// <summary>
        /// Hits come back sorted nearest first in this stub, while Unity returns RaycastAll hits in
        /// no guaranteed order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Cast(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
        }

        /// <summary>One fixed step: bodies move, then overlaps send the trigger and collision messages.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Integrate(dt);

            Collider[] all = Live().ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            // Only a solid sphere on a moving body is pushed out of a solid box with no body, and
            // its velocity is left as it was, while Unity resolves contact between every pair of
            // solid colliders and changes their velocities.
            for (int i = 0; i < all.Length; i++)
            {
                SphereCollider sphere = all[i] as SphereCollider;
                if (sphere == null || sphere.isTrigger || bodies[i] == null || bodies[i].isKinematic) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    BoxCollider box = all[j] as BoxCollider;
                    if (box != null && !box.isTrigger && bodies[j] == null && !sIgnored.Contains((sphere, box))) PushOut(sphere, box);
                }
            }

            var min = new Vector3[all.Length];
            var max = new Vector3[all.Length];
            for (int i = 0; i < all.Length; i++) all[i].Bounds(out min[i], out max[i]);
            var now = new HashSet<(Collider, Collider)>();
            var order = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                if (bodies[i] == null) continue;
                Collider a = all[i];
                for (int j = 0; j < all.Length; j++)
                {
                    Collider b = all[j];
                    if (i == j || bodies[j] == bodies[i]) continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
                    // A pair of two bodies is tested once.
                    if (bodies[j] != null && now.Contains((b, a))) continue;
                    if (sIgnored.Contains((a, b))) continue;
                    if (Overlap(a, b) && now.Add((a, b))) order.Add((a, b));
                }
            }
            // In the order found, so a run plays the same way each time.
            foreach (var pair in order)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool began = !sTouching.Contains(pair);
                if (trigger)
                {
                    Notify(pair, began ? "OnTriggerEnter" : "OnTriggerStay");
                }
                else if (began && (Dynamic(pair.Item1) || Dynamic(pair.Item2)))
                {
                    Notify(pair, "OnCollisionEnter");
                }
            }
            foreach (var pair in sTouchingOrder)
            {
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Notify(pair, "OnTriggerExit");
                }
            }
            sTouching = now;
            sTouchingOrder = order;
        }

        /// <summary>A moving sphere does not stay inside a solid box: it is moved out the shortest way.</summary>
        static void PushOut(SphereCollider sphere, BoxCollider box)
        {
            Vector3 c = sphere.WorldCenter;
            float r = sphere.WorldRadius;
            Vector3 closest = box.Closest(c);
            Vector3 away = c - closest;
            float d = away.magnitude;
            if (d >= r) return;
            Vector3 push;
            if (d > 1e-5f)
            {
                push = away / d * (r - d);
            }
            else
            {
                // The centre is inside: leave through the nearest face.
                Vector3 l = Quaternion.Inverse(box.transform.rotation) * (c - box.WorldCenter);
                Vector3 h = box.HalfExtents;
                float px = Math.Abs(h.x) - Math.Abs(l.x), py = Math.Abs(h.y) - Math.Abs(l.y), pz = Math.Abs(h.z) - Math.Abs(l.z);
                Vector3 local = px <= py && px <= pz ? new Vector3(Math.Sign(l.x) * (px + r), 0, 0)
                    : py <= pz ? new Vector3(0, Math.Sign(l.y) * (py + r), 0) : new Vector3(0, 0, Math.Sign(l.z) * (pz + r));
                push = box.transform.rotation * local;
            }
            sphere.attachedRigidbody.transform.position += push;
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (Object.IsDead(self) || Object.IsDead(other)) return;
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
            {
                // OnCollisionEnter is sent with null in place of the Collision argument that Unity
                // passes.
                Messages.Send(b, message, message == "OnCollisionEnter" ? null : other);
            }
        }

        static bool Dynamic(Collider c)
        {
            return c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic;
        }

        /// <summary>Exact for spheres; boxes against boxes by their world bounds, already found to meet.</summary>
        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null && sb != null) return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
            if (sa != null && b is BoxCollider) return Vector3.Distance(((BoxCollider)b).Closest(sa.WorldCenter), sa.WorldCenter) <= sa.WorldRadius;
            if (sb != null && a is BoxCollider) return Vector3.Distance(((BoxCollider)a).Closest(sb.WorldCenter), sb.WorldCenter) <= sb.WorldRadius;
            return true;
        }
    }
}
