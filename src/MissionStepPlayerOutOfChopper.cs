using UnityEngine;

// Element of a MissionStep list: player runs out of the chopper (or back in).
[System.Serializable]
public class MissionStepPlayerOutOfChopper
{
    public bool _putPlayerOut;
    public Transform _positionOfPlayer;
}
