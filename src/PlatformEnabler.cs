/*
 * Activates or deactivates a target GameObject according to the Status field chosen for the
 * running platform, applying the choice on Awake and again whenever the component is enabled. The
 * platform comes from GetPlatformSettings, which always reports Pc, so only the Pc field affects
 * the result. With no Target assigned, the component's own GameObject is switched, which can
 * deactivate the object that holds this script.
 */
using UnityEngine;

/// <summary>
/// Platform Enabler is a simple bit of code which enables you to customize what
/// of your infrastructure should be enabled on different platforms. E.g. if you
/// want a specific UI element to be visible only on PC platforms, or a specific
/// light to be used only on certain platforms, you can do that simply by having
/// this script control that element, and enable the platformts. The platform
/// enabler has public options which can be selected, and then at runtime it will
/// detect the platformh, and set the enabled state of the gameobject it is
/// attached to accordingly
/// </summary>
public class PlatformEnabler : MonoBehaviour
{
    public enum PlatformOption { Pc, Sony_PS4, Microsoft_XBoxOne, Nintendo_Switch }; /// Selectable platforms
    public enum Status { Enabled, Disabled }; /// Enabled or disabled

    [Header("Default Settings")]
    /// <summary>Target is the gameobject which will enabled/disabled, based on the platform settings below</summary>
    public GameObject Target;

    [Header("Platform Settings")]
    // Choose to enable for specific platforms
    /// <summary>Set game to be enabled/disabled for Windows</summary>
    public Status Pc = Status.Enabled;
    /// <summary>Set game to be enabled/disabled for PS4</summary>
    public Status PS4 = Status.Disabled;
    /// <summary>Set game to be enabled/disabled for XBox One</summary>
    public Status XBoxOne = Status.Disabled;
    /// <summary>Set game to be enabled/disabled for Switch</summary>
    public Status Switch = Status.Disabled;

    /// SelectedPlatform returns the desired platform, round from the function
    /// @GetPlatformSetting
    private PlatformOption SelectedPlatform
    {
        // Evaluated on every read; no value is cached.
        get { return GetPlatformSettings(); }

    }
    /// <summary>
    /// Gets the current platform setting
    /// </summary>
    /// <returns>The current platform setting.</returns>
    private PlatformOption GetPlatformSettings()
    {
        // /!\ This is the platform to edit when porting to new platforms /!\

        return PlatformOption.Pc;
    }

    /// <summary>
    /// Awake this instance. Runs SelectPlatform
    /// </summary>
    private void Awake()
    {
        // On first activation both Awake and OnEnable run, so the same state is applied twice.
        SelectPlatform();
    }
    /// <summary>
    /// Raises the enable event. Runs SelectPlatform
    /// </summary>
    private void OnEnable()
    {
        SelectPlatform();
    }

    /// <summary>
    /// Selects the platform and enabled/diables target gameobject
    /// </summary>
    private void SelectPlatform()
    {
        // Use gameobject as target if there is not object set
        if (Target == null)
        {
            // The fallback is stored, so later calls keep switching this object.
            Target = this.gameObject;
        }

        // Double-check if guess Target is a gameground, and not something else
        if (Target.GetType() == typeof(GameObject))
        {
            // SetActive(false) on the own object also stops this component, and turning the object
            // back on runs OnEnable, which switches it off again while Pc stays Disabled.
            Target.SetActive(PlatFormConverter(SelectedPlatform));
        }
    }

    /// <summary>
    /// Given a platform from SelectedPlatform, converts the status and returns a bool
    /// </summary>
    /// <returns><c>true</c>, if converter was platformed, <c>false</c> otherwise.</returns>
    /// <param name="SelectedPlatform">Selected platform.</param>
    private bool PlatFormConverter(PlatformOption SelectedPlatform)
    {
        // Starts as Disabled, so an option without a matching branch yields false.
        Status state = Status.Disabled;

        // For example, on Pc with the Pc field set to Enabled, state becomes Enabled and the
        // method returns true.
        if (SelectedPlatform == PlatformOption.Pc)
        {
            state = Pc;
        }

        if (SelectedPlatform == PlatformOption.Sony_PS4)
        {
            state = PS4;
        }

        if (SelectedPlatform == PlatformOption.Microsoft_XBoxOne)
        {
            state = XBoxOne;
        }
        if (SelectedPlatform == PlatformOption.Nintendo_Switch)
        {
            state = Switch;
        }

        if (state == Status.Enabled)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

}
