// Stand-in for Unity's Physics class and query types (LayerMask, RaycastHit, Collision, ForceMode, RigidbodyConstraints,
// CollisionFlags): Physics.gravity, and Physics.Raycast against the colliders' world bounds (axis-aligned boxes).
// The plain physics step that runs after FixedUpdate lives in StandIn.PhysicsWorld below.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// FreezePosition and FreezeAll, which Unity defines, are missing here, while
        /// FreezeRotation keeps Unity's value.
        /// </summary>
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezeRotation = 112
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct LayerMask
    {
        /// <summary>
        /// Only converts to and from int; Unity's LayerMask also has value, GetMask, NameToLayer
        /// and LayerToName, which this stub lacks.
        /// </summary>
        int mask;
        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.mask = intVal; return m; }
    }

    /// <summary>
    /// Has no normal or other surface data, both of which Unity's RaycastHit carries.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        /// <summary>The hit rigidbody's Transform, else the hit collider's.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : collider != null ? collider.transform : null;
            }
        }
    }

    /// <summary>Passed to OnCollisionEnter; the game reads nothing from it.</summary>
    public class Collision
    {
        /// <summary>
        /// Unlike Unity's Collision, this one carries no contacts, relative velocity or other
        /// collider.
        /// </summary>
        internal Collision() { }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = PhysicsWorld.DefaultGravity;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsWorld.Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsWorld.Cast(ray.origin, ray.direction, maxDistance, layerMask, null, out hitInfo);
        }
    }
}

namespace StandIn
{
    /// <summary>The live colliders, bodies and joints, and the step that moves them once per fixed step.</summary>
    internal static class PhysicsWorld
    {
        internal static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        const float ContactSlop = 0.01f;
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Joint> joints = new List<Joint>();
        static Dictionary<(int, int, int, int), Collider[]> triggerPairs = new Dictionary<(int, int, int, int), Collider[]>();
        static HashSet<(int, int, int, int)> contacts = new HashSet<(int, int, int, int)>();

        static PhysicsWorld()
        {
            Engine.PhysicsStep += Step;
            Engine.Resetting += () =>
            {
                colliders.Clear(); bodies.Clear(); joints.Clear(); triggerPairs.Clear(); contacts.Clear();
                Physics.gravity = DefaultGravity;
            };
        }

        internal static void Register<T>(List<T> list, T item, bool live)
        {
            if (!live) list.Remove(item);
            else if (!list.Contains(item)) list.Add(item);
        }

        /// <summary>Nearest hit along the ray, skipping colliders the ray starts inside or points away from (as Unity does). With a body given:
        /// solid colliders only (no triggers, no character controllers), the body's own colliders left out.</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Rigidbody ignore, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Ray ray = new Ray(origin, direction);
            float best = maxDistance;
            foreach (Collider c in colliders)
            {
                if (c is WheelCollider || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (ignore != null && (c.isTrigger || c is CharacterController || c.attachedRigidbody == ignore)) continue;
                Bounds b = c.bounds;
                float d;
                if (!b.IntersectRay(ray, out d) || d < 0f || d > best) continue;
                best = d;
                hit.point = ray.GetPoint(d);
                hit.distance = d;
                hit.collider = c;
            }
            return hit.collider != null;
        }

        internal static bool Overlap(Bounds a, Bounds b, float slop)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            return alo.x < bhi.x + slop && ahi.x > blo.x - slop && alo.y < bhi.y + slop && ahi.y > blo.y - slop
                && alo.z < bhi.z + slop && ahi.z > blo.z - slop;
        }

        /// <summary>The shortest push (along one free axis) that moves box a out of box b; false when they don't overlap.</summary>
        internal static bool Separation(Bounds a, Bounds b, int frozenPositionFlags, out Vector3 push)
        {
            push = Vector3.zero;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                if (up <= 0f || down <= 0f) return false;
                if ((frozenPositionFlags & (2 << i)) != 0) continue;
                float d = up < down ? up : -down;
                if (Math.Abs(d) < best) { best = Math.Abs(d); push = Vector3.zero; push[i] = d; }
            }
            return best < float.MaxValue;
        }

        internal static bool Joined(Rigidbody a, Rigidbody b)
        {
            foreach (Joint j in joints)
            {
                Rigidbody own = j.GetComponent<Rigidbody>();
                if ((own == a && j.connectedBody == b) || (own == b && j.connectedBody == a)) return true;
            }
            return false;
        }

        internal sealed class Shape
        {
            public Collider collider;
            public Bounds bounds;
            public Rigidbody body;
            public Transform owner;  // the body or character controller that moves this collider (null: static)
            public bool Solid { get { return !collider.isTrigger && !(collider is CharacterController); } }
        }

        static List<Shape> Shapes()
        {
            List<Shape> list = new List<Shape>();
            foreach (Collider c in colliders)
            {
                if (c is WheelCollider) continue;
                Rigidbody body = c.attachedRigidbody;
                CharacterController controller = c as CharacterController ?? c.GetComponentInParent<CharacterController>();
                if (controller != null && !controller.live) controller = null;
                Transform owner = body != null ? body.transform : controller != null ? controller.transform : null;
                list.Add(new Shape { collider = c, bounds = c.bounds, body = body, owner = owner });
            }
            return list;
        }

        static bool Dynamic(Rigidbody body) { return body != null && !body.isKinematic; }

        static (int, int, int, int) Key(Collider a, Collider b)
        {
            if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
            return (a.GetInstanceID(), b.GetInstanceID(), a.generation, b.generation);
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Dictionary<Rigidbody, List<WheelCollider>> wheels = new Dictionary<Rigidbody, List<WheelCollider>>();
            foreach (Collider c in colliders)
            {
                WheelCollider w = c as WheelCollider;
                if (w == null) continue;
                w.Sense();
                Rigidbody body = w.attachedRigidbody;
                if (body == null) continue;
                if (!wheels.ContainsKey(body)) wheels[body] = new List<WheelCollider>();
                wheels[body].Add(w);
            }
            foreach (var p in wheels) WheelCollider.Drive(p.Key, p.Value, dt);
            foreach (Rigidbody body in bodies) body.Integrate(dt);
            List<Shape> shapes = Shapes();
            if (Contacts(shapes)) shapes = Shapes();  // the OnCollisionEnter handlers may have moved things
            foreach (Rigidbody body in bodies)
            {
                if (!Dynamic(body)) continue;
                List<WheelCollider> own;
                if (wheels.TryGetValue(body, out own)) WheelCollider.Support(body, own);
                PushOut(body, shapes);
            }
            foreach (Joint j in joints) j.Hold();
            Triggers(Shapes());
        }

        static void PushOut(Rigidbody body, List<Shape> shapes)
        {
            int frozen = (int)body.constraints;
            foreach (Shape own in shapes)
            {
                if (own.body != body || !own.Solid) continue;
                Bounds mine = own.collider.bounds;
                foreach (Shape s in shapes)
                {
                    Vector3 push;
                    // Two non-kinematic bodies are never pushed apart here, so they pass through
                    // each other, whereas Unity resolves contacts between dynamic bodies.
                    if (!s.Solid || s.body == body || Dynamic(s.body) || !Separation(mine, s.bounds, frozen, out push)) continue;
                    if (Joined(body, s.body) || s.collider.transform.IsChildOf(body.transform)) continue;
                    body.transform.position += push;
                    mine.center += push;
                    Vector3 n = push.normalized;
                    float into = Vector3.Dot(body.velocity, n);
                    // Only the velocity into the surface is removed: there is no friction and no
                    // bounce, while Unity's default physics material applies friction.
                    if (into < 0f) body.velocity -= n * into;
                }
            }
        }

        /// <summary>OnCollisionEnter on the first step two solid colliders touch, one of them on a non-kinematic body.
        /// True when some pair began to touch.</summary>
        static bool Contacts(List<Shape> shapes)
        {
            HashSet<(int, int, int, int)> now = new HashSet<(int, int, int, int)>();
            List<Shape[]> entered = new List<Shape[]>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                if (!Dynamic(a.body) || !a.Solid) continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    Shape b = shapes[j];
                    // A touch here is an overlap of axis-aligned bounds within ContactSlop, not of
                    // the real collider shapes Unity tests, so a sphere can report a touch at a
                    // box corner it does not reach.
                    if (i == j || !b.Solid || a.body == b.body || (Dynamic(b.body) && j < i) || !Overlap(a.bounds, b.bounds, ContactSlop)) continue;
                    if (Joined(a.body, b.body)) continue;
                    var key = Key(a.collider, b.collider);
                    now.Add(key);
                    if (!contacts.Contains(key)) entered.Add(new[] { a, b });
                }
            }
            contacts = now;
            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and OnCollisionExit,
            // which never arrive in this stub.
            foreach (Shape[] pair in entered)
            {
                Notify(pair[0].collider, "OnCollisionEnter", new Collision());
                Notify(pair[1].collider, "OnCollisionEnter", new Collision());
            }
            return entered.Count > 0;
        }

        /// <summary>OnTriggerEnter/Stay/Exit for overlaps of a trigger with a collider moved by a body or character controller.</summary>
        static void Triggers(List<Shape> shapes)
        {
            Dictionary<(int, int, int, int), Collider[]> now = new Dictionary<(int, int, int, int), Collider[]>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                if (a.owner == null) continue;
                for (int j = 0; j < shapes.Count; j++)
                {
                    Shape b = shapes[j];
                    if (i == j || (b.owner != null && j < i) || a.owner == b.owner) continue;
                    if (!a.collider.isTrigger && !b.collider.isTrigger) continue;
                    if (Overlap(a.bounds, b.bounds, 0f)) now[Key(a.collider, b.collider)] = new[] { a.collider, b.collider };
                }
            }
            Dictionary<(int, int, int, int), Collider[]> before = triggerPairs;
            triggerPairs = now;
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) NotifyBoth(p.Value, "OnTriggerExit");
            foreach (var p in now) NotifyBoth(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        static void NotifyBoth(Collider[] pair, string message)
        {
            Notify(pair[0], message, pair[1]);
            Notify(pair[1], message, pair[0]);
        }

        /// <summary>Sends a message to the collider's GameObject and, when it sits on a child, to its body's GameObject.</summary>
        static void Notify(Collider self, string message, object other)
        {
            GameObject go = self.gameObject;
            if (ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy) return;
            Messages.Send(go, message, other, SendMessageOptions.DontRequireReceiver, false, true);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go) Messages.Send(body.gameObject, message, other, SendMessageOptions.DontRequireReceiver, false, true);
        }
    }
}
