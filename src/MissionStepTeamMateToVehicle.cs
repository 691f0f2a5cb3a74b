// Element of a MissionStep list: seats a team mate in a vehicle; the animation type names the seat.
[System.Serializable]
public class MissionStepTeamMateToVehicle
{
    public _TeamMateID _teamMate;
    public _VehicleAnimationType _vehiclePosition;
}
