// Stand-in for the Steamworks.NET SteamManager script: Initialized becomes true once a SteamManager has awoken (false again after an engine reset).
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    static SteamManager() { StandIn.Engine.Resetting += () => Initialized = false; }

    private void Awake()
    {
        Initialized = true;
    }
}
