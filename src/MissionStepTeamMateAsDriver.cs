// Element of a MissionStep list: makes a team mate the AI driver of a vehicle, or takes it off the wheel.
[System.Serializable]
public class MissionStepTeamMateAsDriver
{
    public _TeamMateID _teamMate;
    public _VehicleType _vehicle;
    public bool _setDriving;
}
