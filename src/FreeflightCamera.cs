/*
 * Debug fly camera: while the right mouse button is held, mouse movement yaws and pitches the
 * object, and the left stick moves it along its own forward and right axes, faster while Button3
 * is held.
 */
using UnityEngine;

public class FreeflightCamera : MonoBehaviour
{
    public float speedNormal = 10f;
    public float speedFast = 50f;
    public float mouseSensitivityX = 5f;
    public float mouseSensitivityY = 5f;

    /// <summary>
    /// Pitch is accumulated here rather than read back from the transform, because Euler angles
    /// read back wrap to 0 to 360 and would defeat the clamp.
    /// </summary>
    float rotY;

    void Start()
    {
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void Update()
    {
        if (Input.GetMouseButton(1))
        {
            float rotX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * mouseSensitivityX;
            rotY += Input.GetAxis("Mouse Y") * mouseSensitivityY;
            // Stops just short of 90 degrees either way so the view never flips over the vertical.
            rotY = Mathf.Clamp(rotY, -89.5f, 89.5f);
            transform.localEulerAngles = new Vector3(-rotY, rotX, 0f);
        }

        float forward = InputManager.player.GetAxis("Left Stick Y");
        float sideways = InputManager.player.GetAxis("Left Stick X");

        if (forward != 0f)
        {
            float speed = InputManager.player.GetButton("Button3") ? speedFast : speedNormal;
            Vector3 trans = new Vector3(0f, 0f, forward * speed * Time.deltaTime);
            gameObject.transform.localPosition += gameObject.transform.localRotation * trans;
        }

        if (sideways != 0f)
        {
            float speed = InputManager.player.GetButton("Button3") ? speedFast : speedNormal;
            Vector3 trans = new Vector3(sideways * speed * Time.deltaTime, 0f, 0f);
            gameObject.transform.localPosition += gameObject.transform.localRotation * trans;
        }
    }
}
