using SaveManagerPro;
using UnityEngine;

/// <summary>
/// The player's character: the chosen profile, the gear and the item in hand, and the missions
/// completed. A persistent singleton of the boot scene. Everything is kept in the save slot of
/// SaveManagerPro: each profile under keys named after its ID ("Profile1_Name"), and the progress
/// under "ClearedLevel", the highest mission completed (0 for none), which SceneGame and PlayerHUD
/// read as well. Saving, loading and deleting a profile raise _OnSaved, _OnLoaded and _OnDeleted.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    private static CharacterManager instance;
    public static CharacterManager Instance { get { return instance; } }

    string debugTitle = "CharacterManager: ";

    public delegate void Profile_Event();
    public static event Profile_Event _OnSaved;
    public static event Profile_Event _OnLoaded;
    public static event Profile_Event _OnDeleted;

    [SerializeField] int missionsCount = 20;

    UserData characterPlayer;
    bool characterGearEquipped;
    _ItemType itemEquipped = _ItemType.handsFree;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Takes off the gear and empties the hands; the profile and the missions stay.
    /// </summary>
    public void _RESET()
    {
        characterGearEquipped = false;
        itemEquipped = _ItemType.handsFree;
    }

    // PROFILES
    public void _SetCharacterPlayer(UserData user)
    {
        characterPlayer = user;
    }

    /// <summary>
    /// Writes the profile and the progress to disc. missionNr is the mission just finished, -1 when
    /// only the profile is saved.
    /// </summary>
    public void _SaveProfileToDB(int missionNr)
    {
        DebugManager.Log(debugTitle + "salvando perfil, missao " + missionNr + " TIME " + Time.time);
        if (characterPlayer != null)
        {
            Manager.Save(_ProfileKey(characterPlayer._id, "Name"), characterPlayer._profileName);
            Manager.Save(_ProfileKey(characterPlayer._id, "FileName"), characterPlayer._fileName);
        }
        Manager.Save("ClearedLevel", _clearedLevel);
        Manager.WriteToDisc();
        if (_OnSaved != null)
        {
            _OnSaved();
        }
    }

    public void _LoadPlayerCharacterFromDB_PROFILE(int profileId)
    {
        _LoadPlayerCharacterFromDB(profileId);
    }

    public void _LoadPlayerCharacterFromDB_LOADGAME(int profileId)
    {
        _LoadPlayerCharacterFromDB(profileId);
    }

    void _LoadPlayerCharacterFromDB(int profileId)
    {
        DebugManager.Log(debugTitle + "carregando perfil " + profileId + " TIME " + Time.time);
        Manager.LoadFromDisc();
        characterPlayer = new UserData();
        characterPlayer._SetID(profileId);
        characterPlayer._SetProfileName((string)Manager.Load(_ProfileKey(profileId, "Name"), ""));
        characterPlayer._SetFileName((string)Manager.Load(_ProfileKey(profileId, "FileName"), "Player" + Manager.GetSaveSlot().ToString()));
        if (_OnLoaded != null)
        {
            _OnLoaded();
        }
    }

    /// <summary>
    /// Empties the profile's name and file; the progress of the save slot stays.
    /// </summary>
    public void _DeleteProfileToDB(int profileId)
    {
        DebugManager.Log(debugTitle + "apagando perfil " + profileId + " TIME " + Time.time);
        Manager.Save(_ProfileKey(profileId, "Name"), "");
        Manager.Save(_ProfileKey(profileId, "FileName"), "");
        Manager.WriteToDisc();
        if (characterPlayer != null && characterPlayer._id == profileId)
        {
            characterPlayer = null;
        }
        if (_OnDeleted != null)
        {
            _OnDeleted();
        }
    }

    /// <summary>
    /// The name saved for the profile of this place in the list; empty when the place is free.
    /// </summary>
    public string _GetProfileName(int profileId)
    {
        return (string)Manager.Load(_ProfileKey(profileId, "Name"), "");
    }

    string _ProfileKey(int profileId, string field)
    {
        return "Profile" + profileId + "_" + field;
    }

    // MISSIONS
    int _clearedLevel { get { return (int)Manager.Load("ClearedLevel", 0); } }

    /// <summary>
    /// The mission chosen in the missions menu (SceneGame.MissionOverwrite) if there is one, else the
    /// one after the highest completed.
    /// </summary>
    public int _Mission_GetNextAvailableMission()
    {
        if (SceneGame.MissionOverwrite != -1)
        {
            int chosenMission = SceneGame.MissionOverwrite;
            SceneGame.DisableMissionOverwrite();
            return chosenMission;
        }
        return _clearedLevel + 1;
    }

    public bool _Mission_IsAllCompleted { get { return _clearedLevel >= missionsCount; } }

    /// <summary>
    /// Raises the progress to this mission; playing an earlier mission again keeps it.
    /// </summary>
    public void _Mission_SetCompleted(int missionNr)
    {
        DebugManager.Log(debugTitle + "missao completada: " + missionNr + " TIME " + Time.time);
        if (missionNr > _clearedLevel)
        {
            Manager.Save("ClearedLevel", missionNr);
        }
    }

    // GEAR AND ITEMS
    public void _GearEquip(bool equip)
    {
        characterGearEquipped = equip;
    }

    public bool _isCharacterGearEquipped { get { return characterGearEquipped; } }

    public void _ItemEquip(_ItemType item)
    {
        itemEquipped = item;
    }

    public _ItemType _getItemEquipped { get { return itemEquipped; } }
}
