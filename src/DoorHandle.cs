using UnityEngine;

/// <summary>
/// A door that the player or a team mate opens by walking up to it (PlayerController and
/// NpcTeamMateController raycast for the "Door" tag). The hinge turns 90 degrees about its Y axis,
/// away from whoever opened it, and the door stays open. The door leaf must extend along the
/// hinge's local +X axis.
/// </summary>
public class DoorHandle : MonoBehaviour
{
    string debugTitle = "DoorHandle: ";

    [SerializeField] Transform doorHinge;       // the pivot that turns; this transform when empty
    [SerializeField] float openAngle = 90f;
    [SerializeField] float openSpeed = 3f;

    bool opened;
    Quaternion openRotation;

    public void _OpenDoor(Transform opener)
    {
        if (opened)
            return;

        if (doorHinge == null)
            doorHinge = transform;

        // Opened from the front (+Z) it swings to the back, and the other way round
        float side = Vector3.Dot(opener.position - doorHinge.position, doorHinge.forward);
        openRotation = doorHinge.localRotation * Quaternion.Euler(0, side >= 0 ? openAngle : -openAngle, 0);
        opened = true;

        DebugManager.Log(debugTitle + transform.name + " opened by " + opener.name + " at " + Time.time);
    }

    void Update()
    {
        if (opened)
            doorHinge.localRotation = Quaternion.Slerp(doorHinge.localRotation, openRotation, openSpeed * Time.deltaTime);
    }
}
