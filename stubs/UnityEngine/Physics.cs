// A stand-in for the Unity engine: box physics. Every collider is an axis-aligned box around its
// object's position; bodies fall, get pushed and sweep their path; triggers and collisions send messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal abstract Vector3 Size { get; }
        public Bounds bounds => new Bounds(transform.position, Size);
        internal Rigidbody Body => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = .5f;
        internal override Vector3 Size => Vector3.one * radius * 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = .5f, height = 2;
        internal override Vector3 Size => new Vector3(radius * 2, MathF.Max(height, radius * 2), radius * 2);
    }

    public class CharacterController : Collider
    {
        public float radius = .5f, height = 2;
        [NonSerialized] Vector3 moved;
        internal override Vector3 Size => new Vector3(radius * 2, MathF.Max(height, radius * 2), radius * 2);
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Returns nothing and has no step offset, slope limit or skin width, whereas Unity's Move
        /// returns CollisionFlags and climbs small steps and slopes.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            Collider[] stoppers = Physics.Sweep(transform, new List<Collider> { this }, motion, Physics.Solid().Where(c => c.gameObject != gameObject).ToList());
            moved += transform.position - from;
            // Its own moves raise no OnCollisionEnter: each collider that stops it is reported here.
            foreach (Collider hit in stoppers.Where(c => c != null))
            {
                Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = hit });
            }
        }

        internal override void Tick(float dt)
        {
            velocity = dt > 0 ? moved / dt : Vector3.zero;
            moved = Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        [NonSerialized] internal Vector3 force;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            // With no mass, Impulse acts as VelocityChange and Force as Acceleration, as for a
            // body of mass 1, whereas Unity divides Force and Impulse by the body's mass.
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }
    }

    /// <summary>
    /// No joint forces are applied, whereas Unity's CharacterJoint ties its body to the connected
    /// body.
    /// </summary>
    public class CharacterJoint : Component { }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Room", "Enemy", "DeadEnemy", "Nail", "Player" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        const int DefaultLayers = ~(1 << 2);
        const float Touch = 1e-4f;
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The project's layer matrix: the Player layer does not meet itself.
        static bool Meet(Collider a, Collider b) => !(a.gameObject.layer == 12 && b.gameObject.layer == 12);

        static List<Collider> Colliders() => Host.Live<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultLayers)
        {
            hitInfo = default;
            float best = maxDistance;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || dir.sqrMagnitude == 0 || Inside(origin, b.center, b.extents, 0))
                {
                    continue;
                }
                if (Enter(origin - b.center, dir, b.extents, out float t) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultLayers) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Near(c.bounds, position, radius)).ToArray();

        static bool Near(Bounds b, Vector3 p, float r)
        {
            Vector3 d = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                d[i] = MathF.Max(MathF.Abs(p[i] - b.center[i]) - b.extents[i], 0);
            }
            return d.sqrMagnitude <= r * r;
        }

        static bool Inside(Vector3 p, Vector3 center, Vector3 extents, float margin)
        {
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(p[i] - center[i]) > extents[i] + margin)
                {
                    return false;
                }
            }
            return true;
        }

        // Where a ray from o (relative to a box's centre) enters the box of these extents.
        static bool Enter(Vector3 o, Vector3 d, Vector3 e, out float enter)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (MathF.Abs(o[i]) > e[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                enter = MathF.Max(enter, MathF.Min(t1, t2));
                exit = MathF.Min(exit, MathF.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit;
        }

        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            foreach (Rigidbody body in Host.Live<Rigidbody>().Where(r => !r.isKinematic).ToList())
            {
                if (!body)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * dt;
                }
                body.velocity += body.force * dt;
                body.force = Vector3.zero;
                Move(body, body.velocity * dt, all);
            }

            // Trigger and collision messages for the pairs that overlap after the move.
            all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            List<Rigidbody> bodies = all.Select(c => c.Body).ToList();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (!Meet(a, b) || ra != null && ra == rb)
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
                    // A trigger here meets any collider even when neither side has a rigidbody,
                    // whereas Unity sends trigger messages only when one side has a Rigidbody or a
                    // CharacterController.
                    if ((trigger || moving) && Overlap(a.bounds, b.bounds, trigger ? 0 : 1e-3f))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only OnTriggerEnter, OnTriggerStay and OnCollisionEnter are sent, whereas Unity also
            // sends OnTriggerExit, OnCollisionStay and OnCollisionExit.
            foreach (var (a, b) in now)
            {
                bool fresh = !contacts.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    if (fresh)
                    {
                        Message(a, "OnTriggerEnter", b);
                        Message(b, "OnTriggerEnter", a);
                    }
                    Message(a, "OnTriggerStay", b);
                    Message(b, "OnTriggerStay", a);
                }
                else if (fresh)
                {
                    Message(a, "OnCollisionEnter", new Collision { collider = b, gameObject = b.Body?.gameObject ?? b.gameObject });
                    Message(b, "OnCollisionEnter", new Collision { collider = a, gameObject = a.Body?.gameObject ?? a.gameObject });
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Overlap(Bounds a, Bounds b, float margin) => Inside(a.center, b.center, a.extents + b.extents, margin);

        // Messages go to the collider's object and to its rigidbody's object.
        static void Message(Collider c, string method, object arg)
        {
            if (!c)
            {
                return;
            }
            Host.Send(c.gameObject, method, arg);
            Rigidbody body = c.Body;
            if (body != null && body.gameObject != c.gameObject)
            {
                Host.Send(body.gameObject, method, arg);
            }
        }

        internal static List<Collider> Solid() => Colliders().Where(c => !c.isTrigger).ToList();

        // A body's move: on an axis where it is stopped, its velocity on that axis becomes 0.
        static void Move(Rigidbody body, Vector3 motion, List<Collider> all)
        {
            // Nothing pushes overlapping boxes apart, so a body that starts inside another stays
            // there, whereas Unity separates overlapping colliders.
            ILookup<bool, Collider> solid = all.Where(c => !c.isTrigger).ToLookup(c => c.Body == body);
            Collider[] stoppers = Sweep(body.transform, solid[true].ToList(), motion, solid[false].ToList());
            Vector3 v = body.velocity;
            for (int i = 0; i < 3; i++)
            {
                if (stoppers[i] != null)
                {
                    v[i] = 0;
                }
            }
            body.velocity = v;
        }

        // Moves an object by motion, axis by axis: on each axis its colliders stop at the first of the
        // others that they would enter, and it goes on along the other axes. Boxes that only touch, or
        // that overlap already, don't block. Gives for each axis the collider that stopped it there, or null.
        internal static Collider[] Sweep(Transform moving, List<Collider> movers, Vector3 motion, List<Collider> others)
        {
            var stoppers = new Collider[3];
            for (int i = 0; i < 3; i++)
            {
                if (motion[i] == 0)
                {
                    continue;
                }
                float reach = MathF.Abs(motion[i]), sign = MathF.Sign(motion[i]);
                foreach (Collider mover in movers)
                {
                    Bounds m = mover.bounds;
                    foreach (Collider other in others.Where(o => Meet(mover, o)))
                    {
                        Bounds o = other.bounds;
                        Vector3 d = o.center - m.center, e = m.extents + o.extents;
                        float gap = d[i] * sign - e[i];
                        if (gap > -Touch && gap < reach && Across(d, e, i))
                        {
                            reach = MathF.Max(gap, 0);
                            stoppers[i] = other;
                        }
                    }
                }
                Vector3 step = Vector3.zero;
                step[i] = sign * reach;
                moving.position += step;
            }
            return stoppers;
        }

        // Whether two boxes, d apart with these summed extents, overlap on both axes but this one.
        static bool Across(Vector3 d, Vector3 e, int axis)
        {
            for (int j = 0; j < 3; j++)
            {
                if (j != axis && MathF.Abs(d[j]) >= e[j] - Touch)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
