using UnityEngine;

// Element of a MissionStep list: recreates the injured NPCs at another place with another animation.
[System.Serializable]
public class MissionStepInjuredReCreate
{
    public Transform _newPosToCreate;
    public _InjuredAnimationType _animToPlay = _InjuredAnimationType.layingDown;
}
