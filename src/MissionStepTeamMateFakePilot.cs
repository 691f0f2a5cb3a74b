// Element of a MissionStep list: shows or hides a team mate as fake pilot of the chopper.
[System.Serializable]
public class MissionStepTeamMateFakePilot
{
    public _TeamMateID _teamMate;
    public bool _showPiloting;
}
