// Element of a MissionStep list: action of a dog.
[System.Serializable]
public class MissionStepDogAction
{
    public _TeamMateID _teamMate;
    public _DogAction _dogAction;
}
