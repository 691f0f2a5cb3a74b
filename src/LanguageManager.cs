/*
 * On Awake, picks the game language by matching the Steam UI language name, case-insensitively,
 * against each configured SystemLanguage name, falling back to English, and hands the result to I2
 * Localization.
 */
using UnityEngine;
using I2.Loc;
using Steamworks;

public class LanguageManager : MonoBehaviour
{
[System.Serializable]
public struct LanguageParameters
{
    public SystemLanguage SupportedLanguage;
    public string SwitchLanguageCode;
}
public LanguageParameters[] language;

public static LanguageParameters activeLanguage;
public static int activeLanguageID;

private void Awake()
{
    // activeLanguageID is not reset here, so with no match it keeps its previous value, 0 on first
    // run.
    activeLanguage.SupportedLanguage = SystemLanguage.English;
    activeLanguage.SwitchLanguageCode = "en";

    string steamLanguage = GetSteamLanguage();

    for (int i = 0; i < language.Length; i++)
    {
        // Compares enum text, e.g. SystemLanguage.German gives "german"; if several entries match,
        // the last wins.
        if (language[i].SupportedLanguage.ToString().ToLower() == steamLanguage.ToLower())
        {
            activeLanguage = language[i];
            activeLanguageID = i;
        }
    }
    string LanguageSelectedText = activeLanguage.SupportedLanguage.ToString();

    LocalizationManager.CurrentLanguage = LanguageSelectedText;
    Debug.Log("LanguageID: " + activeLanguageID + " Language: " + LanguageSelectedText.ToLower() + " Language code: " + LanguageSelectedText.Substring(0, 2).ToLower());
}

private string GetSteamLanguage()
{
    string CurrentLanguageSelected = SteamUtils.GetSteamUILanguage();
    return CurrentLanguageSelected;
}
}
