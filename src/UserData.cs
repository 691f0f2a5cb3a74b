/// <summary>
/// A player profile: its place in the profile list (ID), the name typed for it, and the name of the
/// save file it belongs to. CharacterManager keeps the chosen one and stores it.
/// </summary>
public class UserData
{
    string profileName = "";
    int id = -1;
    string fileName = "";

    public void _SetProfileName(string newName)
    {
        profileName = newName;
    }

    public void _SetID(int newId)
    {
        id = newId;
    }

    public void _SetFileName(string newFileName)
    {
        fileName = newFileName;
    }

    public string _profileName { get { return profileName; } }
    public int _id { get { return id; } }
    public string _fileName { get { return fileName; } }
}
