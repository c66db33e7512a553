// Stand-in for the Unity engine's 2D physics, kept plain: box and circle colliders, bodies that
// integrate their velocity and gravity and come to rest on the solid colliders below them (no
// other contact solving), rolling by torque, trigger and collision messages for overlapping
// pairs, ray casts and wheel-joint motors. Not Unity's solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public float drag;
        public bool freezeRotation;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public Vector2 centerOfMass;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
        /// <summary>
        /// The mode is ignored, so an impulse is added to the torque for the next step like a
        /// force, unlike Unity, which applies an impulse to the angular velocity at once.
        /// </summary>
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force) => torque += t;

        internal void Step(float dt)
        {
            if (!simulated || isKinematic || bodyType != RigidbodyType2D.Dynamic || dt <= 0) { force = Vector2.zero; torque = 0; return; }
            velocity += force / mass * dt;
            // A body under another body (a wheel under its car) is carried by it.
            bool carried = transform.parent != null && transform.parent.GetComponentInParent<Rigidbody2D>() != null;
            if (!carried) velocity += Physics2D.gravity * gravityScale * dt;
            var circle = GetComponent<CircleCollider2D>();
            if (torque != 0 && circle != null && !freezeRotation)
            {
                // Rolling without slipping: a = -τ / (1.5 m r).
                float r = circle.worldRadius;
                if (r > 0) velocity.x += -torque / (1.5f * mass * r) * dt;
            }
            if (drag > 0) velocity *= Mathf.Clamp01(1 - drag * dt);
            if (circle != null && !freezeRotation && circle.worldRadius > 0)
                angularVelocity = -velocity.x / circle.worldRadius * Mathf.Rad2Deg;
            // A motor turns its wheel at motorSpeed degrees a second (positive anticlockwise); the
            // wheel rolls on the ground and carries the joint's body along.
            var motors = GetComponents<WheelJoint2D>().Where(j => j.useMotor && j.connectedBody != null && j.isEnabled).ToList();
            foreach (var j in motors) j.connectedBody.angularVelocity = j.motor.motorSpeed;
            if (motors.Count > 0)
                velocity.x = motors.Average(j => -j.motor.motorSpeed * Mathf.Deg2Rad * (j.connectedBody.GetComponent<CircleCollider2D>()?.worldRadius ?? 0.5f));
            var solid = GetComponentsInChildren<Collider2D>().Where(c => c.Live && !c.isTrigger).ToList();
            float bottom = solid.Count == 0 ? 0 : solid.Min(c => c.bounds.min.y);
            transform.position += (Vector3)(velocity * dt);
            if (!carried && solid.Count > 0 && velocity.y <= 0) Land(solid, bottom);
            if (!freezeRotation && angularVelocity != 0)
                transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z + angularVelocity * dt);
            force = Vector2.zero;
            torque = 0;
        }

        /// <summary>Stops a fall on the highest solid collider that the body's bottom passed this step.</summary>
        void Land(List<Collider2D> solid, float bottomBefore)
        {
            float left = solid.Min(c => c.bounds.min.x), right = solid.Max(c => c.bounds.max.x), bottom = solid.Min(c => c.bounds.min.y);
            var below = Physics2D.Colliders().Where(c => !c.isTrigger && !solid.Contains(c) && c.attachedRigidbody != this)
                .Select(c => c.bounds).Where(b => b.max.x > left && b.min.x < right && b.max.y <= bottomBefore + 1e-3f && b.max.y >= bottom).ToList();
            if (below.Count == 0) return;
            transform.position += new Vector3(0, below.Max(b => b.max.y) - bottom, 0);
            velocity.y = 0;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public abstract Bounds bounds { get; }
        internal abstract bool Contains(Vector2 p);
        internal bool Live => !destroyed && isEnabled && gameObject.activeInHierarchy;
        public bool OverlapPoint(Vector2 p) => Live && Contains(p);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                var c = transform.TransformPoint(offset);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
        internal override bool Contains(Vector2 p) => bounds.Contains(new Vector3(p.x, p.y, 0));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal Vector2 worldCenter => transform.position + (Vector3)Vector2.Scale(offset, transform.lossyScale);
        public override Bounds bounds => new Bounds(worldCenter, new Vector3(worldRadius * 2, worldRadius * 2, 0));
        internal override bool Contains(Vector2 p) => (p - worldCenter).sqrMagnitude <= worldRadius * worldRadius;
    }


    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public JointMotor2D motor;
        public bool useMotor;
    }

    public class ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static List<Collider2D> Colliders() =>
            Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.Live).ToList();

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.worldCenter - cb.worldCenter).magnitude <= ca.worldRadius + cb.worldRadius;
            if (a is CircleCollider2D c1 && !(b is CircleCollider2D)) return CircleBox(c1, b.bounds);
            if (b is CircleCollider2D c2 && !(a is CircleCollider2D)) return CircleBox(c2, a.bounds);
            return a.bounds.Intersects(b.bounds);
        }
        static bool CircleBox(CircleCollider2D c, Bounds b)
        {
            Vector2 p = c.worldCenter;
            var q = new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
            return (p - q).sqrMagnitude <= c.worldRadius * c.worldRadius;
        }

        /// <summary>One fixed step: bodies move, then overlapping pairs get their messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
                rb.Step(dt);
            var cols = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (Overlaps(a, b)) now.Add((a, b));
                }
            foreach (var p in now)
                Send(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching.ToList())
                if (!now.Contains(p)) Send(p, "Exit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider2D a, Collider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Deliver(p.a, p.b, phase, trigger);
            Deliver(p.b, p.a, phase, trigger);
        }

        static void Deliver(Collider2D self, Collider2D other, string phase, bool trigger)
        {
            if (Object.IsNull(self) || Object.IsNull(other)) return;
            // Messages go to the collider's object and to the object of its body.
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self,
                contacts = new[] { new ContactPoint2D { point = other.bounds.center } } };
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy) Engine.Message(mb, method, arg);
        }

        /// <summary>
        /// Each collider is probed every 0.02 units and only up to 1000 units away, so hit points
        /// and distances are rounded up to that step and parts thinner than it can be missed,
        /// unlike Unity's exact casts.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit2D>();
            direction = direction.normalized;
            foreach (var c in Colliders())
            {
                // March along the ray in small steps: enough for the game's ground probes.
                float step = 0.02f, max = Math.Min(distance, 1000);
                for (float d = 0; d <= max; d += step)
                {
                    var p = origin + direction * d;
                    if (c.Contains(p)) { hits.Add(new RaycastHit2D { collider = c, point = p, distance = d }); break; }
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();
        public static Collider2D OverlapPoint(Vector2 p) => Colliders().FirstOrDefault(c => c.Contains(p));
    }
}
