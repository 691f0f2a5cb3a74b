// Stand-in for Unity's Rigidbody: each physics step it integrates gravity, drag and the forces and torques added
// since the last step (every ForceMode) into velocity and angular velocity, honours the constraints and isKinematic,
// and applies MoveRotation. Contacts with solid colliders are resolved by StandIn.PhysicsWorld.
using System;
using StandIn;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// Fixed at 7 rad/s, Unity's default, whereas Unity lets maxAngularVelocity be changed.
        /// </summary>
        const float MaxAngularVelocity = 7f;
        [NonSerialized] Vector3 pendingVelocity, pendingAngularVelocity;
        [NonSerialized] Quaternion? moveRotation;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }
        /// <summary>In the body's local space.</summary>
        public Vector3 centerOfMass { get; set; }
        /// <summary>
        /// Read-only here, unlike Unity's Rigidbody.rotation, which can also be set.
        /// </summary>
        public Quaternion rotation { get { return transform.rotation; } }

        internal Vector3 WorldCenterOfMass() { return transform.position + transform.rotation * centerOfMass; }

        static Vector3 Change(Vector3 amount, ForceMode mode, float inertia)
        {
            switch (mode)
            {
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse: return amount / inertia;
                case ForceMode.VelocityChange: return amount;
                default: return amount / inertia * Time.fixedDeltaTime;
            }
        }

        /// <summary>Rotational inertia of a solid sphere as large as the body's colliders.</summary>
        float Inertia()
        {
            float r = 0.5f;
            foreach (Collider c in PhysicsWorld.colliders)
                if (!(c is WheelCollider) && c.attachedRigidbody == this) r = Math.Max(r, c.bounds.extents.magnitude);
            // One scalar serves every axis, where Unity uses a per-axis inertia tensor from the
            // collider shapes, so the same torque turns this body equally fast about any axis.
            return 0.4f * mass * r * r;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) pendingVelocity += Change(force, mode, mass);
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) pendingAngularVelocity += Change(torque, mode, Inertia());
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - WorldCenterOfMass(), force), mode);
        }
        public void MoveRotation(Quaternion rot) { moveRotation = rot; }

        Vector3 Free(Vector3 v, int firstFlag)
        {
            int frozen = (int)constraints;
            if ((frozen & firstFlag) != 0) v.x = 0f;
            if ((frozen & (firstFlag << 1)) != 0) v.y = 0f;
            if ((frozen & (firstFlag << 2)) != 0) v.z = 0f;
            return v;
        }

        internal void Integrate(float dt)
        {
            Vector3 pos = transform.position;
            Quaternion rot = transform.rotation;
            bool moved = moveRotation.HasValue;
            if (!isKinematic)
            {
                Vector3 v = velocity + pendingVelocity;
                if (useGravity) v += Physics.gravity * dt;
                velocity = Free(v * Mathf.Clamp01(1f - drag * dt), (int)RigidbodyConstraints.FreezePositionX);
                Vector3 w = (angularVelocity + pendingAngularVelocity) * Mathf.Clamp01(1f - angularDrag * dt);
                angularVelocity = Free(Vector3.ClampMagnitude(w, MaxAngularVelocity), (int)RigidbodyConstraints.FreezeRotationX);
                pos += velocity * dt;
                float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (angle > 0f) rot = Quaternion.AngleAxis(angle, angularVelocity) * rot;
                moved = true;
            }
            pendingVelocity = pendingAngularVelocity = Vector3.zero;
            if (moveRotation.HasValue) rot = moveRotation.Value;
            moveRotation = null;
            if (moved) transform.SetPositionAndRotation(pos, rot);
        }

        internal override void OnEngineEnable() { PhysicsWorld.Register(PhysicsWorld.bodies, this, true); }
        internal override void OnEngineDisable() { PhysicsWorld.Register(PhysicsWorld.bodies, this, false); }
    }
}
