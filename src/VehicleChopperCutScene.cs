/*
 * Drives a scripted helicopter for cut scenes. It flies forward along a list of waypoint objects
 * found by name, spins its rotors, lowers or raises a winch, and can schedule itself and the rope
 * object for destruction. Start parses defaultWpPath into the list and starts moving. From then
 * on, a coroutine advances the current index when the chopper is within 4 units of the waypoint,
 * Update turns the chopper toward that waypoint, and LateUpdate moves it forward. Reaching the end
 * of the list stops all movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleChopperCutScene : MonoBehaviour
{
    static VehicleChopperCutScene instance;
    public static VehicleChopperCutScene Instance
    {
        get
        {
            return instance;
        }
    }

    private string debugTitle = "VehicleChopperCutScene: ";

    [Header("Config.")]
    [SerializeField] float currentSpeedFront;
    [SerializeField] float moveSpeed = 2;
    [SerializeField] float rotateSpeed = 10;
    Vector3 moveDirection = Vector3.zero;
    [SerializeField] bool canFollowWaypoints;

    //MISSION RELATED
    [SerializeField] string defaultWpPath="";

    //WAYPOINTS
    [SerializeField] List<Transform> waypointsList;
    int wpCurrent = 0;

    //VISUAL
    [SerializeField] float rotorSpeed = 80;
    public Transform upRotorEngine;
    public Transform backRotorEngine;
    [SerializeField] float rotationPower;

    public bool _makeCamFollow = true;
    public Transform camPosToFollow;

    public float _autoKillTimer;


    public Transform _winchObjGroup;
    Vector3 _winchStartScale;
    public float _winchMinSize = 0.04699991f;
    public float _winchMaxSize = 1.99f;
    public float _winchCurrentSize = 0.04699991f;
    public float _winchStretchSpeed = 0.5f;
    public bool _winchON;
    public int _teamMateOnWinch = -1;

    public GameObject[] _winchWithNPCs;

    public Transform _winchTarget;
    public Transform _winchLockCam;


    private void Awake()
    {
        // A second copy destroys itself before registering, so Instance keeps pointing at the
        // first one created.
        if (instance != null)
        {
            DebugManager.Log("JA EXISTE UM VEICULO CRIADO IGUAL A ESTE " + transform.name);
            Destroy(gameObject);
            return;
        }
        instance = this;

        _RESET();
    }

    private void Start()
    {
        for (int i = 0; i < _winchWithNPCs.Length; i++)
        {
            _winchWithNPCs[i].SetActive(false);
        }
        // Values 0 to 2 select one NPC to show on the winch. Any other value leaves them all
        // hidden.
        if (_teamMateOnWinch >= 0 && _teamMateOnWinch < 3)
        {
            _Winch_SetNPCS((_TeamMateID)_teamMateOnWinch);
        }

        if (_winchObjGroup != null)
        {
            // The start scale is captured so the winch animation can change only the Y scale and
            // keep X and Z.
            _winchStartScale = _winchObjGroup.localScale;
        }

        if (defaultWpPath!="")
        {
            DebugManager.Log(debugTitle + "Setando WPs e iniciando movimento..." + Time.time);
            _Waypoint_SearchAndSet(defaultWpPath);
            _StartMovingInWaypoints();

            if(_makeCamFollow)
            {
                _SetCam();
            }
        }

        

        // The coroutine starts even without a path, so waypoints set later through
        // _Waypoint_SearchAndSet are followed once _StartMovingInWaypoints is called.
        StartCoroutine(_Handle_NextWP());


        if(_autoKillTimer > 0)
        {
            _KillObj_Delay(_autoKillTimer);
        }
    }



    void Update()
    {
        _Handle_Rotation();
        _Handle_Animations();
        _Handle_WinchAnim();
    }
    

    private void LateUpdate()
    {
        _Handle_Movement();
    }

    public void _RESET()
    {
    }

    void _Handle_Movement()
    {
        if (!canFollowWaypoints)
        {
            return;
        }

        // Moves along the chopper's own forward axis at currentSpeedFront * moveSpeed units per
        // second, for example 1 * 2 = 2. Turning is left to _Handle_Rotation.
        moveDirection = new Vector3(0, 0, currentSpeedFront) * moveSpeed;

        transform.Translate(moveDirection * Time.smoothDeltaTime);
    }

    void _Handle_Rotation()
    {
        if (!canFollowWaypoints)
        {
            return;
        }

        Vector3 lookVector = waypointsList[wpCurrent].position - transform.position;

        // Skips turning when almost on the waypoint, where the direction is too short to give a
        // stable LookRotation.
        if (lookVector.magnitude < 0.1f)
        {
            return;
        }

        // The Slerp factor is rotateSpeed * frame time, for example 10 * 0.016 = 0.16 of the
        // remaining angle per frame, so the turn eases in rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookVector), rotateSpeed * Time.smoothDeltaTime);



    }

    public void _Handle_Animations()
    {
        //faz as helices rodarem
        upRotorEngine.Rotate(0, rotationPower * rotorSpeed * Time.smoothDeltaTime, 0, Space.Self);
        backRotorEngine.Rotate(0, rotationPower * rotorSpeed * Time.smoothDeltaTime, 0, Space.Self);
    }

    public void _SetCam()
    {
        CameraManager.Instance._SetForCam_TPS(camPosToFollow);
    }


    // PATH ---------------------------------
    public void _StartMovingInWaypoints()
    {
        DebugManager.Log(transform.name + ": Começa a se mover pelos waypoints");
        canFollowWaypoints = true;

        currentSpeedFront = 1;
    }

    public void _StartMovingInWaypoints_WithDelay(float delayTime)
    {
        Invoke("_StartMovingInWaypoints", delayTime);
    }

    public void _Waypoint_SearchAndSet(string path)
    {
        DebugManager.Log(transform.name + ": Procurando WPs no path: " + path);

        // Replaces the list and restarts from its first entry.
        wpCurrent = 0;
        waypointsList = new List<Transform>();

        // Tokens are separated by commas. "AaB" adds waypoint_A up to waypoint_B, "ArB" adds
        // waypoint_A down to waypoint_B, and any other token names a single waypoint. For example,
        // "1a3,7r5,10" gives waypoint_1, 2, 3, 7, 6, 5, 10. A range written the wrong way round,
        // such as "5a3", adds nothing. A non-numeric bound makes int.Parse throw. A missing object
        // makes GameObject.Find return null, so reading .transform throws.
        string[] searchWPSeparator = path.Split(',');
        for (int i = 0; i < searchWPSeparator.Length; i++)
        {
            string[] searchWPSeparatorAllUniques= searchWPSeparator[i].Split('a');
            if(searchWPSeparatorAllUniques.Length > 1)
            {
                int minIndex = int.Parse(searchWPSeparatorAllUniques[0]);
                int maxIndex = int.Parse(searchWPSeparatorAllUniques[1]);
                for(int j = minIndex; j <= maxIndex; j++)
                {
                    Transform newWp = GameObject.Find("waypoint_" + j.ToString()).transform;
                    waypointsList.Add(newWp);
                }
            }
            else
            {
                string[] searchWPSeparatorAllUniquesReverse = searchWPSeparator[i].Split('r');
                if(searchWPSeparatorAllUniquesReverse.Length > 1)
                {
                    int minIndex = int.Parse(searchWPSeparatorAllUniquesReverse[1]);
                    int maxIndex = int.Parse(searchWPSeparatorAllUniquesReverse[0]);
                    for (int j = maxIndex; j >= minIndex; j--)
                    {
                        Transform newWp = GameObject.Find("waypoint_" + j.ToString()).transform;
                        waypointsList.Add(newWp);
                    }
                }
                else
                {
                    Transform newWp = GameObject.Find("waypoint_" + searchWPSeparator[i].ToString()).transform;
                    waypointsList.Add(newWp);
                }
            }
        }

        DebugManager.Log(transform.name + ": achou " + waypointsList.Count + " waypoints");
    }

    IEnumerator _Handle_NextWP()
    {
        // While following, each distance check is followed by a 0.1 s wait plus one fixed step.
        // With an empty list or movement stopped, it checks once per fixed step.
        while(true)
        {
            if (waypointsList.Count>0)
            {
                if (canFollowWaypoints)
                {
                    if (Vector3.Distance(transform.position, waypointsList[wpCurrent].position) <= 4)
                    {
                        _Waypoint_SetNext();
                    }

                    yield return new WaitForSeconds(0.1f);
                }
                
            }

            yield return new WaitForFixedUpdate();
        }
    }

    void _Waypoint_SetNext()
    {
        wpCurrent++;
        DebugManager.Log(transform.name + ": passou para proximo waypoint da lista: " + wpCurrent);
        // After the last waypoint the index wraps to 0 and following stops, which also halts
        // movement and turning.
        if (wpCurrent == waypointsList.Count)
        {
            wpCurrent = 0;
            canFollowWaypoints = false;
        }
    }

    public void _KillObj_Delay(float delayTimer)
    {
        // The rope object, when one exists, is destroyed after the same delay.
        Invoke("KillObj", delayTimer);

        if(VehicleChopperRopeStretcher.Instance!=null)
        {
            VehicleChopperRopeStretcher.Instance._KillObj_Delay(delayTimer);
        }
    }

    void KillObj()
    {
        Destroy(gameObject);
    }

    public void _Winch_SetNPCS(_TeamMateID teamMate)
    {
        for (int i = 0; i < _winchWithNPCs.Length; i++)
        {
            _winchWithNPCs[i].SetActive(false);
        }

        // The enum value is used directly as the array index, so it must be below the array
        // length.
        _winchWithNPCs[(int)teamMate].SetActive(true);
    }

    public void _Winch_Off()
    {
        _winchON = false;
    }

    public void _Winch_On()
    {
        _winchON = true;
    }

    void _Handle_WinchAnim()
    {
        if (_winchON)
        {
            // The Y scale grows or shrinks at _winchStretchSpeed per second and is clamped to the
            // limits. Going from about 0.047 to 1.99 at 0.5 takes about 3.9 s.
            if(_winchCurrentSize < _winchMaxSize)
            {
                _winchCurrentSize += Time.smoothDeltaTime * _winchStretchSpeed;
                if(_winchCurrentSize > _winchMaxSize)
                {
                    _winchCurrentSize = _winchMaxSize;
                }
            }
        }
        else
        {
            if(_winchCurrentSize > _winchMinSize)
            {
                _winchCurrentSize -= Time.smoothDeltaTime * _winchStretchSpeed;
                if(_winchCurrentSize < _winchMinSize)
                {
                    _winchCurrentSize = _winchMinSize;
                }
            }
        }

        if (_winchObjGroup!=null)
        {
            _winchObjGroup.localScale = new Vector3((_winchStartScale.x), _winchCurrentSize, (_winchStartScale.z));
        }
    }
}
