/*
 * Places each wheel model on the ground under its WheelCollider every frame and turns it to match
 * the collider, adding a steering yaw on front wheels. Update first moves each graphic by
 * raycasting down from the collider centre, then sets its rotation. The steering value arrives
 * through _WheelTurn and is kept in myTurningWheel until the next call.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VehicleSnowWheel : MonoBehaviour {

    [SerializeField] private WheelCollider[] wheelColliders = new WheelCollider[2];
    [SerializeField] private Transform[] wheelGraphics = new Transform[2];
    [SerializeField] private bool[] isFrontWheel = new bool[2];   // Select true for the FRONT wheels and false for the BACK Wheels

    [HideInInspector] public float myTurningWheel = 0f;
    private float extraTurn = 1.3f;             // this value is to compensate the turn movement of the wheels

    // extra data to help fixing position/rotation of the model
    [Space(5f)]

    Vector3[] updatedPosition = new Vector3[2];
    Quaternion[] updatedRotation = new Quaternion[2];

    private float rotationValue;
    void Awake()
    {
        // Resized to the collider count so the per-wheel buffers match; wheelGraphics and
        // isFrontWheel are indexed by the same i, so they need at least as many entries as
        // wheelColliders.
        updatedPosition = new Vector3[wheelColliders.Length];
        updatedRotation = new Quaternion[wheelColliders.Length];
    }

    void Update()
    {
        Handle_RealPhysics_ForPosition();
        Handle_RealPhysics_ForRotation();
    }

    void Handle_RealPhysics_ForPosition()
    {
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            Vector3 wheelColliderPosition = wheelColliders[i].transform.TransformPoint(wheelColliders[i].center);

            RaycastHit hit;
            // Ray length is suspension travel plus radius, e.g. 0.3 + 0.5 = 0.8; a hit means the
            // tyre touches ground within travel, so the wheel centre is placed one radius above
            // the hit point.
            if (Physics.Raycast(wheelColliderPosition, -wheelColliders[i].transform.up, out hit, wheelColliders[i].suspensionDistance + wheelColliders[i].radius))
            {
                updatedPosition[i] = hit.point + (wheelColliders[i].transform.up * wheelColliders[i].radius);
            }
            else
            {
                // Nothing in reach: the wheel hangs at full suspension extension below the
                // collider centre.
                updatedPosition[i] = wheelColliderPosition - (wheelColliders[i].transform.up * wheelColliders[i].suspensionDistance);
            }

            wheelGraphics[i].position = updatedPosition[i];
        }
    }

    void Handle_RealPhysics_ForRotation()
    {
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            if (isFrontWheel[i])
            {
                // Front wheels take the collider rotation plus a yaw of myTurningWheel *
                // extraTurn, e.g. 20 * 1.3 = 26 degrees.
                updatedRotation[i] = wheelColliders[i].transform.rotation * Quaternion.Euler(0, myTurningWheel * extraTurn, 0);
              
            }
            else
            {
                updatedRotation[i] = wheelColliders[i].transform.rotation * Quaternion.Euler(0, 0, 0);
            }

            wheelGraphics[i].rotation = updatedRotation[i];
        }
    }

    public void _WheelTurn(float value)
    {
        myTurningWheel = value;
    }

    
}
