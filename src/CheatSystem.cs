/*
 * Holds debug settings set in the Inspector, reached through the static instance assigned in
 * Start; the mode getters always report Release and ignore the serialized fields.
 */
using UnityEngine;

public class CheatSystem : MonoBehaviour
{

    public enum Modes {Release, Debug };
    public enum MissionMode { Release, Debug };

    public static CheatSystem instance;

    [SerializeField] Modes mode;
    [SerializeField] MissionMode missionMode;

    [SerializeField] int MissionToLoad = 1;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }


    public Modes GetMode()
    {
        return CheatSystem.Modes.Release;

    }

    public bool _cheatMode { get { return GetMode() == Modes.Debug; } }

    public MissionMode GetMissionMode()
    {
        return MissionMode.Release;
    }

    public int GetMissionID()
    {
        // Returns the Inspector value, which is 1 by default.
        return MissionToLoad;
    }


}
