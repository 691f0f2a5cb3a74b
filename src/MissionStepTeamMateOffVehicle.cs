using UnityEngine;

// Element of a MissionStep list: takes a team mate out of a vehicle and places it on the map.
[System.Serializable]
public class MissionStepTeamMateOffVehicle
{
    public _TeamMateID _teamMate;
    public Transform _exitPosition;
}
