/*
 * Holds one mission's settings as a plain serializable object. The id, name, weather, time of day
 * and start picture are serialized for the inspector, while the description and completion flag
 * change only through the _Set methods. All of them are read back through get-only properties.
 */
using UnityEngine;

[System.Serializable]
public class MissionData
{
    //geralzçao
    [SerializeField] int id;
    [SerializeField] string missionName;
    /// <summary>
    /// These two private fields lack [SerializeField], so Unity serialization leaves them out. They
    /// keep their constructor values until code sets them.
    /// </summary>
    string missionDescription;
    bool completed;

    [SerializeField] _DayTime dayTime;
    [SerializeField] _FogCondition fogCondition;
    [SerializeField] _WindCondition windCondition;
    [SerializeField] _ClimateCondition climateSnow;

    //oura data

    [SerializeField] Texture2D missionStartPicture = null;     //imagem na criacao de missoes

    /// <summary>
    /// The defaults mark an unset mission with id -1 and an empty name.
    /// </summary>
    public MissionData()
    {
        id = -1;
        missionName = "";
        missionDescription = "";
        completed = false;
        dayTime = _DayTime.sunrise;
        fogCondition = _FogCondition.noFog;
        windCondition = _WindCondition.noWind;
        climateSnow = _ClimateCondition.noSnow;
    }

    public void _SetID(int nr)
    {
        id = nr;
    }

    public void _SetMissionName(string data)
    {
        missionName = data;
    }

    public void _SetDescription(string data)
    {
        missionDescription = data;
    }

    public void _SetCompleted()
    {
        completed = true;
    }

    //GETS
    public int _id
    {
        get { return id; }
    }
    public string _missionName
    {
        get { return missionName; }
    }
    public string _missionDescription
    {
        get { return missionDescription; }
    }
    public bool _completed
    {
        get { return completed; }
    }
    public _ClimateCondition _climateSnow
    {
        get { return climateSnow; }
    }
    public _DayTime _dayTime
    {
        get { return dayTime; }
    }
    public _FogCondition _fogCondition
    {
        get { return fogCondition; }
    }
    public _WindCondition _windCondition
    {
        get { return windCondition; }
    }
    public Texture2D _missionStartPicture
    {
        get { return missionStartPicture; }
    }

    //CICLO
    public bool _hasLightning = false;
    /// <summary>
    /// These are public, so Unity serializes them and each mission can override the three starting
    /// values.
    /// </summary>
    public float _start1 = 2400;             //cada missao terá um inicio
    public float _start2 = 1200;             //cada missao terá um inicio
    public float _start3 = 600;             //cada missao terá um inicio

}
