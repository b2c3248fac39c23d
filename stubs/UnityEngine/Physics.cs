// Stand-in for the engine's physics: box colliders as world boxes, raycasts, rigidbodies that fall
// and move by their velocity, and the trigger and collision messages when boxes start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>
        /// Gives no bounds here, so a collider that is not a BoxCollider is never hit by a ray and
        /// never overlaps anything, whereas Unity gives sphere, capsule and mesh colliders real
        /// shapes.
        /// </summary>
        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
            return false;
        }

        /// <summary>Only this collider; the nearest entry point within maxDistance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Bounds(out Vector3 min, out Vector3 max)) return false;
            if (!Physics.RayBox(ray, min, max, out float distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Returns the axis-aligned box that encloses the rotated box, so a rotated collider
        /// reaches farther than its true shape; Unity tests the oriented box itself.
        /// </summary>
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        bool kinematic;
        /// <summary>A body turned kinematic stops: its velocities go to zero.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
        }
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>
        /// Divides by mass instead of by the inertia tensor, treats Impulse and Acceleration like
        /// Force, and Simulate never turns the body by angularVelocity, while Unity does all three.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += mode == ForceMode.VelocityChange ? torque : torque * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>
        /// A blocked axis reverses at this share of its speed; Unity's default physics material has
        /// zero bounciness, so there a body just stops.
        /// </summary>
        const float bounce = 0.3f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics() { Engine.Cleared += () => touching.Clear(); }

        /// <summary>
        /// Objects on the UI layer are left out of both raycasts and collisions, and Ignore Raycast
        /// objects are kept, while Unity's default raycast mask leaves out only Ignore Raycast and
        /// never drops UI objects from collisions.
        /// </summary>
        static List<Collider> Colliders() => Engine.sceneObjects
            .Where(g => g.activeInHierarchy && g.layer != LayerMask.NameToLayer("UI"))
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        internal static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A box that holds the ray's origin is not hit.
            if (tmax < tmin || tmin < 0) return false;
            distance = tmin;
            return true;
        }

        /// <summary>The nearest box along the ray, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Colliders())
                if (c.Raycast(ray, out RaycastHit hit, maxDistance) && (!any || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    any = true;
                }
            return any;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (!a.Bounds(out Vector3 amin, out Vector3 amax) || !b.Bounds(out Vector3 bmin, out Vector3 bmax)) return false;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>One fixed step: bodies fall and move, a moving body stops against a solid box,
        /// then the messages for new and lasting overlaps.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> blocked = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Engine.sceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                List<Collider> own = colliders.Where(c => c.attachedRigidbody == body && !c.isTrigger).ToList();
                List<Collider> solid = colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body).ToList();
                // Only a box it moves into stops it; one that moved into it lets it go.
                HashSet<(Collider, Collider)> already = new HashSet<(Collider, Collider)>(
                    own.SelectMany(mine => solid.Where(other => Overlap(mine, other)).Select(other => Key(mine, other))));
                // Moves one axis at a time; an axis that runs into a box is turned back, slowed.
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 from = body.position, step = Vector3.zero;
                    float v = axis == 0 ? body.velocity.x : axis == 1 ? body.velocity.y : body.velocity.z;
                    if (v == 0) continue;
                    if (axis == 0) step.x = v * dt; else if (axis == 1) step.y = v * dt; else step.z = v * dt;
                    body.position = from + step;
                    bool stop = false;
                    foreach (Collider mine in own)
                        foreach (Collider other in solid)
                            if (!already.Contains(Key(mine, other)) && Overlap(mine, other))
                            {
                                blocked.Add(Key(mine, other));
                                stop = true;
                            }
                    if (!stop) continue;
                    body.position = from;
                    Vector3 bounced = body.velocity;
                    if (axis == 0) bounced.x *= -bounce; else if (axis == 1) bounced.y *= -bounce; else bounced.z *= -bounce;
                    body.velocity = bounced;
                }
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Kinematic bodies still get collision messages here against colliders without
                    // a body or with another kinematic body, pairs that Unity reports only when a
                    // trigger is involved.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    var key = Key(a, b);
                    if (blocked.Contains(key) || Overlap(a, b)) now.Add(key);
                }
            foreach (var pair in now)
            {
                Collider a = pair.Item1, b = pair.Item2;
                if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                // Only enter messages and OnCollisionStay are sent: no OnTriggerStay,
                // OnTriggerExit or OnCollisionExit, which Unity also sends.
                if (!touching.Contains(pair))
                {
                    if (trigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter", new Collision { collider = b });
                        Send(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
                else if (!trigger)
                {
                    Send(a, "OnCollisionStay", new Collision { collider = b });
                    Send(b, "OnCollisionStay", new Collision { collider = a });
                }
            }
            touching = now;
        }

        static (Collider, Collider) Key(Collider a, Collider b) =>
            a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

        /// <summary>To the collider's object, and to its body's object when that is another.</summary>
        static void Send(Collider to, string message, object arg)
        {
            if (!to.gameObject.activeInHierarchy) return;
            to.gameObject.SendMessage(message, arg);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject && body.gameObject.activeInHierarchy) body.gameObject.SendMessage(message, arg);
        }
    }
}
