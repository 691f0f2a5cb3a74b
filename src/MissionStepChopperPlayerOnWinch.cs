// Element of a MissionStep list: player hanging on the winch and the team mate commanding it.
[System.Serializable]
public class MissionStepChopperPlayerOnWinch
{
    public _TeamMateID _teamMateOperatingWinch = _TeamMateID.nobody;
    public bool _putPlayerOnWinch;
}
