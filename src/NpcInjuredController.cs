using UnityEngine;

/// <summary>
/// The injured person of a mission (MissionBehavior.injuredNpcsInMission). Plays its injury
/// animation through the Animator int "injuredAnim" (_InjuredAnimationType), shows or hides its
/// bandages, is carried by the player and laid down on a stretcher.
/// </summary>
public class NpcInjuredController : MonoBehaviour
{
    string debugTitle = "NpcInjuredController: ";

    [SerializeField] _InjuredAnimationType animationType = _InjuredAnimationType.layingDown;
    [SerializeField] GameObject[] bandages;
    [SerializeField] GameObject[] specificObjsToDelete;     // tube, stretcher and effects of the accident scene

    Animator animator;
    _InjuredAnimationType delayedAnimation;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    void Start()
    {
        _ReSendAnimation();
    }

    public void _SendAnimation(_InjuredAnimationType anim)
    {
        DebugManager.Log(debugTitle + transform.name + " animation " + anim + " at " + Time.time);
        animationType = anim;
        _ReSendAnimation();
    }

    public void _SendAnimationDelayed(_InjuredAnimationType anim, float delay)
    {
        delayedAnimation = anim;
        Invoke("_SendDelayedAnimation", delay);
    }

    void _SendDelayedAnimation()
    {
        _SendAnimation(delayedAnimation);
    }

    // The Animator starts over when the object is activated again
    public void _ReSendAnimation()
    {
        animator.SetInteger("injuredAnim", (int)animationType);
    }

    public void _SetBeenCarried(Transform carryPoint)
    {
        _AttachTo(carryPoint);
    }

    public void _StopBeenCarried(Transform dropPoint)
    {
        _AttachTo(dropPoint);
    }

    void _AttachTo(Transform point)
    {
        transform.parent = point;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void _ShowBandages()
    {
        _SetBandages(true);
    }

    public void _HideBandages()
    {
        _SetBandages(false);
    }

    void _SetBandages(bool value)
    {
        for (int i = 0; i < bandages.Length; i++)
        {
            if (bandages[i] != null)
                bandages[i].SetActive(value);
        }
    }

    public void _Delete_SpecificObj()
    {
        for (int i = 0; i < specificObjsToDelete.Length; i++)
        {
            if (specificObjsToDelete[i] != null)
                Destroy(specificObjsToDelete[i]);
        }
    }
}
