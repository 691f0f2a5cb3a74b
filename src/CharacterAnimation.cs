using UnityEngine;

/// <summary>
/// Sits on each character model (player, fake player, team mates, dogs, vehicle driver figures) and
/// drives the model's Animator through its parameters:
/// floats speedFront (0 stopped, 1 walking, 2 running), speedSide, steering (-1..1);
/// bools layDown, sneaking, itemReady, carrying, talking;
/// ints item (_ItemType), vehicle (_VehicleAnimationType, 0 = on foot), dogAction (_DogAction);
/// trigger useItem.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    Animator animator;

    // Fetched on first use: a model that has never been active has run no Awake
    Animator _animator
    {
        get
        {
            if (animator == null)
                animator = GetComponent<Animator>();
            return animator;
        }
    }

    #region ON FOOT
    public void _Play_WalkFront(float speed)
    {
        _animator.SetFloat("speedFront", speed);
    }

    public void _Play_WalkSide(float speed)
    {
        _animator.SetFloat("speedSide", speed);
    }

    public void _Play_LayDown(bool value)
    {
        _animator.SetBool("layDown", value);
    }

    public void _Play_Sneaking(bool value)
    {
        _animator.SetBool("sneaking", value);
    }
    #endregion

    #region ITEMS
    public void _Item_READY()
    {
        _animator.SetBool("itemReady", true);
    }

    public void _Item_Use(_ItemType it)
    {
        _animator.SetInteger("item", (int)it);
        _animator.SetTrigger("useItem");
    }

    public void _Item_StopUsingAllItems()
    {
        _animator.SetBool("itemReady", false);
        _animator.SetInteger("item", (int)_ItemType.handsFree);
    }
    #endregion

    #region NPCS
    public void _Npc_CarryToogle(bool value)
    {
        _animator.SetBool("carrying", value);
    }

    public void _Npc_TalkingToogle(bool value)
    {
        _animator.SetBool("talking", value);
    }

    public void _DogAction_Anim(_DogAction action)
    {
        _animator.SetInteger("dogAction", (int)action);
    }
    #endregion

    #region VEHICLES
    void _Vehicle_Set(_VehicleAnimationType type)
    {
        _animator.SetInteger("vehicle", (int)type);
    }

    public void _Vehicle_SetDriving_ATV()
    {
        _Vehicle_Set(_VehicleAnimationType.atvDriving);
    }

    public void _Vehicle_SetDriving_SnowMobile()
    {
        _Vehicle_Set(_VehicleAnimationType.snowMobileDriving);
    }

    public void _Vehicle_SetDriving_Chopper()
    {
        _Vehicle_Set(_VehicleAnimationType.chopperPilot);
    }

    public void _Vehicle_SetDriving_Tracked()
    {
        _Vehicle_Set(_VehicleAnimationType.trackedDriver);
    }

    public void _Vehicle_SetBackSeat_Cart()
    {
        _Vehicle_Set(_VehicleAnimationType.cartBackSeat);
    }

    public void _Vehicle_SetBackSeat_SnowMobileCart()
    {
        _Vehicle_Set(_VehicleAnimationType.snowCartSeat);
    }

    // Sitting on an ordinary seat (chopper, tracked, snowmobile cart bench)
    public void _Vehicle_SetBackSeat_Normal()
    {
        _Vehicle_Set(_VehicleAnimationType.chopperPassenger);
    }

    public void _Vehicle_StopDriving()
    {
        _Vehicle_Set(_VehicleAnimationType.noAnimation);
        _animator.SetFloat("steering", 0f);
    }

    // Broadcast by the player and by AI-driven ATV and snowmobile: the arms follow the handlebar
    public void _Steering_Wheel(float value)
    {
        _animator.SetFloat("steering", value);
    }
    #endregion
}
