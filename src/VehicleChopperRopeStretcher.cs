/*
 * Keeps a rope object at a target's position every frame and shows the injured NPC and blanket for
 * the current mission. Only one instance is kept, reachable through Instance. At start it hides
 * every injured NPC and the blanket. It also detaches from its parent, so only the copied target
 * position moves it. Without an assigned target, it follows the cut-scene chopper's winch target.
 */
using UnityEngine;
using UnityEngine.AI;

public class VehicleChopperRopeStretcher : MonoBehaviour
{
    static VehicleChopperRopeStretcher instance;
    public static VehicleChopperRopeStretcher Instance
    {
        get
        {
            return instance;
        }
    }

    private string debugTitle = "VehicleChopperRopeStretcher: ";

    public Transform _target;
    public bool _showBlanket= true;

    public GameObject blanketObj;


    //---------CODE USED TO SPAWN NPCS (RESCUE MISSIONS)
    [SerializeField] GameObject[] missionNpcInjureds= new GameObject[20];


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

        transform.parent = null;

        // When no target is set in the Inspector, VehicleChopperCutScene.Instance must exist at
        // this point.
        if (_target == null)
        {
            _SetTarget(VehicleChopperCutScene.Instance._winchTarget);
        }
    }


    private void Update()
    {
        _Handle_Position();
    }

    void _Handle_Position()
    {
        if(_target!=null)
        {
            // Only the position is copied; rotation and scale stay the object's own.
            transform.position = _target.position;
        }
    }


    public void _SetTarget(Transform target)
    {
        _target = target;
    }

    
    public void _NpcInjured_SHOW()
    {
        DebugManager.Log(transform.name + "mostrou o NPC machucado e cobertor, em " + Time.time);

        // Mission IDs start at 1, so mission 1 shows element 0. IDs above the array length throw.
        missionNpcInjureds[MissionBehavior.Instance._getMissionID - 1].SetActive(true);

        if(_showBlanket)
        {
            blanketObj.SetActive(true);
        }
    }

    public void _NpcInjured_SHOW_Delay(float delayTimer)
    {
        Invoke("_NpcInjured_SHOW", delayTimer);
    }

    public void _NpcInjured_HIDEALL()
    {
        DebugManager.Log(transform.name + "escondeu todos NPCs machucados e cobertor, em " + Time.time);

        blanketObj.SetActive(false);

        for (int i = 0; i < missionNpcInjureds.Length; i++)
        {
            // Empty slots are skipped, so the array need not be filled.
            if (missionNpcInjureds[i] != null)
            {
                missionNpcInjureds[i].SetActive(false);
            }
        }
    }

    


    public void _KillObj_Delay(float delay)
    {
        Invoke("_KillObj", delay);
    }

    public void _KillObj()
    {
        Destroy(gameObject);
    }

}
