using UnityEngine;

/// <summary>
/// A rope of a mission, placed by a step. When it appears it takes the player on (he hangs from it, playable without
/// physics), turns on his special trigger (PlayerTriggerSpecial: it meets the markers while his controller is off)
/// and hands PlayerController its six points, 0 and 5 the ends, to go down or up along them with the vertical input.
/// MissionChat lets him go from it where the mission says so.
/// </summary>
public class MissionRope : MonoBehaviour
{
    string debugTitle = "MissionRope: ";

    [SerializeField] Transform[] points = new Transform[6];
    [SerializeField] bool climbUp;

    void Start()
    {
        DebugManager.Log(debugTitle + "player on the rope " + transform.name + " at " + Time.time);

        PlayerController player = PlayerController.Instance;
        player.transform.parent = transform;
        player._SetCharacterPlayable_WithoutPhysics();
        PlayerTriggerSpecial.Instance._ActivateCollider();

        if (climbUp)
            player._Rope_StartMovingUp(points);
        else
            player._Rope_StartMovingDown(points);
    }
}
