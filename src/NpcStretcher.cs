using UnityEngine;

/// <summary>
/// The stretcher of the team mates (tagged "NPCStretcher"), carried by its bearers. The player lays
/// the injured person on it: the stretcher then shows its own copy of the mission's injured person
/// and the blanket, and the bearers walk (Animator bool "walking" on every Animator under it).
/// </summary>
public class NpcStretcher : MonoBehaviour
{
    static NpcStretcher instance;
    public static NpcStretcher Instance
    {
        get
        {
            return instance;
        }
    }

    private string debugTitle = "NpcStretcher: ";

    public Transform _lookLockTargetPlayer;     // where the camera looks when locked on the stretcher
    public bool _showBlanket = true;
    public GameObject blanketObj;

    [SerializeField] GameObject[] missionNpcInjureds = new GameObject[20];     // one per mission id (index id-1)

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        _NpcInjured_HIDEALL();
    }

    void _NpcInjured_SHOW()
    {
        DebugManager.Log(debugTitle + "shows the injured person and the blanket at " + Time.time);

        missionNpcInjureds[MissionBehavior.Instance._getMissionID - 1].SetActive(true);

        if (_showBlanket)
        {
            blanketObj.SetActive(true);
        }
    }

    public void _NpcInjured_SHOW_Delay(float delayTimer)
    {
        Invoke("_NpcInjured_SHOW", delayTimer);
    }

    void _NpcInjured_HIDEALL()
    {
        blanketObj.SetActive(false);

        for (int i = 0; i < missionNpcInjureds.Length; i++)
        {
            if (missionNpcInjureds[i] != null)
            {
                missionNpcInjureds[i].SetActive(false);
            }
        }
    }

    public void _Animation_SetWalking()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].SetBool("walking", true);
        }
    }

    public void _KillObj_Delay(float delay)
    {
        Invoke("_KillObj", delay);
    }

    void _KillObj()
    {
        Destroy(gameObject);
    }
}
