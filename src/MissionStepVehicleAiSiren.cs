// Element of a MissionStep list: siren sound and lights of an AI vehicle on or off.
[System.Serializable]
public class MissionStepVehicleAiSiren
{
    public _VehicleType _vehicle;
    public bool _sirenON;
}
