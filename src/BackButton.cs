/*
 * While enabled, marks a back action as available and, on a UICancel press from the Rewired
 * player, clicks Returnbutton and moves focus to HighlightButton; presses are ignored during the
 * main-menu fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Backbutton : MonoBehaviour
{
    public static bool BackButtonActive;
    public Button Returnbutton, HighlightButton;
    
    [SerializeField]
    private AnimationController animationControllerMainMenu;
    private void OnEnable()
    {
        BackButtonActive = true;
    }

    private void OnDisable()
    {
        BackButtonActive = false;
    }

    void Update()
    {

        // Set again every frame, so if another instance's OnDisable clears the static flag, it is
        // restored while this one is active.
        BackButtonActive = true;

        //return if animation is playing
        if (animationControllerMainMenu != null &&  animationControllerMainMenu.isPlaying()  )
        {
            return;
        }

        //check for back button press
        if (InputManager.player.GetButtonDown("UICancel"))
        {

            if (Returnbutton != null) { Returnbutton.onClick.Invoke(); }

            if (HighlightButton != null) { HighlightButton.Select(); }

        }
    }
}
