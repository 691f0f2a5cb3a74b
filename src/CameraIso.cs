/*
 * Drives one camera rig in two modes: following a target from behind with damped yaw and height,
 * or free flight from keyboard and stick input. _SetTarget picks the mode and sets the camera's
 * pitch. LateUpdate calls both handlers, and each returns at once unless its mode is active.
 */
using UnityEngine;

public class CameraIso : MonoBehaviour
{
    private static CameraIso instance;
    public Camera myCam;

    [SerializeField]
    private Transform player_target;

    float wantedRotationAngle, wantedHeight,
    currentRotationAngle, currentHeight;

    Quaternion currentRotation;

    [SerializeField]
    private float player_distance = 8,
        player_height = 5, player_heightDamping = 2,
        player_rotationDamping = 3;

    [SerializeField]
    private float flyMode_speed = 2;

    [SerializeField]
    private bool flyModeON;
    Vector3 flyDirection;
    float flyHeight;

    public static CameraIso Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        // The first instance claims the static slot; any later one destroys its own GameObject
        // before registering.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }


    /// <summary>
    /// LateUpdate runs after all Update calls, so the follow reads the target's final position for
    /// the frame.
    /// </summary>
    void LateUpdate()
    {
        _Handle_PlayerCam();
        _Handle_FlyCam();
    }

    public void _SetTarget(Transform newTarget, bool flyMode = false)
    {
        if (!flyMode)
        {
            player_target = newTarget;
            flyModeON = false;
            myCam.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            // With the target cleared, leaving fly mode needs a new target passed through this
            // method, or the follow has nothing to track.
            player_target = null;
            flyModeON = true;
            myCam.transform.rotation = Quaternion.Euler(new Vector3(35f, 0, 0));
        }
    }

    void _Handle_PlayerCam()
    {
        if (!player_target || flyModeON)
        {
            return;
        }

        wantedRotationAngle = player_target.eulerAngles.y;
        wantedHeight = player_target.position.y + player_height;

        //save current to work with deltatime lerping..
        currentRotationAngle = transform.eulerAngles.y;
        currentHeight = transform.position.y;

        //difference approximation lerping
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,
        wantedRotationAngle, player_rotationDamping * Time.deltaTime);

        // Damping times deltaTime sets the fraction of the gap closed each frame: damping 2 and
        // deltaTime 0.02 move the height 4% toward target height plus player_height.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight,
        player_heightDamping * Time.deltaTime);

        //convert rotation angle to euler...
        currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        //set position at player
        transform.position = player_target.position;

        //move camera back behind the target
        transform.position -= currentRotation * Vector3.forward * player_distance;

        // Only y is replaced, so with yaw 0 and distance 8 the camera sits 8 units behind the
        // target on z, at the damped height.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        transform.LookAt(player_target);
    }

    void _Handle_FlyCam()
    {
        if (!flyModeON)
        {
            return;
        }


        if (Input.GetKey(KeyCode.PageDown))
        {
            flyHeight = -1;
        }
        else if (Input.GetKey(KeyCode.PageUp))
        {
            flyHeight = 1;
        }
        else
        {
            flyHeight = 0;
        }

        flyDirection = new Vector3(InputManager.player.GetAxis("Left Stick X"),
        flyHeight,
        InputManager.player.GetAxis("Left Stick Y"));

        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Translate uses this object's local axes by default; Left Shift doubles
            // flyMode_speed.
            transform.Translate(flyDirection * (flyMode_speed * 2) * Time.deltaTime);
        }
        else
        {
            transform.Translate(flyDirection * flyMode_speed * Time.deltaTime);
        }
    }
}
