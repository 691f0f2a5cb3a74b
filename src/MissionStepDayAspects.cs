// Element of a MissionStep list: changes the daytime live.
[System.Serializable]
public class MissionStepDayAspects
{
    public _DayTime _newDayTime = _DayTime.day;
}
