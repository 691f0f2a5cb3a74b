using UnityEngine;

/// <summary>
/// A figure at the chopper's winch door (the team mates of VehicleChopper._winchTeamMates and the
/// fake player _winchWithPlayer). VehicleChopper shows or hides the figure and sends it, by name,
/// the pose to take; the pose goes to the Animator int "vehicle" (_VehicleAnimationType), as for
/// CharacterAnimation.
/// </summary>
public class VehicleChopperWinchCharacter : MonoBehaviour
{
    string debugTitle = "VehicleChopperWinchCharacter: ";

    [SerializeField] _VehicleAnimationType startAnimation = _VehicleAnimationType.chopperWinchOFF;
    [SerializeField] float delayTimer = 1.5f;      // time the winch door takes to open

    Animator animator;
    _VehicleAnimationType delayedAnimation;

    // The figure is activated right before it gets its first message
    Animator _animator
    {
        get
        {
            if (animator == null)
                animator = GetComponentInChildren<Animator>();
            return animator;
        }
    }

    public void _Reset()
    {
        _Play_Animation(startAnimation);
    }

    public void _Play_Animation(_VehicleAnimationType anim)
    {
        DebugManager.Log(debugTitle + transform.name + " pose " + anim + " at " + Time.time);
        CancelInvoke("_Play_DelayedAnimation");
        _animator.SetInteger("vehicle", (int)anim);
    }

    public void _Play_Animation_Delay(_VehicleAnimationType anim)
    {
        delayedAnimation = anim;
        Invoke("_Play_DelayedAnimation", delayTimer);
    }

    void _Play_DelayedAnimation()
    {
        _Play_Animation(delayedAnimation);
    }
}
