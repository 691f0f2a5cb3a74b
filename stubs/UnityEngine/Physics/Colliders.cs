// Stand-in for Unity's Collider and BoxCollider: each shape is kept as its world axis-aligned bounds. A collider is
// live while enabled on an active object.
using System;
using StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool colliderEnabled = true;
        [NonSerialized] internal bool live;
        [NonSerialized] internal int generation;

        public bool isTrigger { get; set; }
        public bool enabled
        {
            get { return colliderEnabled; }
            set
            {
                if (colliderEnabled == value) return;
                colliderEnabled = value;
                if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
                if (value) OnEngineEnable(); else OnEngineDisable();
            }
        }
        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// Computed whether or not the collider is enabled, while Unity gives an empty box when the
        /// collider is disabled or its object is inactive.
        /// </summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        /// <summary>World AABB of a local box (center, half size) under the transform's rotation and scale.</summary>
        internal static Bounds Box(Transform t, Vector3 center, Vector3 half)
        {
            Vector3 s = t.lossyScale;
            half = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
            Quaternion r = t.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
                Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
                Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
            return new Bounds(t.TransformPoint(center), e * 2f);
        }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override void OnEngineEnable()
        {
            if (!colliderEnabled || live) return;
            live = true;
            generation++;
            PhysicsWorld.Register(PhysicsWorld.colliders, this, true);
        }
        internal override void OnEngineDisable()
        {
            if (!live) return;
            live = false;
            PhysicsWorld.Register(PhysicsWorld.colliders, this, false);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return Box(transform, center, size * 0.5f); }
    }
}
