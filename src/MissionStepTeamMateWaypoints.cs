// Element of a MissionStep list: waypoint path for a team mate or the fake player: "N", "NaM" or "NrM", comma separated.
[System.Serializable]
public class MissionStepTeamMateWaypoints
{
    public _TeamMateID _teamMate;
    public string _waypoints = "";
    public float _delayMove;
    public bool _goRunning;
}
