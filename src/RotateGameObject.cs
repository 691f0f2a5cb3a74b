/*
 * Spins the object each physics step by the per-axis speeds in degrees per second, around its own
 * axes when local is set or the world axes otherwise.
 */
using UnityEngine;

public class RotateGameObject : MonoBehaviour
{
    public float rot_speed_x;
    public float rot_speed_y;
    public float rot_speed_z;
    public bool local;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if (local)
        {
            transform.Rotate(Time.fixedDeltaTime * new Vector3(rot_speed_x, rot_speed_y, rot_speed_z), Space.Self);
            return;
        }

        transform.Rotate(Time.fixedDeltaTime * new Vector3(rot_speed_x, rot_speed_y, rot_speed_z), Space.World);
    }

    // Siren beacons of the vehicles are switched on and off by message
    public void _ToogleRotation(bool value)
    {
        // Disabling the component stops FixedUpdate, so the rotation halts in place.
        enabled = value;
    }
}
