// Stand-in for Unity's CharacterController: an upright capsule kept as its bounds. Move slides the transform axis by
// axis and stops at solid colliders (steps up ledges within stepOffset), reports what it touched as CollisionFlags,
// and sets isGrounded when it stood on something. A disabled controller neither moves nor collides.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        const float Skin = 0.001f;
        [NonSerialized] bool grounded;

        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float stepOffset { get; set; } = 0.3f;
        public bool isGrounded { get { return grounded; } }

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(height * 0.5f * Math.Abs(s.y), r);
            return new Bounds(transform.TransformPoint(center), new Vector3(r, half, r) * 2f);
        }

        /// <summary>The solid colliders this controller can touch: not itself, its children or its own body's colliders.</summary>
        List<Collider> Solids()
        {
            List<Collider> list = new List<Collider>();
            Rigidbody ownBody = attachedRigidbody;
            foreach (Collider c in PhysicsWorld.colliders)
            {
                if (c == this || c.isTrigger || c is WheelCollider || c.transform.IsChildOf(transform)) continue;
                if (ownBody != null && c.attachedRigidbody == ownBody) continue;
                list.Add(c);
            }
            return list;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!live) return CollisionFlags.None;
            CollisionFlags flags = CollisionFlags.None;
            List<Collider> solids = Solids();
            List<Bounds> boxes = solids.ConvertAll(c => c.bounds);
            foreach (int axis in new[] { 0, 2, 1 })
            {
                float d = motion[axis];
                if (d == 0f) continue;
                Bounds b = bounds;
                float allowed = d, rise = 0f;
                foreach (Bounds s in boxes)
                {
                    if (!Across(b, s, axis)) continue;
                    float limit;
                    if (d > 0f && b.max[axis] <= s.min[axis] + Skin) limit = Math.Max(0f, s.min[axis] - b.max[axis]);
                    else if (d < 0f && b.min[axis] >= s.max[axis] - Skin) limit = Math.Min(0f, s.max[axis] - b.min[axis]);
                    else continue;
                    if (Math.Abs(limit) >= Math.Abs(allowed)) continue;
                    float step = s.max.y - b.min.y;
                    if (axis != 1 && step > 0f && step <= stepOffset) { rise = Math.Max(rise, step); continue; }
                    allowed = limit;
                    flags |= axis != 1 ? CollisionFlags.Sides : d < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                }
                Vector3 delta = Vector3.zero;
                delta[axis] = allowed;
                delta.y += rise;
                transform.position += delta;
            }
            Bounds mine = bounds;
            for (int i = 0; i < solids.Count; i++)
            {
                Vector3 push;
                if (solids[i] is CharacterController || !PhysicsWorld.Separation(mine, boxes[i], 0, out push)) continue;
                transform.position += push;
                mine.center += push;
                if (push.y > 0f) flags |= CollisionFlags.Below;
            }
            grounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }

        /// <summary>Whether the boxes overlap on the two axes other than the one moved along.</summary>
        static bool Across(Bounds a, Bounds b, int axis)
        {
            for (int i = 0; i < 3; i++)
                if (i != axis && (a.min[i] >= b.max[i] - Skin || a.max[i] <= b.min[i] + Skin)) return false;
            return true;
        }
    }
}
