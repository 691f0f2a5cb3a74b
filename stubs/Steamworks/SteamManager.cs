// Stand-in for the Steamworks.NET SteamManager script: Initialized becomes true once a SteamManager has awoken.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    private void Awake()
    {
        Initialized = true;
    }
}
