using UnityEngine;

// Element of a MissionStep list: moves a vehicle.
[System.Serializable]
public class MissionStepVehicleRepos
{
    public _VehicleType _vehicle;
    public Transform _destinyPos;
}
