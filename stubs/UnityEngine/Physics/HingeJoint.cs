// Stand-in for Unity's Joint and HingeJoint: keeps the jointed body's anchor where it was on the connected body when
// the joint was set up (or at that world point when connectedBody is null), turning the body about the anchor so it
// trails behind as its connected body moves. The two joined bodies don't collide with each other.
using System;
using StandIn;

namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        Rigidbody connected;
        Vector3 anchorPoint;
        [NonSerialized] bool configured, configuredAttached;
        [NonSerialized] Vector3 connectedAnchor;
        [NonSerialized] Quaternion connectedRotation;

        public Rigidbody connectedBody { get { return connected; } set { connected = value; configured = false; } }
        /// <summary>In the jointed body's local space.</summary>
        public Vector3 anchor { get { return anchorPoint; } set { anchorPoint = value; configured = false; } }

        internal void Hold()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body == null || body.isKinematic) return;
            Transform other = connected != null ? connected.transform : null;
            Vector3 current = transform.TransformPoint(anchorPoint);
            if (!configured || configuredAttached != (other != null))
            {
                configuredAttached = other != null;
                connectedAnchor = other != null ? other.InverseTransformPoint(current) : current;
                connectedRotation = other != null ? other.rotation : Quaternion.identity;
                configured = true;
            }
            Vector3 target = other != null ? other.TransformPoint(connectedAnchor) : connectedAnchor;
            if (other != null)
            {
                Vector3 up = other.up;
                Vector3 rear = body.WorldCenterOfMass();
                Vector3 from = Vector3.ProjectOnPlane(rear - current, up), to = Vector3.ProjectOnPlane(rear - target, up);
                if (from.magnitude < 0.05f || to.magnitude < 0.05f)
                {
                    from = Vector3.ProjectOnPlane(connectedRotation * Vector3.forward, up);
                    to = Vector3.ProjectOnPlane(other.rotation * Vector3.forward, up);
                }
                transform.RotateAround(current, up, Vector3.SignedAngle(from, to, up));
                connectedRotation = other.rotation;
            }
            transform.position += target - current;
            body.velocity = connected != null ? connected.velocity : Vector3.zero;
        }

        internal override void OnEngineEnable()
        {
            configured = false;
            PhysicsWorld.Register(PhysicsWorld.joints, this, true);
        }
        internal override void OnEngineDisable() { PhysicsWorld.Register(PhysicsWorld.joints, this, false); }
    }

    public class HingeJoint : Joint { }
}
