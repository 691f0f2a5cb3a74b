/*
 * On enable, gives every listed TextMeshPro text the sprite asset matching the detected
 * controller, so inline button icons show that controller's glyphs; PC is the fallback.
 */
using UnityEngine;
using TMPro;

public class SpriteAssetChanger : MonoBehaviour
{
    public TextMeshProUGUI[] tmpText;
    public TMP_SpriteAsset SpriteAssetPc;
    public TMP_SpriteAsset SpriteAssetPS4;
    public TMP_SpriteAsset SpriteAssetXboxOne;
    public TMP_SpriteAsset SpriteAssetSwitch;
    public Platform EditorPlatform;
    public enum Platform
    {
        Default,
        Pc,
        PS4,
        XBoxOne,
        Switch
    };

    private void OnEnable()
    {
        foreach (TextMeshProUGUI t in tmpText)
        {
            // PS4 is checked before Xbox here, the reverse of ControllerUI, and both Switch
            // controller types share one asset.
            if (ControllerChecks.IsPS4ControllerActive())
                t.spriteAsset = SpriteAssetPS4;
            else if (ControllerChecks.IsXboxControllerActive())
                t.spriteAsset = SpriteAssetXboxOne;
            else if (ControllerChecks.IsSwitchProControllerActive())
                t.spriteAsset = SpriteAssetSwitch;
            else if (ControllerChecks.IsSwitchJoyconControllerActive())
                t.spriteAsset = SpriteAssetSwitch;
            else
                t.spriteAsset = SpriteAssetPc;
        }
    }
}
