// Element of a MissionStep list: new animation for the injured NPCs found by tag.
[System.Serializable]
public class MissionStepInjuredNewAnim
{
    public string _tagToSearch = "NPCInjured";
    public _InjuredAnimationType _newAnim = _InjuredAnimationType.layingDown;
}
