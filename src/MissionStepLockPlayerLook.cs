// Element of a MissionStep list: locks the player's look on a target while an item is used.
[System.Serializable]
public class MissionStepLockPlayerLook
{
    public _TeamMateID _targetLook;
}
