using UnityEngine;

/// <summary>
/// Audio settings asset shared by the vehicles' engine sounds (VehicleCarAudio, VehicleChopperAudio):
/// while _canPlaySound is false their engine pitch no longer follows the speed.
/// </summary>
public class AudioConfig : ScriptableObject
{
    [SerializeField] bool canPlaySound = true;

    public bool _canPlaySound { get { return canPlaySound; } }
}
