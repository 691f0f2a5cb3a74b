// Element of a MissionStep list: puts the rescue gear on or off a team mate, the player or the cutscene fake player.
[System.Serializable]
public class MissionStepTeamMateGear
{
    public _TeamMateID _teamMate;
    public bool _setGear;
}
