/*
 * Flies one helicopter, either from player input or automatically along named waypoints. Update
 * reads input or steers the AI, then updates rotor wind, sound, ground-distance checks, proximity
 * beeps, the winch and the doors. FixedUpdate turns the input fields into smoothed current_force
 * values and applies them to the Rigidbody. The two loops share the input fields, canMove,
 * engineON and currentDistanceToGround. Boarding arrives through PlayerController's action event
 * and starts a short delay before canMove turns on, and starting the engine adds a spin-up
 * countdown before controls respond. Mission flow goes both ways: the class reads
 * MissionBehavior's current step to lock or hold the helicopter, and raises its own static
 * _OnAction event when the player completes a door, winch or stabilize step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleChopper : VehicleBase
{
    private string debugTitle = "VehicleChopper: ";
    /// <summary>
    /// Static singleton set in Awake and read through Instance; a second copy destroys its own
    /// GameObject instead of replacing this one.
    /// </summary>
    private static VehicleChopper instance;

    // Attributes
    private bool canMove;
    /// <summary>
    /// Set by the enter-as-driver action and by _ActivateAI; the stopping and get-out actions
    /// change nothing unless it is true.
    /// </summary>
    private bool hasDriver;
    /// <summary>
    /// Gates wind build-up, rotor sound, landing flags, proximity beeps, the max-height check and
    /// all movement. It is written only by _EngineTurnOn, _EngineTurnOff, _RESET and the enter and
    /// stop actions.
    /// </summary>
    public bool engineON;
    public VehicleInteractionType myVehicleType;
    [SerializeField]
    private Transform centerOfMass;
    public Transform _camPosition;

    [SerializeField]
    private float forceMultiplier = 10000f;
    [SerializeField]
    private float forceUpDown = 50f; // 50
    [SerializeField]
    private float forceRotate = 20f; // 20
    [SerializeField]
    private float forceNose = 70f; // Acelerar e Deacelerar
    [SerializeField]
    private float forceGearSides = 40f; // Esquerda e Direita (Roll)
    [SerializeField]
    private float smoothForceSpeed = 25f;

    public Transform _landPosition;

    /// <summary>
    /// _Handle_Inputs writes these raw control values each frame and _Handle_Movement reads them in
    /// FixedUpdate. Each sign only picks whether the matching current_force ramps up, ramps down or
    /// decays, so the size of the input does not change the force.
    /// </summary>
    private float inputUpDown;
    private float inputRotateY;
    private float inputNoseUpDown;
    private float inputGearSides;
    /// <summary>
    /// Seconds left before canMove turns true after boarding or AI activation. It counts down in
    /// _Handle_HeightFromGround_Wind_Fx for the player and in _Handle_AI_Inputs for the AI, and
    /// both input handlers return early until it reaches zero.
    /// </summary>
    private float timeToInteractWithvehicle;

    private float inputLastRotX;
    private float inputLastRotY;


    // ENGINE
    [SerializeField]
    private float engineStartingTimer = 8f; // Tempo em segundos pra ligar o helicoptero
    /// <summary>
    /// Loaded with engineStartingTimer when the engine starts and counted down inside the input
    /// handlers. While it is above zero those handlers return early, so with the 8 s default
    /// nothing responds for eight seconds after start-up.
    /// </summary>
    public float currentEngineStartingTimer;

    /// <summary>
    /// Local-space vector (sideways, lift, nose) rebuilt every physics step from the current
    /// forces. In AI mode it is reused as a forward translation.
    /// </summary>
    private Vector3 moveDirection;

    // CURRENT FORCES ON HELICOPTER
    private float current_forceUpDown;
    /// <summary>
    /// Smoothed yaw in degrees per second, kept within ±forceRotate. The other current_force fields
    /// are impulse magnitudes kept within ±force × forceMultiplier. The other three are zeroed
    /// whenever the helicopter is held or the player cannot move; yaw is left as it is.
    /// </summary>
    private float current_forceRotate;
    private float current_forceNose;
    private float current_forceGearSides;

    // Sound

    [SerializeField]
    private VehicleChopperAudio vehicleAudioScript;
    [SerializeField]
    private AudioSource vehicleHornAudio;
    [SerializeField]
    private AudioSource vehicleSirenAudio;

    /// <summary>
    /// Rotor sound value kept between 0 and 60 and passed to the audio script every frame while the
    /// engine runs.
    /// </summary>
    private float soundChangeRotor;

    // Collision
    [SerializeField]
    private AudioSource collisionSound;
    /// <summary>
    /// Cleared after a collision sound plays and set again by _Collision_Trigger colliderTimer
    /// seconds later, so impacts less than 0.5 s apart produce one sound.
    /// </summary>
    private bool canPlayCollisionSnd = true;
    private float colliderTimer = 0.5f;

    // Anim
    [SerializeField]
    private VehicleChopperAnim vehicleAnim;

    // Lights
    [SerializeField]
    private GameObject[] vehicleLights;
    /// <summary>
    /// Mirrors the external lights; _LightsToogle keeps it in step so the toggle key flips from the
    /// real state.
    /// </summary>
    private bool lightsON;

    [SerializeField]
    private GameObject[] internalLights;

    // Particles
    [SerializeField]
    private ParticleSystem particles_GroundSmoke;

    // Height / Wind / Fx from ground
    [SerializeField]
    private float distanceToGroundToLand = 2.2f;
    /// <summary>
    /// Reset to 100 every frame before the land-reference raycasts, then overwritten by each
    /// reference whose ray hits. It ends up holding the last hit's distance, and stays at 100 when
    /// no ray hits anything.
    /// </summary>
    private float currentDistanceToGround = 100f;
    [SerializeField]
    private GameObject[] windsChopper;
    /// <summary>
    /// Seconds of rotor spin-up: it rises to about 8 while the engine runs and falls back toward 0
    /// after shutdown. It picks the wind stage, sets the rotor animation, and ground smoke needs it
    /// above 3.
    /// </summary>
    private float windTimeOn;

    [SerializeField]
    private float maxFlyingHeight = 80f;
    /// <summary>
    /// Recomputed by _Handle_MaxHeightFlying while the engine runs; when false, _Handle_Movement
    /// removes any upward lift.
    /// </summary>
    private bool canGoHigher = true;
    private float currentFlyingHeight;

    // SNOW
    [SerializeField]
    private GameObject _snowParticles;

    // ------------------------------------ MISSION VARIABLES

    [SerializeField]
    private bool _canLand = true;

    // Other Team Mates driving the vehicle
    [SerializeField]
    private GameObject[] _teamMatesDriving;

    // AI
    [SerializeField]
    private float _aiTurnSpeed = 3f;
    [SerializeField]
    private float _aiDistToCheckWp = 2f;
    [SerializeField]
    private bool _aiActivated;
    [SerializeField]
    private float _aiMaxAcelerateForce = 0.7f;
    [SerializeField]
    private float _aiMaxSpeedForce = 20f;
    [SerializeField]
    private float _aiMaxNoseValue = 10f;

    [SerializeField]
    private bool _aiCanFollowWaypoints;
    /// <summary>
    /// Filled by _WaypointSet and indexed by _aiWpCurrent. It is replaced by an empty list once the
    /// last waypoint is reached or _Waypoint_STOP runs.
    /// </summary>
    public List<Transform> _aiWaypointsList;
    [SerializeField]
    private int _aiWpCurrent;

    /// <summary>
    /// Rises by 1 per second up to _aiMaxSpeedForce and multiplies _aiMaxAcelerateForce to give the
    /// forward speed; _Ai_ResetSpeed zeroes it.
    /// </summary>
    [SerializeField]
    private float _aiCurrentSpeedForce;
    [SerializeField]
    private float _aiCurrentNoseValue;

    // BLANKET FOR INJURED
    [SerializeField]
    private GameObject blanketForInjured;
    [SerializeField]
    private GameObject[] injuredInStretcher;

    public Transform _winchObjGroup;
    /// <summary>
    /// Captured in Start so the winch only ever changes its Y scale, and X and Z keep their
    /// authored values.
    /// </summary>
    private Vector3 _winchStartScale;
    /// <summary>
    /// Y-scale range of the winch cable. At _winchStretchSpeed 0.5 per second, a full run from min
    /// to max takes (1.99 − 0.047) / 0.5 ≈ 3.9 s.
    /// </summary>
    public float _winchMinSize = 0.04699991f;
    public float _winchMaxSize = 1.99f;
    public float _winchCurrentSize = 0.04699991f;
    public float _winchStretchSpeed = 0.5f;
    public bool _winchON;

    public GameObject[] _winchTeamMates;

    public Transform _winchCamTarget;
    public GameObject _winchWithPlayer;
    public GameObject[] _winchNpcsFixed;
    /// <summary>
    /// While true, _Handle_Inputs returns before reading flight controls, which leaves the vertical
    /// axis to the winch; _Handle_WinchDoor slides the door toward the matching position.
    /// </summary>
    public bool _winchDoorOpen;
    public bool _winchNpcInjuredOn;
    public Transform _winchSideDoor;
    public Transform _winchSideDoorClosedPos;
    public Transform _winchSideDoorOpenPos;

    public GameObject _winchPlayerHooked;

    public bool _alarmUseBeep;
    public Transform[] _alarmDetectionPos;
    public AudioSource _alarmSound;
    /// <summary>
    /// Ray lengths for the proximity beeps. There must be at least four entries, in the order
    /// front, back, right, left, matching _alarmHitDirection.
    /// </summary>
    public float[] _alarmDistanceCheck;
    public bool _alarmTriggered;
    public bool[] _alarmHitDirection = new bool[4];

    public bool _rearIsOpen;
    public Transform _rearDoorLeft;
    public Transform _rearDoorLeftStartRot;
    public Transform _rearDoorLeftOpenRot;
    public Transform _rearDoorRight;
    public Transform _rearDoorRightStartRot;
    public Transform _rearDoorRightOpenRot;

    public Transform _lookLockTargetPlayer;
    public Transform _winchLockCam;

    /// <summary>
    /// Subscribes to PlayerController's action event while enabled, and unsubscribes in OnDisable
    /// so a disabled helicopter ignores boarding and exit actions.
    /// </summary>
    private void OnEnable()
    {
        PlayerController._OnAction += _OnActionEvent;
    }

    private void OnDisable()
    {
        PlayerController._OnAction -= _OnActionEvent;
    }

    /// <summary>
    /// Runs before the first Update. A duplicate stops here without touching instance, and the
    /// surviving copy is put into its parked state through _RESET.
    /// </summary>
    private void Awake()
    {
        // Destroy other instances
        if (instance != null)
        {
            DebugManager.Log("JA EXISTE UM VEICULO CRIADO IGUAL A ESTE "+transform.name);
            Destroy(gameObject);
            return;
        }

        instance = this;

        _RESET();
    }

    void Start()
    {
        // The waypoint coroutine is started once and loops for the object's lifetime, doing
        // nothing unless the AI is active and following a non-empty list.
        _winchStartScale = _winchObjGroup.localScale;
        StartCoroutine(_Handle_NextWP());
    }

    public static VehicleChopper Instance
    {
        get
        {
            return instance;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Outside the canPlay state, nothing in Update runs except the max-height check at the
        // end.
        if (SceneGame.Instance._gameState != GameState.canPlay)
        {

        }
        else
        {
            // AI mode replaces both player input and proximity beeps. Sound, wind, ground checks,
            // winch and doors run in both modes.
            if (_aiActivated)
            {
                _Handle_AI_Inputs();
            }
            else
            {
                _Handle_Inputs();
                _Handle_AlarmSounds();
            }
            _Handle_Sound();
            _Handle_Wind();
            // This runs after the input handler, so the landing checks inside _Handle_Inputs see
            // the _canLand and currentDistanceToGround values from the previous frame.
            _Handle_HeightFromGround_Wind_Fx();

            _Handle_Winch();
            _Handle_WinchDoor();

            _Handle_RearDoors();
        }

        // Runs even when the game is not playable, but only changes canGoHigher while the engine
        // is on.
        _Handle_MaxHeightFlying();
    }

    void FixedUpdate()
    {
        // Physics-driven movement only happens for the player; the AI moves the transform directly
        // in Update.
        if (SceneGame.Instance._gameState != GameState.canPlay)
        {

        }
        else if (_aiActivated == false)
        {
            _Handle_Movement();

        }    
    }

    /// <summary>
    /// Plays the impact sound only while the engine runs and ambience sound is enabled, then blocks
    /// further impact sounds until the Invoke fires.
    /// </summary>
    void OnCollisionEnter(Collision collider)
    {
        if (!canPlayCollisionSnd || !engineON)
        {
            return;
        }

        if (SoundManager.Instance._sfxAmbienceON)
        {
            collisionSound.Play();
        }

        canPlayCollisionSnd = false;
        Invoke("_Collision_Trigger", colliderTimer);
    }

    /// <summary>
    /// Entering any collider tagged Marker asks the active mission to check whether its destination
    /// has been reached; without a mission nothing happens.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (MissionBehavior.Instance == null)
        {
            return;
        }

        if (collider.tag != "Marker")
        {
            return;
        }

        MissionBehavior.Instance._CheckDestination();
    }


    public delegate void ActionHandler_Event(_MissionActions action); //declaramos o delegate do evento
    /// <summary>
    /// Raised by this class when the player finishes the stabilize, side-door or winch steps,
    /// carrying the completed action to listeners.
    /// </summary>
    public static event ActionHandler_Event _OnAction; // delagate do evento estatico e global (_OnAction)


    /// <summary>
    /// Boarding as driver marks the driver, stops the engine and arms a one-second delay before
    /// control. Stopping cuts the engine without changing hasDriver, and getting out clears canMove
    /// and hasDriver. Boarding either back seat only rearms the delay.
    /// </summary>
    void _OnActionEvent(_MissionActions action)
    {
        if (action == _MissionActions.vehicleChopper_enterAsDriver)
        {
            hasDriver = true;
            engineON = false;
            timeToInteractWithvehicle = 1f;
        }
        else if (action == _MissionActions.vehicle_stoping)
        {
            if (hasDriver)
            {
                canMove = false;
                engineON = false;

            }
        }
        else if (action == _MissionActions.vehicle_getOut)
        {
            if (hasDriver)
            {
                canMove = false;
                hasDriver = false;
            }
        }
        else if (action == _MissionActions.vehicleChopper_enterBackSeat1 ||
            action == _MissionActions.vehicleChopper_enterBackSeat2)
        {
            timeToInteractWithvehicle = 1f;
        }
    }

    // Public Methods
    public void _RESET()
    {
        // Parks the helicopter: no driver, engine off, stopped drag, gravity on, and all lights,
        // smoke, wind, team mates, injured NPCs and snow hidden. Every array it loops over must be
        // assigned, since each element is activated or deactivated directly.
        canMove = false;
        hasDriver = false;
        engineON = false;
        // Stopped drag freezes X and Z position and every rotation axis, so a parked helicopter
        // can only move vertically under gravity.
        _StoppedDrag();
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().isKinematic = false;

        // Lights
        _LightsToogle(false);
        // Particles
        _Particles_GroundSmokeToogle(false);
        // Internal Lights
        _LightsInternalToogle(false);
        windTimeOn = 0;
        for (int i = 0; i < windsChopper.Length; i++)
        {
            windsChopper[i].SetActive(false);
        }

        // Other Team Mates driving
        _TeamMate_HideAll();

        // Hide Blankets and injured NPC
        _Injured_HideAll();

        // Winch
        _Winch_HideAllTeamMates();
        _Winch_HideInjuredNpcOnWinch();

        // SNOW
        _Snow_Toogle(false);

        // CAN LAND
        _canLandToPositions = new bool[_landPosReferences.Length];
        // The flags are rebuilt to the length of _landPosReferences, so index i in the raycast
        // loop always refers to the same reference.
        for (int i = 0; i < _canLandToPositions.Length; i++)
        {
            _canLandToPositions[i] = false;
        }

        _Alarm_StopBeep();
    }
    // tratando movimento baseado no input
    void _Handle_Inputs()
    {
        // Guard order matters: player running outside, no control yet, the entry delay, the engine
        // spin-up countdown, the pause message and an open winch door each stop input handling for
        // the frame.
        if (MissionBehavior.Instance != null)
        {
            if (MissionBehavior.Instance._playerIsOutOfChopperRunning == true)
            {
                return;
            }
        }

        if (!canMove)
        {
            return;
        }

        if (timeToInteractWithvehicle > 0)
        {
            return;
        }

        // timer pra dar tempo pro helicopetro esperar as helices girarem
        if (currentEngineStartingTimer > 0)
        {
            // Spin-up time only passes while the guards above let execution reach this point.
            // Until it runs out, the engine, exit and light keys are also ignored.
            currentEngineStartingTimer -= Time.deltaTime;
            return;
        }

        if (PlayerHUD.Instance._pausedMsgON)
        {
            return;
        }

        if (_winchDoorOpen)
        {
            return;
        }

        // The light toggle works with the engine on or off, once the guards above pass.
        if (InputManager.Instance._vehicleLights)
        {
            lightsON = !lightsON;
            _LightsToogle(lightsON);
            SoundManager.Instance._PlaySFX(5);
        }



        if (engineON == false)
        {
            if (InputManager.Instance._vehicleEngineTrigger)
            {
                // Starting the engine is refused when the mission forbids either moving or using
                // the chopper; a message is shown instead.
                bool canNotUse = false;

                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotMove ||
                            MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseChopper)
                        {
                            canNotUse = true;
                            break;
                        }
                    }
                }

                if (!canNotUse)
                {
                    _EngineTurnOn();
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[9], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }

            // Exiting is only possible with the engine off, and only when the mission does not
            // forbid leaving the vehicle. Ground smoke is switched off first.
            if (InputManager.Instance._vehicleInteract)
            {
                bool canNotUse = false;

                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                        {
                            canNotUse = true;
                            break;
                        }
                    }
                }

                if(!canNotUse)
                {
                    _Particles_GroundSmokeToogle(false);
                    PlayerController.Instance._Vehicle_GetOut();
                    return;
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }

                
            }


        }
        else
        {
            // With the engine running, the interact key never exits. It only shows a message and
            // ends input handling for this frame.
            if (InputManager.Instance._vehicleInteract)
            {
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[43], ShowGuiMsg.DebugColor.instructions);
                return;
            }

            if (InputManager.Instance._vehicleEngineTrigger)
            {
                bool canNotUse = false;

                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                        {
                            canNotUse = true;
                            break;
                        }
                    }
                }

                if (!canNotUse)
                {
                    // The engine only shuts off when every land reference that hit is within
                    // landing distance, so the helicopter cannot be switched off in the air.
                    if (_canLand)
                    {
                        _EngineTurnOff();
                    }
                    else
                    {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[53], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }

            if (PlayerController.Instance._canMove)
            {
                // Up/down is read whenever the player can move, including near the ground, so the
                // helicopter can still lift off or settle.
                inputUpDown = InputManager.Instance._inputVertical;

                // Blocking rotation when landing
                if(currentDistanceToGround > distanceToGroundToLand)
                {
                    inputRotateY = InputManager.Instance._inputHorizontal;
                }
                else
                {
                    inputRotateY = 0;
                }


                if(currentDistanceToGround > distanceToGroundToLand)
                {
                    if (!InputManager.Instance._inputChopperStabilize && !InputManager.Instance._vehicleCamMode)
                    {
                        // Values inside ±_sensibilityMouseChopper are a dead zone. With the
                        // defaults, x = 0.5 gives inputGearSides 0.5 × 2 = 1.0, while x = 0.2
                        // gives 0.
                        Vector2 mouseVector = GetMouseMotion(mouseSavedPos.x, mouseSavedPos.y);

                        if (mouseVector.x > _sensibilityMouseChopper ||
                            mouseVector.x < -_sensibilityMouseChopper)
                        {
                            inputGearSides = mouseVector.x * _sensibilityPower;
                        }
                        else
                        {
                            inputGearSides = 0;
                        }

                        if (mouseVector.y > _sensibilityMouseChopper ||
                            mouseVector.y < -_sensibilityMouseChopper)
                        {
                            inputNoseUpDown = mouseVector.y * _sensibilityPower;
                        }
                        else
                        {
                            inputNoseUpDown = 0;
                        }
                    }
                    else
                    {
                        inputGearSides = 0;
                        inputNoseUpDown = 0;
                        // The current mouse position is stored whenever tilt input is suppressed,
                        // as the reference passed to GetMouseMotion once tilting resumes.
                        mouseSavedPos = Input.mousePosition;
                    }
                }
                else
                {
                    inputGearSides = 0;
                    inputNoseUpDown = 0;
                    mouseSavedPos = Input.mousePosition;
                }
            }
            else
            {
                inputUpDown = 0;
                inputRotateY = 0;
                inputGearSides = 0;
                inputNoseUpDown = 0;

                // During a get-out or cut-scene step, if the helicopter is more than 1 unit up, a
                // descend input is set. _Handle_Movement then zeroes the forces because the player
                // cannot move, and applies stopped drag, which leaves only the vertical axis free.
                if (MissionBehavior.Instance != null)
                {
                    if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicle_getOut || MissionBehavior.Instance._step._actionNeeded == _MissionActions.waitForCutScene)
                    {
                        if (currentDistanceToGround > 1)
                        {
                            inputUpDown = -10;
                        }
                    }
                }

                mouseSavedPos = Input.mousePosition;
            }

            // The body-tilt animation follows the nose and side inputs, which are zero near the
            // ground.
            vehicleAnim._SetNose(inputNoseUpDown);
            vehicleAnim._SetGearSides(inputGearSides);
        }
    }


    /// <summary>
    /// One flag per land reference: it becomes true when that reference's downward ray hit within
    /// distanceToGroundToLand while the engine ran. A ray that misses leaves its flag unchanged.
    /// </summary>
    [SerializeField]
    private bool[] _canLandToPositions;
    [SerializeField]
    private Transform[] _landPosReferences;

    void _Handle_HeightFromGround_Wind_Fx()
    {
        currentDistanceToGround = 100;
        // _canLand starts true each frame and is cleared by any reference that hits farther than
        // landing distance while the engine runs. Hits at 1.8 and 2.0 keep it true; one hit at 3.0
        // clears it.
        _canLand = true;

        for (int i = 0; i < _landPosReferences.Length; i++)
        {
            RaycastHit hit;
            // The ray has no length limit or layer mask, so it hits the first collider below,
            // whatever it is.
            if (Physics.Raycast(_landPosReferences[i].position, -Vector3.up, out hit))
            {
                currentDistanceToGround = hit.distance;

                if (engineON)
                {
                    if (currentDistanceToGround <= distanceToGroundToLand)
                    {
                        _canLandToPositions[i] = true;
                    }
                    else
                    { 
                        _canLandToPositions[i] = false;
                        _canLand = false;
                    }
                }
            }
        }

        if (engineON)
        {
            // Ground smoke uses only the first reference's flag. It switches on within twice the
            // landing distance (4.4 by default) once the rotor has spun for more than 3 s, and off
            // above that height.
            if (_canLandToPositions[0])
            {
                if (currentDistanceToGround < distanceToGroundToLand * 2)
                {
                    if (!particles_GroundSmoke.enableEmission)
                    {
                        if (windTimeOn > 3)
                        {
                            _Particles_GroundSmokeToogle(true);
                        }
                        
                    }
                    
                }
                else
                {
                    if (particles_GroundSmoke.enableEmission)
                    {
                        _Particles_GroundSmokeToogle(false);
                    }
                }
            }
            else
            {
                if (particles_GroundSmoke.enableEmission)
                {
                    _Particles_GroundSmokeToogle(false);
                }
            }
        }

        // The rotor animation follows windTimeOn, so it spins up and winds down on the same timing
        // as the wind effects.
        vehicleAnim._SetEnginePowerRotation(windTimeOn);

        // The player's entry delay counts down here rather than in _Handle_Inputs, so it keeps
        // running while the input guards return early.
        if (timeToInteractWithvehicle > 0f && !_aiActivated)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0)
            {
                canMove = true;
            }
        }
    }

    void _Handle_Movement()
    {
        // This runs on every playable physics step with the engine off, before any of the guards
        // that follow.
        if (!engineON)
        {
            RemoveUpwardForce();
        }

        if (MissionBehavior.Instance != null)
        {
            if (MissionBehavior.Instance._playerIsOutOfChopperRunning == true)
            {
                return;
            }
        }

        if (!canMove)
        {
            return;
        }

        if (!engineON)
        {
            return;
        }

        if (PlayerHUD.Instance._pausedMsgON)
        {
            return;
        }

        // Lift ramps toward ±forceUpDown × forceMultiplier. With nose input held it ramps at half
        // rate: 125000 per second, taking 4 s to reach 500000.
        if (inputUpDown > 0)
        {
            if (inputNoseUpDown == 0)
            {
                current_forceUpDown += smoothForceSpeed * forceMultiplier * Time.deltaTime;
            }
            else
            {
                current_forceUpDown += (smoothForceSpeed * forceMultiplier/2) * Time.deltaTime;
            }
            	
            if (current_forceUpDown > forceUpDown * forceMultiplier)
            {
                current_forceUpDown = forceUpDown * forceMultiplier;
            }
        }
        else if (inputUpDown < 0)
        {
            if (inputNoseUpDown == 0)
            {
                current_forceUpDown -= smoothForceSpeed * forceMultiplier * Time.deltaTime;
            }
            else
            {
                current_forceUpDown -= (smoothForceSpeed * forceMultiplier/2) * Time.deltaTime;
            }

            if (current_forceUpDown < -(forceUpDown * forceMultiplier))
            {
                current_forceUpDown = -(forceUpDown * forceMultiplier);
            }
        }
        else
        {
            // With no input, upward lift decays at half rate (125000 per second) while downward
            // lift recovers to zero at full rate (250000 per second), so a climb carries on longer
            // than a descent.
            if (current_forceUpDown > 0)
            {
                current_forceUpDown -= smoothForceSpeed * (forceMultiplier/2) * Time.deltaTime;
                if (current_forceUpDown < 0)
                {
                    current_forceUpDown = 0;
                }
            }
            else if (current_forceUpDown < 0)
            {
                current_forceUpDown += smoothForceSpeed * (forceMultiplier) * Time.deltaTime;
                if (current_forceUpDown > 0)
                {
                    current_forceUpDown = 0;
                }
            }
        }

        // Yaw is not multiplied by forceMultiplier: it ramps by 25 per second toward ±20 degrees
        // per second and eases back to zero when released.
        if (inputRotateY > 0)
        {
            current_forceRotate += smoothForceSpeed * Time.deltaTime;
            if (current_forceRotate > forceRotate)
            {
                current_forceRotate = forceRotate;
            }
        }
        else if (inputRotateY < 0)
        {
            current_forceRotate -= smoothForceSpeed * Time.deltaTime;
            if (current_forceRotate < -forceRotate)
            {
                current_forceRotate = -forceRotate;
            }
        }
        else
        {
            if (current_forceRotate > 0)
            {
                current_forceRotate -= smoothForceSpeed * Time.deltaTime;
                if (current_forceRotate < 0)
                {
                    current_forceRotate = 0;
                }
            }
            else if (current_forceRotate < 0)
            {
                current_forceRotate += smoothForceSpeed * Time.deltaTime;
                if (current_forceRotate > 0)
                {
                    current_forceRotate = 0;
                }
            }
        }


        // The nose force caps at 70 × 10000 = 700000, which takes 2.8 s from rest, and decays at
        // half rate when released.
        if (inputNoseUpDown > 0)
        {
            current_forceNose += smoothForceSpeed * forceMultiplier * Time.deltaTime;
            if (current_forceNose > forceNose * forceMultiplier)
            {
                current_forceNose = forceNose * forceMultiplier;
            }
        }
        else if (inputNoseUpDown < 0)
        {
            current_forceNose -= smoothForceSpeed * forceMultiplier * Time.deltaTime;
            if (current_forceNose < -(forceNose * forceMultiplier))
            {
                current_forceNose = -(forceNose * forceMultiplier);
            }
        }
        else
        {
            if (current_forceNose > 0)
            {
                current_forceNose -= smoothForceSpeed * (forceMultiplier / 2) * Time.deltaTime;
                if (current_forceNose < 0)
                {
                    current_forceNose = 0;
                }
            }
            else if (current_forceNose < 0)
            {
                current_forceNose += smoothForceSpeed * (forceMultiplier / 2) * Time.deltaTime;
                if (current_forceNose > 0)
                {
                    current_forceNose = 0;
                }
            }
        }

        if (inputGearSides > 0)
        {
            current_forceGearSides += smoothForceSpeed * forceMultiplier * Time.deltaTime;
            if (current_forceGearSides > forceGearSides * forceMultiplier)
            {
                current_forceGearSides = forceGearSides * forceMultiplier;
            }
        }
        else if (inputGearSides < 0)
        {
            current_forceGearSides -= smoothForceSpeed * forceMultiplier * Time.deltaTime;
            if (current_forceGearSides < -(forceGearSides * forceMultiplier))
            {
                current_forceGearSides = -(forceGearSides * forceMultiplier);
            }
        }
        else
        {
            // The side force caps at 40 × 10000 = 400000 (1.6 s from rest). The >= test lets an
            // exact zero take the decay branch and be clamped back to zero.
            if (current_forceGearSides >= 0)
            {
                current_forceGearSides -= smoothForceSpeed * (forceMultiplier/2) * Time.deltaTime;
                if (current_forceGearSides < 0)
                {
                    current_forceGearSides = 0;
                }
            }
            else if (current_forceGearSides < 0)
            {
                current_forceGearSides += smoothForceSpeed * (forceMultiplier/2) * Time.deltaTime;
                if (current_forceGearSides > 0)
                {
                    current_forceGearSides = 0;
                }
            }
        }




        // CHECA SE PODE SUBIR (Max Height)
        if (!canGoHigher)
        {
            // Above maxFlyingHeight only positive lift is removed; descent, nose, side and yaw
            // forces still apply.
            if (current_forceUpDown > 0)
            {
                current_forceUpDown = 0;
            }
        }



        // VERIFICA SE ESTA PARADO -> DRAG OFF
        if (!PlayerController.Instance._canMove)
        {
            // When PlayerController cannot move, every force except yaw is zeroed and stopped drag
            // is applied. Otherwise flying drag is applied, and it clears all constraints.
            current_forceGearSides = 0;
            current_forceUpDown = 0;
            current_forceNose = 0;
            _StoppedDrag();
        }
        else
        {
            _FlyingDrag();
        }

        // Mission Control
        if (MissionBehavior.Instance != null)
        {
            // Mission steps can take over after the drag choice. A cut-scene or stabilize step
            // makes the body kinematic, clears the forces and ends the step before any force is
            // applied.
            if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.waitForCutScene)
            {
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().useGravity = false;

                current_forceGearSides = 0;
                current_forceUpDown = 0;
                current_forceNose = 0;
                _StoppedDrag();
                return;
            }
            else if(MissionBehavior.Instance._step._actionNeeded == _MissionActions.chopperEstabilize)
            {
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().useGravity = false;

                current_forceGearSides = 0;
                current_forceUpDown = 0;
                current_forceNose = 0;
                _StoppedDrag();

                // In the stabilize step, pressing stabilize consumes the flag and reports the step
                // as done through _OnAction.
                if (InputManager.Instance._inputChopperStabilize)
                {
                    InputManager.Instance._inputChopperStabilize = false;
                    _OnAction(_MissionActions.chopperEstabilize);
                }

                return;
            }
            else if (MissionBehavior.Instance._step._chopperHoldInAir)
            {
                // Hold-in-air freezes all three position axes on a kinematic body, and the later
                // else branch undoes that once the step no longer asks for it.
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().useGravity = false;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

                current_forceGearSides = 0;
                current_forceUpDown = 0;
                current_forceNose = 0;
                _StoppedDrag();
                return;
            }
            else
            {
                // Assigning None and then FreezeRotationX|Z replaces whatever constraints the drag
                // method just set, so during normal mission flight pitch and roll stay locked
                // while yaw and position are free.
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }
        }


        // Move Direction Calc
        moveDirection = new Vector3(current_forceGearSides, current_forceUpDown, current_forceNose);

        // Movendo na direcao que esta encarando
        GetComponent<Rigidbody>().AddForce(transform.TransformDirection(moveDirection) * Time.deltaTime, ForceMode.Impulse);

        // The impulse above is scaled by Time.deltaTime, which is the fixed step inside
        // FixedUpdate, so it acts as a steady force. Yaw likewise turns by current_forceRotate
        // degrees per second of physics time.
        Quaternion deltaRotation = Quaternion.Euler(new Vector3(0f, current_forceRotate, 0f) * Time.deltaTime);
        GetComponent<Rigidbody>().MoveRotation(GetComponent<Rigidbody>().rotation * deltaRotation);
    }

    /// <summary>
    /// Wind effects are staged by spin-up time: stage 0 below 4 s, stage 1 from 4 to 6 s, stage 2
    /// from 6 s, and the timer stops rising once past 8. At least three entries are needed.
    /// </summary>
    void _Handle_Wind()
    {
        if (engineON)
        {
            if (windTimeOn < 8)
            {
                windTimeOn += Time.deltaTime;

                if (windTimeOn > 0 && windTimeOn < 4)
                {
                    windsChopper[0].SetActive(true);
                    windsChopper[1].SetActive(false);
                    windsChopper[2].SetActive(false);
                    
                }
                else if (windTimeOn >= 4 && windTimeOn < 6)
                {
                    windsChopper[0].SetActive(false);
                    windsChopper[1].SetActive(true);
                    windsChopper[2].SetActive(false);
                }
                else
                {
                    windsChopper[0].SetActive(false);
                    windsChopper[1].SetActive(false);
                    windsChopper[2].SetActive(true);
                }
            }
        }
        else
        {

            // After shutdown the stages run in reverse as the timer falls (above 6, above 4,
            // otherwise stage 0), and all three are hidden once it reaches zero.
            if (windTimeOn > 0)
            {
                windTimeOn -= Time.deltaTime;

                if (windTimeOn > 6)
                {
                    windsChopper[0].SetActive(false);
                    windsChopper[1].SetActive(false);
                    windsChopper[2].SetActive(true);
                }
                else if (windTimeOn > 4)
                {
                    windsChopper[0].SetActive(false);
                    windsChopper[1].SetActive(true);
                    windsChopper[2].SetActive(false);
                }
                else
                {
                    windsChopper[0].SetActive(true);
                    windsChopper[1].SetActive(false);
                    windsChopper[2].SetActive(false);
                }
                

                if (windTimeOn <= 0)
                {
                    windsChopper[0].SetActive(false);
                    windsChopper[1].SetActive(false);
                    windsChopper[2].SetActive(false);
                }
            }
        }

        
    }

    void _Handle_MaxHeightFlying()
    {
        if (engineON)
        {
            canGoHigher = true;
            RaycastHit hit;
            // The mask keeps only layer 12, so height is measured against that layer alone. If
            // nothing on it lies below, canGoHigher stays true.
            int layerMask = 1 << 12;

            // PEGA ALTURA DO AR (SO NO LAYER CORRETO) E VERIFICA SE PODE SUBIR (Max Height)
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMask) && hit.distance > maxFlyingHeight)
            {
                canGoHigher = false;
            }
        }
    }

    void _Handle_Sound()
    {
        if (engineON)
        {
            // The rotor sound value climbs 10 per second toward 60 above twice the landing
            // distance, and falls toward 0 nearer the ground, so a full climb takes 6 s.
            if (currentDistanceToGround > distanceToGroundToLand * 2)
            {
                soundChangeRotor += Time.deltaTime * 10;
                if (soundChangeRotor > 60f)
                {
                    soundChangeRotor = 60;
                }
            }
            else
            {
                soundChangeRotor -= Time.deltaTime * 10;
                if (soundChangeRotor < 0)
                {
                    soundChangeRotor = 0;
                }
            }

            vehicleAudioScript._SetSpeed(soundChangeRotor);

            // The horn only sounds for a player-flown helicopter with the engine running and
            // ambience sound enabled.
            if (InputManager.Instance._vehicleHorn == true)
            {
                if (!_aiActivated)
                {
                    if (SoundManager.Instance._sfxAmbienceON)
                    {
                        vehicleHornAudio.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Proximity beeps run only for a controllable, running, unpaused helicopter with _alarmUseBeep
    /// set.
    /// </summary>
    void _Handle_AlarmSounds()
    {
        if (!canMove)
        {
            return;
        }

        if (!engineON)
        {
            return;
        }

        if (PlayerHUD.Instance._pausedMsgON)
        {
            return;
        }

        if (!_alarmUseBeep)
        {
            return;
        }

        RaycastHit hit;
        bool somethingNear = false;

        //Frontal
        int i = 0;
        // Each direction clears its flag before casting. A hit within that direction's distance
        // sets the flag and marks something as near.
        _alarmHitDirection[i] = false;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, _alarmDistanceCheck[i]))
        {
            Debug.DrawLine(transform.position, hit.point);
            somethingNear = true;
            _alarmHitDirection[i] = true;
        }

        //Tras
        i = 1;
        _alarmHitDirection[i] = false;
        if (Physics.Raycast(transform.position, transform.TransformDirection(-Vector3.forward), out hit, _alarmDistanceCheck[i]))
        {
            Debug.DrawLine(transform.position, hit.point);
            somethingNear = true;
            _alarmHitDirection[i] = true;
        }

        //Right
        i = 2;
        _alarmHitDirection[i] = false;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.right), out hit, _alarmDistanceCheck[i]))
        {
            Debug.DrawLine(transform.position, hit.point);
            somethingNear = true;
            _alarmHitDirection[i] = true;
        }

        //Left
        i = 3;
        _alarmHitDirection[i] = false;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.left), out hit, _alarmDistanceCheck[i]))
        {
            Debug.DrawLine(transform.position, hit.point);
            somethingNear = true;
            _alarmHitDirection[i] = true;
        }

        // The beep loops only when something is near and the helicopter is not in a landable
        // position, so touching down with obstacles around stays quiet.
        if (somethingNear && _canLand == false)
        {
            _Alarm_PlayBeep();
        }
        else
        {
            _Alarm_StopBeep();
        }
    }

    /// <summary>
    /// Starting the engine switches to flying drag, makes the body non-kinematic, arms the spin-up
    /// countdown, starts the flying animation and interior lights, and unlocks the mouse.
    /// </summary>
    void _EngineTurnOn()
    {
        DebugManager.Log(debugTitle+"Helicoptero ligado!");
        engineON = true;
        vehicleAudioScript._SoundON(true, false);

        _FlyingDrag();
        GetComponent<Rigidbody>().isKinematic = false;

        currentEngineStartingTimer = engineStartingTimer;

        vehicleAnim._SetFlying(true);

        _LightsInternalToogle(true);
        InputManager.Instance._UnLockMouse();
    }

    /// <summary>
    /// Shutdown sets stopped drag and gravity, clears the spin-up countdown, levels the nose
    /// animation, locks the mouse, and stops smoke and beeps. Wind and rotor animation then wind
    /// down through windTimeOn.
    /// </summary>
    void _EngineTurnOff()
    {
        DebugManager.Log(debugTitle+"Helicoptero desligado!");
        engineON = false;
        vehicleAudioScript._SoundON(false, false);

        _StoppedDrag();
        GetComponent<Rigidbody>().useGravity = true;

        currentEngineStartingTimer = 0;

        vehicleAnim._SetFlying(false);
        vehicleAnim._SetNose(0);

        _LightsInternalToogle(false);

        InputManager.Instance._LockMouse();
        _Particles_GroundSmokeToogle(false);
        _Alarm_StopBeep();
    }


    /// <summary>
    /// Called by name through Invoke after a collision, so renaming this method breaks the
    /// collision-sound cooldown.
    /// </summary>
    void _Collision_Trigger()
    {
        canPlayCollisionSnd = true;
    }

    /// <summary>
    /// Sets every external light and keeps lightsON in step, so the toggle key flips from the
    /// actual state after a reset.
    /// </summary>
    public void _LightsToogle(bool value)
    {
        for (int i = 0; i < vehicleLights.Length; i++)
        {
            vehicleLights[i].SetActive(value);
        }

        lightsON = value;
    }

    void _LightsInternalToogle(bool value)
    {
        for (int i = 0; i < internalLights.Length; i++)
        {
            internalLights[i].SetActive(value);
        }
    }

    void _Particles_GroundSmokeToogle(bool value)
    {
        // The whole ground-smoke effect depends on this emission flag; the height check also reads
        // it to avoid toggling every frame.
        particles_GroundSmoke.enableEmission = value;
    }

    public void _ChangeSensibility(float sens)
    {
        DebugManager.Log(debugTitle+ "sensibilidade do chopper alterado para: "+sens);
        _sensibilityPower = sens;
    }

    /// <summary>
    /// These setters change tuning live. The lift, nose and side values become caps multiplied by
    /// forceMultiplier, the rotate value is a raw degrees-per-second cap, and the smooth value
    /// changes every ramp rate.
    /// </summary>
    public void _ChangeUpDownForce(float sens)
    {
        DebugManager.Log(debugTitle + "updown do chopper alterado para: " + sens);
        forceUpDown = sens;
    }

    public void _ChangeRotateForce(float sens)
    {
        DebugManager.Log(debugTitle + "rotate do chopper alterado para: " + sens);
        forceRotate = sens;
    }

    public void _ChangeNoseForce(float sens)
    {
        DebugManager.Log(debugTitle + "nose do chopper alterado para: " + sens);
        forceNose = sens;
    }

    public void _ChangeGearForce(float sens)
    {
        DebugManager.Log(debugTitle + "gear do chopper alterado para: " + sens);
        forceGearSides = sens;
    }

    public void _ChangeSmoothForce(float sens)
    {
        DebugManager.Log(debugTitle + "smooth do chopper alterado para: " + sens);
        smoothForceSpeed = sens;
    }

    /// <summary>
    /// Dead zone and multiplier for the mouse tilt input read in _Handle_Inputs.
    /// </summary>
    public float _sensibilityMouseChopper = 0.3f;
    public float _sensibilityPower = 2;
    public Vector2 Distance = new Vector2(200, 200);

    private Vector2 mouseSavedPos = Vector2.zero;

    Vector2 GetMouseMotion(float startX, float startY)
    {
        // The returned vector is InputManager's rotation axes: x feeds roll (inputGearSides) and y
        // feeds the nose.
        Vector2 mouseDist = new Vector2((Input.mousePosition.x - startX) / Distance.x, (Input.mousePosition.y - startY) / Distance.y);

        return new Vector2(InputManager.Instance._inputRotationX, InputManager.Instance._inputRotationY);
    }

    void _FlyingDrag()
    {
        // Drag and angular drag of 5 slow the helicopter once forces decay, and clearing
        // constraints lets it move and turn freely.
        GetComponent<Rigidbody>().drag = 5;
        GetComponent<Rigidbody>().angularDrag = 5;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    void _StoppedDrag()
    {
        // Uses freezedrag and freezeAngularDrag, and leaves only Y position unfrozen.
        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |
            RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    }

    public void _TeamMate_SetDriver(_TeamMateID tm)
    {
        DebugManager.Log(debugTitle+"Ativou teammate "+tm+" para dirigir veiculo");

        // The array is indexed by the enum value, so its order must match _TeamMateID.
        _teamMatesDriving[(int)tm].SetActive(true);
    }

    public void _TeamMate_HideAll()
    {
        for (int i = 0; i < _teamMatesDriving.Length; i++)
        {
            _teamMatesDriving[i].SetActive(false);
        }
    }

    #region SNOW
    /// <summary>
    /// Shows or hides the snow particles; _RESET hides them.
    /// </summary>
    public void _Snow_Toogle(bool value)
    {
        _snowParticles.SetActive(value);
    }
    #endregion

    #region ALARMS

    void _Alarm_PlayBeep()
    {
        // Looping is set on every call, but Play only runs when the sound is not already playing,
        // so calling this every frame keeps one continuous beep.
        _alarmSound.loop = true;
        if (!_alarmSound.isPlaying)
        {
            _alarmSound.Play();
        }
        _alarmTriggered = true;
    }

    void _Alarm_StopBeep()
    {
        if (_alarmSound.isPlaying)
        {
            _alarmSound.Stop();
        }

        _alarmTriggered = false;
    }
    #endregion ALARMS

    #region ACTIONS
    public void _AutoGetOutOfVehicle()
    {
        // Only acts once the helicopter is controllable. The engine stops at once and the player
        // is taken out one second later through Invoke by name.
        if (canMove)
        {
            _EngineTurnOff();
            Invoke("_MakePlayerGetOut", 1f);
        }
    }

    void _MakePlayerGetOut()
    {
        PlayerController.Instance._Vehicle_GetOut();
    }
    #endregion

    #region AI
    void _Handle_AI_Inputs()
    {
        // The AI's own entry delay counts down here, since _Handle_HeightFromGround_Wind_Fx skips
        // it while AI is active.
        if (timeToInteractWithvehicle > 0f)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0)
            {
                canMove = true;
            }
        }

        if (!canMove)
        {
            return;
        }

        if (timeToInteractWithvehicle > 0)
        {
            return;
        }

        if (engineON)
        {
            // A player riding in an AI-flown helicopter can still leave with the interact key,
            // unless the mission forbids it.
            if (PlayerController.Instance._playerAction == _CharacterAction.vehiclePassenger ||
                PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving)
            {
                if (InputManager.Instance._vehicleInteract)
                {
                    bool canDoAction = true;

                    if (MissionBehavior.Instance != null)
                    {
                        for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                        {
                            if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                            {
                                canDoAction = false;
                                break;
                            }
                        }
                    }

                    if (canDoAction)
                    {
                        PlayerController.Instance._Vehicle_GetOut();
                        return;
                    }
                    else
                    {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }
                }
            }

            // Flying waits for _StartMovingInWaypoints, then for the engine spin-up countdown,
            // which also runs here in AI mode.
            if (!_aiCanFollowWaypoints)
            {
                return;
            }

            // timer pra dar tempo pro helicopetro esperar as helices girarem
            if (currentEngineStartingTimer > 0)
            {
                currentEngineStartingTimer -= Time.deltaTime;
                return;
            }


            if (_aiCurrentSpeedForce < _aiMaxSpeedForce)
            {
                _aiCurrentSpeedForce += Time.deltaTime;
                if (_aiCurrentSpeedForce > _aiMaxSpeedForce)
                {
                    _aiCurrentSpeedForce = _aiMaxSpeedForce;
                }
            }

            // Moves along the local forward axis with the transform, not with forces. At full
            // speed that is 0.7 × 20 = 14 units per second.
            moveDirection = new Vector3(0, 0, _aiMaxAcelerateForce) * _aiCurrentSpeedForce;
            transform.Translate(moveDirection * Time.deltaTime);

            // _aiWpCurrent must point into a non-empty list once following is enabled;
            // _Waypoint_SetNext clears the list and stops following after the last point.
            var _aiTargetDir = _aiWaypointsList[_aiWpCurrent].position - transform.position;

            if (_aiTargetDir.magnitude < 0.1f)
            {
                return;
            }
            // Turns toward the current waypoint by a fraction 3 × deltaTime of the remaining angle
            // each frame, so the turn slows as the heading lines up.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_aiTargetDir), _aiTurnSpeed * Time.deltaTime);

            // The nose animation value rises by 1 per second toward _aiMaxNoseValue within twice
            // the landing distance of the ground, and falls back toward 0 higher up.
            if (currentDistanceToGround < distanceToGroundToLand * 2)
            {
                if (_aiCurrentNoseValue < _aiMaxNoseValue)
                {
                    _aiCurrentNoseValue += Time.deltaTime;
                    if (_aiCurrentNoseValue > _aiMaxNoseValue)
                    {
                        _aiCurrentNoseValue = _aiMaxNoseValue;
                    }
                }
            }
            else
            {
                if (_aiCurrentNoseValue > 0)
                {
                    _aiCurrentNoseValue -= Time.deltaTime;
                    if (_aiCurrentNoseValue < 0)
                    {
                        _aiCurrentNoseValue = 0;
                    }
                }
            }

            vehicleAnim._SetNose(_aiCurrentNoseValue);
            vehicleAnim._SetGearSides(0);
        }
    }

    #region Public
    /// <summary>
    /// Starts the engine, marks a driver, arms a 2 s delay before the AI may act, and makes the
    /// body kinematic without gravity so transform moves are not fought by physics.
    /// </summary>
    public void _ActivateAI()
    {
        DebugManager.Log(debugTitle+ "AI ativado");
        _EngineTurnOn();
        _aiActivated = true;
        hasDriver = true;
        timeToInteractWithvehicle = 2;

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Stops the engine and returns control to the player path with no driver and no movement, and
    /// resets AI speed and nose values.
    /// </summary>
    public void _DeactivateAI()
    {
        DebugManager.Log(debugTitle + "AI desativado");
        _EngineTurnOff();
        _aiActivated = false;
        hasDriver = false;
        canMove = false;
        _Ai_ResetSpeed();
        _Particles_GroundSmokeToogle(false);
    }

    public void _Ai_ResetSpeed()
    {
        DebugManager.Log(debugTitle+ "reseou AI speed to chopper");
        _aiCurrentSpeedForce = 0;
        _aiCurrentNoseValue = 0;
    }

    public void _StartMovingInWaypoints()
    {
        DebugManager.Log(debugTitle + ": Começa a se mover pelos waypoints");
        _aiCanFollowWaypoints = true;
    }

    /// <summary>
    /// Waypoints are looked up over several frames, so the list fills after this call returns.
    /// </summary>
    public void _Waypoint_SearchAndSet(string path)
    {
        StartCoroutine(_WaypointSet(path));
    }

    //# WAYPOINTS
    IEnumerator _WaypointSet(string path)
    {
        // The path is comma-separated. "AaB" adds waypoint_A up to waypoint_B, "ArB" adds A down
        // to B, and a plain number adds that one waypoint. For example, "1a3,7,9r8" gives
        // waypoint_1, 2, 3, 7, 9, 8. Every named object must exist.
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();

        Transform wpTemp;

        string[] temps = path.Split(',');

        for (int i = 0; i < temps.Length; i++)
        {
            string[] multiWaypoints = temps[i].Split('a');

            if (multiWaypoints.Length > 1)
            {
                int first = int.Parse(multiWaypoints[0]);
                int last = int.Parse(multiWaypoints[1]);

                for (int a = first; a <= last; a++)
                {
                    wpTemp = GameObject.Find("waypoint_" + a.ToString()).transform;
                    _aiWaypointsList.Add(wpTemp);
                }
                // Yielding after each token spreads the GameObject.Find calls over physics steps;
                // the list is usable while it is still being filled.
                yield return new WaitForFixedUpdate();
            }
            else
            {
                string[] multiWaypointsReverse = temps[i].Split('r');

                if (multiWaypointsReverse.Length > 1)
                {
                    int first = int.Parse(multiWaypointsReverse[0]);
                    int last = int.Parse(multiWaypointsReverse[1]);

                    for (int a = first; a >= last; a--)
                    {
                        wpTemp = GameObject.Find("waypoint_" + a.ToString()).transform;
                        _aiWaypointsList.Add(wpTemp);
                    }
                }
                else
                {
                    wpTemp = GameObject.Find("waypoint_" + temps[i].ToString()).transform;
                    _aiWaypointsList.Add(wpTemp);
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator _Handle_NextWP() // handle the case when destination is reached, give to AI new destination
    {
        // Checks after each fixed update whether the current waypoint is within _aiDistToCheckWp
        // (2 by default) and advances if so.
        while (true)
        {
            if (_aiActivated && _aiWaypointsList.Count > 0 && _aiCanFollowWaypoints)
            {
                if (Vector3.Distance(transform.position, _aiWaypointsList[_aiWpCurrent].position) <= _aiDistToCheckWp)
                {
                    _Waypoint_SetNext();
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void _Waypoint_SetNext()
    {
        // Passing the last index stops following: with three waypoints, reaching index 2 moves to
        // 3, which equals Count, so the list is cleared.
        _aiWpCurrent++;
        if (_aiWpCurrent == _aiWaypointsList.Count)
        {
            _Waypoint_STOP();
        }
    }

    public void _Waypoint_STOP()
    {
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();
        _aiCanFollowWaypoints = false;
    }
    #endregion
    #endregion

    #region INJURED NPC
    /// <summary>
    /// Hides the blanket and every assigned stretcher NPC; empty array slots are skipped.
    /// </summary>
    public void _Injured_HideAll()
    {
        blanketForInjured.SetActive(false);

        for (int i = 0; i < injuredInStretcher.Length; i++)
        {
            if (injuredInStretcher[i] != null)
            {
                injuredInStretcher[i].SetActive(false);
            }
            
        }
    }

    public void _Injured_ActivateForMission()
    {
        blanketForInjured.SetActive(true);

        if (MissionBehavior.Instance != null)
        {
            // Mission IDs start at 1 here: mission 1 shows element 0, so the array order must
            // follow mission order.
            int id = MissionBehavior.Instance._getMissionID - 1;

            if (injuredInStretcher[id] != null)
            {
                injuredInStretcher[id].SetActive(true);
            }
        }
    }
    #endregion

    #region WINCH

    public float _winchCurrentSpeed;

    public void _Winch_HideAllTeamMates()
    {
        for (int i = 0; i < _winchTeamMates.Length; i++)
        {
            _winchTeamMates[i].SetActive(false);
        }

        _winchWithPlayer.SetActive(false);
    }

    public void _Winch_SetTeamMates(_TeamMateID teamMate)
    {
        DebugManager.Log(debugTitle + "Setou team mate " +teamMate+ " para Winch no Chopper " + Time.time);

        for (int i = 0; i < _winchTeamMates.Length; i++)
        {
            _winchTeamMates[i].SetActive(false);
        }

        // After hiding the others, only the chosen team mate is shown; _Reset is sent to it by
        // name, so it needs a component with that method.
        _winchTeamMates[(int)teamMate].SetActive(true);

        _winchTeamMates[(int)teamMate].SendMessage("_Reset");
    }

    public void _Winch_SetPlayerCommanding()
    {
        DebugManager.Log(debugTitle + "Ligando Player no comando do WINCH, mas nao desce junto " + Time.time);

        _winchWithPlayer.SetActive(true);
    }


    public void _Winch_SetPlayerSitAtDoor(bool value)
    {
        // SE VALUE == ON -> Player esta parado na porta sentado
        // SE VALUE == OFF -> Player esta descendo com o WINCH

        if (value)
        {
            DebugManager.Log(debugTitle + "Setando animacao do jogador no Winch para OFF (sentado na porta) " + Time.time);

            // True plays the seated animation at the door; false plays the lowering animation
            // through the delayed variant on the same object.
            _winchWithPlayer.SendMessage("_Play_Animation", _VehicleAnimationType.chopperWinchOFF);
        }
        else
        {
            DebugManager.Log(debugTitle + "Setando animacao do jogador no Winch para ON (jogando Winch pra baixo) - SERAH COM DELAY PARA DAR TEMPO DE ABRIR A PORTA " + Time.time);

            _winchWithPlayer.SendMessage("_Play_Animation_Delay", _VehicleAnimationType.chopperWinchON);
        }
    }

    public void _Winch_SetPlayerHookOnWinch(bool value)
    {
        DebugManager.Log(debugTitle + "Player no comando do WINCH está "+value+", e vai descer junto e desliga outro fake player sentado no chopper mesmo estando ON " + Time.time);

        _winchWithPlayer.SetActive(false);
        _winchPlayerHooked.SetActive(value);
    }

    public void _Winch_Off()
    {
        _winchON = false;
        
        // The winch flag and the cable object are switched together; _Handle_Winch still scales
        // the cable while it is hidden.
        _winchObjGroup.gameObject.SetActive(false);
    }

    public void _Winch_On()
    {
        _winchON = true;

        _winchObjGroup.gameObject.SetActive(true);
    }

    public void _Winch_SetInjuredNpcOnWinch()
    {
        DebugManager.Log(debugTitle + "Mostra NPC preso no winch de acordo com a missao " + Time.time);

        // Needs an active mission and uses the same 1-based mission index as the stretcher NPCs.
        int id = MissionBehavior.Instance._getMissionID - 1;

        if (_winchNpcsFixed[id] != null)
        {
            _winchNpcsFixed[MissionBehavior.Instance._getMissionID - 1].SetActive(true);
        }
        else
        {
            DebugManager.Log(debugTitle + "INJURED NPC NAO ENCONTRADO NO CHOPPER PARA MOSTRAR !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        _winchNpcInjuredOn = true;
    }

    public void _Winch_HideInjuredNpcOnWinch()
    {
        DebugManager.Log(debugTitle + "ESCONDE todos NPC preso no winch " + Time.time);

        for (int i = 0; i < _winchNpcsFixed.Length; i++)
        {
            if (_winchNpcsFixed[i] != null)
            {
                _winchNpcsFixed[i].SetActive(false);
            }
        }

        _winchNpcInjuredOn = false;
    }

    public void _Winch_StopAllActions()
    {
        DebugManager.Log(debugTitle + "Parando TODAS as acoes com winch " + Time.time);

        // Turns the winch off, closes the door flag so the door slides shut, and removes every
        // winch figure.
        _winchON = false;
        _Winch_Off();

        _winchDoorOpen = false;
        _Winch_SetPlayerHookOnWinch(false);

        _Winch_HideAllTeamMates();
    }

    void _Handle_Winch()
    {
        if (MissionBehavior.Instance != null)
        {
            if (MissionBehavior.Instance._playerIsOutOfChopperRunning == true)
            {
                return;
            }
        }

        // In AI mode the cable simply extends while the winch is on and retracts while it is off,
        // with no input or mission checks.
        if (_aiActivated)
        {
            // WINCH QUE DESCE NOZ ALVOS
            if (_winchON)
            {
                if (_winchCurrentSize < _winchMaxSize)
                {
                    _winchCurrentSize += Time.deltaTime * _winchStretchSpeed;

                    if (_winchCurrentSize > _winchMaxSize)
                    {
                        _winchCurrentSize = _winchMaxSize;
                    }
                }
            }
            else
            {
                if (_winchCurrentSize > _winchMinSize)
                {
                    _winchCurrentSize -= Time.deltaTime * _winchStretchSpeed;

                    if (_winchCurrentSize < _winchMinSize)
                    {
                        _winchCurrentSize = _winchMinSize;
                    }
                }
            }
        }
        else // se nao tiver com ia ativado
        {
            // Without a mission, the player's winch does nothing, not even the cable scale update
            // at the end of this method.
            if (MissionBehavior.Instance == null)
            {
                return;
            }
            
            //# Open Door Winch
            if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_openSideDoor)
            {
                // Opening the side door sets the flag at once, so the door starts sliding and
                // flight input stops. The mission is told 1.5 s later, after the fade starts.
                if (InputManager.Instance._vehicleFeatureTrigger)
                {
                    if (!_winchDoorOpen)
                    {
                        _winchDoorOpen = true;
                        MainManager.Instance._FadeInThenOut();
                        Invoke("_TriggerWinchDoorForMission", 1.5f);
                    }
                }
            }

            // While the side door is closed, every later winch step, including the cable scale
            // update, is skipped.
            if (!_winchDoorOpen)
            {
                return;
            }

            //# Winch Turn ON
            if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_winchTurnON)
            {
                if (InputManager.Instance._vehicleEngineTrigger)
                {
                    if (_winchDoorOpen)
                    {
                        _Winch_On();
                        _OnAction(_MissionActions.vehicleChopper_winchTurnON);
                    }
                }
            }


            // Winch Movement DOWN
            if (_winchON)
            {
                // Lowering needs the winch on, down input and the winchAtMax step. Reaching the
                // limit clamps the length, turns the winch off and reports the step, which sends
                // the next frame into the raising branch.
                if (_winchCurrentSize < _winchMaxSize)
                {
                    // Checar se player esta indo pra baixo no botao de baixo do winch
                    if (InputManager.Instance._inputVertical < 0)
                    {
                        if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_winchAtMax)
                        {
                            _winchCurrentSize += Time.deltaTime * _winchStretchSpeed;

                            if (_winchCurrentSize >= _winchMaxSize)
                            {
                                _winchCurrentSize = _winchMaxSize;

                                // Player Controller
                                _winchON = false;
                                _OnAction(_MissionActions.vehicleChopper_winchAtMax);
                            }
                        }
                    }
                }
            }
            // Winch Movement UP
            else
            {
                if (!_winchDoorOpen)
                {
                    return;
                }

                if (_winchCurrentSize > _winchMinSize)
                {
                    // Checar se player esta indo pra cima no botao de baixo do winch
                    if (InputManager.Instance._inputVertical > 0)
                    {
                        // Raising needs up input in the winchAtMin step. The length shrinks by 0.5
                        // per second and the step is reported once it reaches the minimum.
                        if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_winchAtMin)
                        {
                            _winchCurrentSize -= Time.deltaTime * _winchStretchSpeed;

                            if (_winchCurrentSize <= _winchMinSize)
                            {
                                _winchCurrentSize = _winchMinSize;
                                _OnAction(_MissionActions.vehicleChopper_winchAtMin);
                            }
                        }
                    }
                }
            }

            // Winch Turn OFF
            if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_winchTurnOFF)
            {
                if (InputManager.Instance._vehicleEngineTrigger)
                {
                    if (_winchDoorOpen)
                    {
                        // Turning the winch off in its step hides the cable right away, but the
                        // mission only hears about it 1.5 s later, after the fade begins.
                        _Winch_Off();
                        MainManager.Instance._FadeInThenOut();
                        Invoke("_TriggerWinchOffForMission", 1.5f);
                        
                    }
                }
            }

            // Close Winch Door
            if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.vehicleChopper_closeSideDoor)
            {
                if (InputManager.Instance._vehicleFeatureTrigger)
                {
                    // Closing the side door reports the step at once; _Handle_WinchDoor then
                    // slides the door shut and flight input returns.
                    if (_winchDoorOpen)
                    {
                        _winchDoorOpen = false;
                        _OnAction(_MissionActions.vehicleChopper_closeSideDoor);
                    }
                }
            }

        }


        // Only the Y scale follows the cable length, with X and Z kept from Start.
        _winchObjGroup.localScale = new Vector3(_winchStartScale.x, _winchCurrentSize, _winchStartScale.z);
    }

    void _TriggerWinchDoorForMission()
    {
        _OnAction(_MissionActions.vehicleChopper_openSideDoor);
    }

    void _TriggerWinchOffForMission()
    {
        _OnAction(_MissionActions.vehicleChopper_winchTurnOFF);
    }

    void _Handle_WinchDoor()
    {
        if (_winchDoorOpen == true)
        {
            // Each frame the door covers 2 × deltaTime of the remaining distance, slowing as it
            // nears the target. Unity's Vector3 inequality is approximate, so updates stop once it
            // is very close.
            if (_winchSideDoor.localPosition != _winchSideDoorOpenPos.localPosition)
            {
                _winchSideDoor.localPosition = Vector3.Lerp(_winchSideDoor.localPosition, _winchSideDoorOpenPos.localPosition, 2 * Time.deltaTime);
            }
        }
        else
        {
            if (_winchSideDoor.localPosition != _winchSideDoorClosedPos.localPosition)
            {
                _winchSideDoor.localPosition = Vector3.Lerp(_winchSideDoor.localPosition, _winchSideDoorClosedPos.localPosition, 2 * Time.deltaTime);
            }
        }
    }


    /// <summary>
    /// Sets the door flag without mission checks or fades; the door then slides through
    /// _Handle_WinchDoor and flight input stops while it is open.
    /// </summary>
    public void _WinchDoor_ForceOpen()
    {
        _winchDoorOpen = true;
    }

    public void _WinchDoor_ForceClose()
    {
        _winchDoorOpen = false;
    }
    #endregion

    #region REAR DOORS
    void _Handle_RearDoors()
    {
        // Both rear doors turn 10 × deltaTime of the remaining angle toward the open or start
        // rotation every frame, with no stop check.
        if (_rearIsOpen)
        {
            _rearDoorLeft.localRotation = Quaternion.Lerp(_rearDoorLeft.localRotation, _rearDoorLeftOpenRot.localRotation, 10 * Time.deltaTime);
            _rearDoorRight.localRotation = Quaternion.Lerp(_rearDoorRight.localRotation, _rearDoorRightOpenRot.localRotation, 10 * Time.deltaTime);
        }
        else
        {
            _rearDoorLeft.localRotation = Quaternion.Lerp(_rearDoorLeft.localRotation, _rearDoorLeftStartRot.localRotation, 10 * Time.deltaTime);
            _rearDoorRight.localRotation = Quaternion.Lerp(_rearDoorRight.localRotation, _rearDoorRightStartRot.localRotation, 10 * Time.deltaTime);
        }
    }

    public void _RearDoor_Open()
    {
        _rearIsOpen = true;
    }

    public void _RearDoor_Close()
    {
        _rearIsOpen = false;
    }
    #endregion

    // GETS
    public Transform _getDriverPositionNPC
    {
        get
        {
            // Seat and exit positions come from the assigned VehicleInteractionType.
            return myVehicleType._driverPosition;
        }
    }

    public Transform _getDriverPositionPLAYER
    {
        get
        {
            return myVehicleType._playerDriverPosition;
        }
    }

    public Transform _getFrontSeatPosition
    {
        get
        {
            return myVehicleType._frontPassengerPosition;
        }
    }

    public Transform _getBackSeatPosition(int nrPos)
    {
        // nrPos must be a valid index into the interaction type's seat and exit arrays.
        return myVehicleType._backPassengerPositions[nrPos];
    }

    public Transform _getExitBackPosition(int nrPos)
    {
        return myVehicleType._exitBackPassengers[nrPos];
    }

    public Transform _getPlayerBackPosition
    {
        get
        {
            return myVehicleType._playerBackPosition;
        }
    }

    public Transform _getNpcOutRePosition_0
    {
        get
        {
            return myVehicleType._reposNpcPos[0];
        }
    }

    public Transform _getInjuredPosition
    {
        get
        {
            return myVehicleType._putInjuredPosition;
        }
    }

    //GETS 
    public bool _hasDriver
    {
        get
        {
            return hasDriver;
        }
    }

    public float _engineStartingTimer
    {
        get
        {
            // Returns the configured spin-up duration, not the countdown still remaining.
            return engineStartingTimer;
        }
    }

}
