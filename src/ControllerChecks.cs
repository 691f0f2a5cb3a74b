/*
 * Identifies the active controller by matching the first Rewired joystick's name, ignoring letter
 * case, against brand substrings. Keyboard always reports active, and both Switch checks always
 * report false.
 */
using UnityEngine;

public class ControllerChecks : MonoBehaviour
{

    public static bool IsKeyboardActive()
    {
        return true;
    }

    public static bool IsXboxControllerActive()
    {
        // Either "xbox" or "xinput" in the name counts as an Xbox controller.
        return InputMatches("xbox", 0) || InputMatches("xinput", 0);
    }

    public static bool IsPS4ControllerActive()
    {
        return InputMatches("sony dualshock", 0);
    }

    public static bool IsSwitchJoyconControllerActive()
    {
        return false;
    }

    public static bool IsSwitchProControllerActive()
    {
        return false;
    }

    public static string GetControllerName(int ControllerID = 0)
    {
        string result = "No Controller";

        // Each guard prevents a null or out-of-range access; a missing joystick or an empty name
        // yields "No Controller".
        if (InputManager.player != null && InputManager.player.controllers != null && InputManager.player.controllers.Joysticks.Count > ControllerID && InputManager.player.controllers.Joysticks[ControllerID] != null)
        {
            string name = InputManager.player.controllers.Joysticks[ControllerID].name;
            if (name != "")
            {
                result = name;
            }
        }

        return result;
    }

    private static bool InputMatches(string targetControllerName, int ControllerID = 0)
    {
        bool result = false;

        targetControllerName = targetControllerName.ToLower();
        string comparedControllerName = GetControllerName(ControllerID).ToLower();

        // For example, "Sony DualShock 4" lower-cases to "sony dualshock 4", which contains "sony
        // dualshock", so the PS4 check passes.
        if (comparedControllerName.Length >= targetControllerName.Length && comparedControllerName.Contains(targetControllerName))
        {
            result = true;
        }

        return result;
    }
}
