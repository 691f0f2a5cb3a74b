/*
 * Options screen for resolution, fullscreen, quality level and anti-aliasing, with the values kept
 * in static fields so they persist between menu openings and can be loaded at boot through the
 * static LoadSettings. Button handlers cycle a value and refresh its label only; the screen and
 * the save file change only in ApplySettings, which applies every value, saves each under its key,
 * writes settings to disc and forwards them to MainManager. Each time the menu is enabled the
 * values are reloaded from Manager and the dropdown is rebuilt from the distinct supported
 * resolutions.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveManagerPro;
using UnityEngine.UI;
using System.Linq;
using I2.Loc;

public class OptionsMenu : MonoBehaviour
{
public Dropdown dropdown;
/// <summary>
/// Deduplicated list that the dropdown and the cycling SetResolution index into; filled on enable.
/// </summary>
private static Resolution[] resolutions;

public Text ResolutionText;
public Text FullscreenText;
static private Resolution resolution = new Resolution();
/// <summary>
/// Index into resolutions of the shown resolution; SetResolution() steps it by one and wraps to 0
/// past the end.
/// </summary>
static private int iSelectedResolution = 0;
static private bool fullscreen = true;
static private int QualityLevel = 0;
/// <summary>
/// 1 (FXAA) is also the default handed to LoadSettings when reading the stored level for the first
/// time.
/// </summary>
static private int AntialiasingLevel = 1;
public Text QualityLevelText;
public Text AntialiasingLevelText;


private void OnEnable()
{
    LoadSettings();

    dropdown.ClearOptions();

    SetFullscreenText();
    GetResolution();
    SetQualityText();
    SetAntiAliasingText();

    List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

    resolutions = GetResolutions();
    // Falls back to the first entry when the stored resolution is not listed; matching ignores
    // refresh rate, so when several entries share width and height the last one is selected.
    iSelectedResolution = 0;
    for (int i = 0; i < resolutions.Length; i++)
    {
        Dropdown.OptionData data = new Dropdown.OptionData(resolutions[i].width.ToString() + " x " + resolutions[i].height.ToString());
        options.Add(data);
        if ((resolutions[i].width == resolution.width) && (resolutions[i].height == resolution.height))
        {
            iSelectedResolution = i;
        }
    }

    dropdown.AddOptions(options);

    dropdown.value = iSelectedResolution;

    dropdown.Select();

}

private static Resolution[] GetResolutions()
{
    // Distinct compares whole Resolution values, so entries differing only in refresh rate stay
    // separate.
    return Screen.resolutions.Distinct().ToArray();
}

private void SetResolution(int index)
{
    iSelectedResolution = index;
    // Wraps to the first entry, e.g. with 5 resolutions index 5 becomes 0; resolutions must
    // already be filled by OnEnable.
    if (iSelectedResolution >= resolutions.Length) iSelectedResolution = 0;

    resolution.width = resolutions[iSelectedResolution].width;
    resolution.height = resolutions[iSelectedResolution].height;
    resolution.refreshRate = resolutions[iSelectedResolution].refreshRate;
    // Refreshes ResolutionText only; the screen itself changes in ApplySettings.
    GetResolution();
}

public void SetFullscreen()
{
    fullscreen = !fullscreen;

    SetFullscreenText();
}

private void SetFullscreenText()
{
    string activeSetting = "On";
    if (fullscreen == false) { activeSetting = "Off"; }
    FullscreenText.text = LocalizationManager.GetTranslation(activeSetting);
}

private void SetQualityText()
{
    string activeSetting = "ERROR";

    if (QualityLevel == 0) { activeSetting = "Low"; }
    if (QualityLevel == 1) { activeSetting = "Mid"; }
    if (QualityLevel == 2) { activeSetting = "High"; }
    if (QualityLevel == 3) { activeSetting = "Very High"; }

    QualityLevelText.text = LocalizationManager.GetTranslation(activeSetting);
}

private void SetAntiAliasingText()
{
    string activeSetting = "ERROR";

    // Only the Off label is localized; the technique names are shown as they are.
    if (AntialiasingLevel == 0) { activeSetting = LocalizationManager.GetTranslation("Off"); }
    if (AntialiasingLevel == 1) { activeSetting = "FXAA"; }
    if (AntialiasingLevel == 2) { activeSetting = "SMAA"; }
    if (AntialiasingLevel == 3) { activeSetting = "TAA"; }

    AntialiasingLevelText.text = activeSetting;
}



public static int GetAntiAliasingLevel()
{
    return AntialiasingLevel;
}


public static void LoadSettings()
{
    // The second argument of each read is its default: current screen size, 60 Hz, current
    // fullscreen state, quality 3 and the current anti-aliasing level.
    resolution.width = (int)Manager.LoadSettings("ResolutionWidth", Screen.width);
    resolution.height = (int)Manager.LoadSettings("ResolutionHeight", Screen.height);
    resolution.refreshRate = (int)Manager.LoadSettings("ResolutionRefreshRate", 60);
    fullscreen = (bool)Manager.LoadSettings("Fullscreen", Screen.fullScreen);
    // Applied without a refresh rate, unlike ApplySettings.
    Screen.SetResolution(resolution.width, resolution.height, fullscreen);

    QualityLevel = (int)Manager.LoadSettings("QualityLevel", 3);
    QualitySettings.SetQualityLevel(QualityLevel);

    AntialiasingLevel = (int)Manager.LoadSettings("AntialiasingLevel", AntialiasingLevel);
    CameraViewDistance.SetCameraAntialiasingLevel(AntialiasingLevel);

    DebugSettings();
}

public void GetResolution()
{
    ResolutionText.text = resolution.width.ToString() + "x" + resolution.height.ToString() + " " + resolution.refreshRate + "Hz";
}

public void SetResolution()
{
    Debug.Log("SetResolution");
    SetResolution(iSelectedResolution + 1);
}

public void SetQuality()
{
    // Cycles 0, 1, 2, 3, then back to 0.
    QualityLevel++;

    if (QualityLevel > 3)
        QualityLevel = 0;

    SetQualityText();
}

public void SetAntialiasingLevel()
{
    AntialiasingLevel++;

    if (AntialiasingLevel > 3)
        AntialiasingLevel = 0;

    SetAntiAliasingText();
}

public void ApplySettings()
{
    // Applies to the screen first, then saves each value under its key; WriteSettingsToDisc then
    // persists them together.
    Screen.SetResolution(resolution.width, resolution.height, fullscreen, resolution.refreshRate);
    Manager.SaveSettings("ResolutionWidth", resolution.width);
    Manager.SaveSettings("ResolutionHeight", resolution.height);
    Manager.SaveSettings("ResolutionRefreshRate", resolution.refreshRate);
    Manager.SaveSettings("Fullscreen", fullscreen);

    QualitySettings.SetQualityLevel(QualityLevel);
    Manager.SaveSettings("QualityLevel", QualityLevel);

    CameraViewDistance.SetCameraAntialiasingLevel(AntialiasingLevel);
    Manager.SaveSettings("AntialiasingLevel", AntialiasingLevel);


    Manager.WriteSettingsToDisc();

    // MainManager reapplies its own stored options at the next start.
    MainManager.Instance._SetFullScreen(fullscreen ? 1 : 0);
    MainManager.Instance._SetQualityLevel(QualityLevel);
    MainManager.Instance._SetResolutionDirectly(resolution.width, resolution.height);

    DebugSettings();
}

private static void DebugSettings()
{
    //Determine active settings
    string activeResolution = resolution.width.ToString() + "x" + resolution.height.ToString() + " " + resolution.refreshRate + "Hz";

    //Determine supported resolutions
    Resolution[] resolutionsString = GetResolutions();
    List<string> supportedResolutionsList = new List<string>();
    for (int i = 0; i < resolutionsString.Length; i++)
    {
        supportedResolutionsList.Add(resolutionsString[i].width.ToString() + "x" + resolutionsString[i].height.ToString() + " " + resolutionsString[i].refreshRate + "Hz");
    }
    // Each entry gets a trailing newline and they are joined with no separator, giving one
    // resolution per log line.
    string supportedResolutions = string.Join("", new List<string>(supportedResolutionsList).ConvertAll(i => i.ToString() + "\n").ToArray());


    // Get string of active settings
    string activeFullscreenSetting = "On";
    if (fullscreen == false) { activeFullscreenSetting = "Off"; }

    string activeQualitySetting = "ERROR";

    if (QualityLevel == 0) { activeQualitySetting = "Low"; }
    if (QualityLevel == 1) { activeQualitySetting = "Mid"; }
    if (QualityLevel == 2) { activeQualitySetting = "High"; }
    if (QualityLevel == 3) { activeQualitySetting = "Very High"; }

    string activeAntialiasingSetting = "ERROR";

    if (AntialiasingLevel == 0) { activeAntialiasingSetting = "Off"; }
    if (AntialiasingLevel == 1) { activeAntialiasingSetting = "FXAA"; }
    if (AntialiasingLevel == 2) { activeAntialiasingSetting = "SMAA"; }
    if (AntialiasingLevel == 3) { activeAntialiasingSetting = "TAA"; }

    // Debug.log all setting
    Debug.Log("OptionsMenu: " + "\nFullscreen: " + activeFullscreenSetting + "\nQuality Level: " + activeQualitySetting + "\nAntiAliasing Level: " + activeAntialiasingSetting + "\nSet Resolution: " + activeResolution + "\nSupported Resolutions: " + supportedResolutions);

}

}
