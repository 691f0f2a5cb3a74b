// Element of a MissionStep list: hides or shows a team mate's renderers.
[System.Serializable]
public class MissionStepTeamMateHide
{
    public _TeamMateID _teamMate;
    public bool _hide;
}
