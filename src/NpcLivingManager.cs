using UnityEngine;

/// <summary>
/// The ambient ("living") people of the game scene. _RESET_Delayed brings them all back, after the
/// delay, active and at the positions and rotations they had when the scene started; the ones a
/// mission destroyed are skipped.
/// </summary>
public class NpcLivingManager : MonoBehaviour
{
    private static NpcLivingManager instance;
    public static NpcLivingManager Instance { get { return instance; } }

    string debugTitle = "NpcLivingManager: ";

    [SerializeField] GameObject[] livingNpcs;
    Vector3[] startPositions;
    Quaternion[] startRotations;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        startPositions = new Vector3[livingNpcs.Length];
        startRotations = new Quaternion[livingNpcs.Length];
        for (int i = 0; i < livingNpcs.Length; i++)
        {
            startPositions[i] = livingNpcs[i].transform.position;
            startRotations[i] = livingNpcs[i].transform.rotation;
        }
    }

    public void _RESET_Delayed(float delay)
    {
        Invoke("_RESET", delay);
    }

    void _RESET()
    {
        DebugManager.Log(debugTitle + "resetando NPCs do ambiente TIME " + Time.time);
        for (int i = 0; i < livingNpcs.Length; i++)
        {
            if (livingNpcs[i] == null)
            {
                continue;
            }
            livingNpcs[i].SetActive(true);
            livingNpcs[i].transform.position = startPositions[i];
            livingNpcs[i].transform.rotation = startRotations[i];
        }
    }
}
