// Stand-in for Unity's WheelCollider and WheelHit: each physics step a wheel looks for solid ground within
// radius + suspensionDistance below its centre. Grounded wheels push their Rigidbody along the steered wheel
// direction (motorTorque / radius), brake it toward rest (brakeTorque / radius), hold it against sliding sideways,
// turn its heading with the steer angle and carry it at suspension height. Wheel forces are limited by grip:
// friction coefficient 1 (Unity's default friction curve peak) times the body's weight, shared by the wheels that
// drive (or brake), so the push does not depend on the mass the scene gives.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct WheelHit
    {
        public Vector3 point { get; set; }
    }

    public class WheelCollider : Collider
    {
        [NonSerialized] bool grounded;
        [NonSerialized] WheelHit groundHit;
        [NonSerialized] float groundDistance;  // from the wheel centre down to the ground

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; private set; }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit;
            return grounded;
        }

        internal override Bounds WorldBounds()
        {
            float r = radius * MaxScale(transform);
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }

        /// <summary>Finds the ground under the wheel (the ray starts one radius higher, so a slightly sunk wheel still finds it).</summary>
        internal void Sense()
        {
            Vector3 up = transform.up;
            RaycastHit hit;
            grounded = PhysicsWorld.Cast(transform.TransformPoint(center) + up * radius, -up, radius * 2f + suspensionDistance, ~(1 << 2), attachedRigidbody, out hit);
            groundHit = grounded ? new WheelHit { point = hit.point } : new WheelHit();
            groundDistance = grounded ? hit.distance - radius : 0f;
        }

        Vector3 Heading(Vector3 up)
        {
            return Vector3.ProjectOnPlane(Quaternion.AngleAxis(steerAngle, up) * transform.forward, up).normalized;
        }

        internal static void Drive(Rigidbody body, List<WheelCollider> wheels, float dt)
        {
            Vector3 up = body.transform.up, v = body.velocity;
            int count = 0, driven = 0, braked = 0;
            foreach (WheelCollider w in wheels)
            {
                if (!w.grounded) continue;
                count++;
                if (w.motorTorque != 0f) driven++;
                if (w.brakeTorque > 0f) braked++;
            }
            if (!body.isKinematic && count > 0)
            {
                float grip = Physics.gravity.magnitude * dt, steer = 0f;
                int steered = 0;
                foreach (WheelCollider w in wheels)
                {
                    if (!w.grounded) continue;
                    Vector3 heading = w.Heading(up);
                    float dv = Mathf.Clamp(w.motorTorque / w.radius / body.mass * dt, -grip / Math.Max(driven, 1), grip / Math.Max(driven, 1));
                    float brake = Math.Min(w.brakeTorque / w.radius / body.mass * dt, grip / Math.Max(braked, 1));
                    float after = Vector3.Dot(v, heading) + dv;
                    if (brake > 0f) dv -= Math.Abs(after) <= brake ? after : Math.Sign(after) * brake;
                    v += heading * dv;
                    if (w.steerAngle != 0f) { steer += w.steerAngle; steered++; }
                }
                Vector3 right = Vector3.ProjectOnPlane(body.transform.right, up).normalized;
                v -= right * Mathf.Clamp(Vector3.Dot(v, right), -grip, grip);
                float front = float.MinValue, back = float.MaxValue;
                foreach (WheelCollider w in wheels)
                {
                    float z = body.transform.InverseTransformPoint(w.transform.TransformPoint(w.center)).z;
                    front = Math.Max(front, z);
                    back = Math.Min(back, z);
                }
                float wheelbase = Math.Max(front - back, 0.5f);
                float forwardSpeed = Vector3.Dot(v, Vector3.ProjectOnPlane(body.transform.forward, up).normalized);
                float yaw = steered > 0 ? forwardSpeed * Mathf.Tan(steer / steered * Mathf.Deg2Rad) / wheelbase : 0f;
                body.velocity = v;
                body.angularVelocity = up * yaw;  // the ground holds pitch and roll
            }
            foreach (WheelCollider w in wheels)
                if (w.grounded) w.rpm = Vector3.Dot(v, w.Heading(up)) / (2f * Mathf.PI * w.radius) * 60f;
        }

        /// <summary>After the body moved: grounded wheels lift it back to suspension height (half the travel) and stop its fall.</summary>
        internal static void Support(Rigidbody body, List<WheelCollider> wheels)
        {
            if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) return;
            float lift = 0f;
            foreach (WheelCollider w in wheels)
            {
                w.Sense();
                if (w.grounded) lift = Math.Max(lift, w.radius + w.suspensionDistance * 0.5f - w.groundDistance);
            }
            if (lift <= 0f) return;
            Vector3 up = body.transform.up;
            body.transform.position += up * lift;
            foreach (WheelCollider w in wheels) w.groundDistance += lift;
            float fall = Vector3.Dot(body.velocity, up);
            if (fall < 0f) body.velocity -= up * fall;
        }
    }
}
