using UnityEngine;

// Element of a MissionStep list: moves a team mate, the fake player or the player.
[System.Serializable]
public class MissionStepTeamMateRepos
{
    public _TeamMateID _teamMate;
    public Transform _destinyPos;
}
