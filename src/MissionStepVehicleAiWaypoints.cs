// Element of a MissionStep list: waypoint path for an AI vehicle, or the order to stop following.
[System.Serializable]
public class MissionStepVehicleAiWaypoints
{
    public _VehicleType _vehicle;
    public bool _stopFollowingWps;
    public string _waypoints = "";
}
