// Element of a MissionStep list: winch of the chopper (real or fake) on or off, and who operates it.
[System.Serializable]
public class MissionStepChopperWinch
{
    public _VehicleType _vehicle = _VehicleType.noVehicle;
    public bool _useWinch;
    public _TeamMateID _teamMate = _TeamMateID.nobody;
    public bool _playerIsSit;
}
