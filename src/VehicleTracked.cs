/*
 * Drives one tracked snow vehicle, kept as a single static instance, either from player input or
 * from a waypoint-following AI. While the game state is canPlay, each Update reads inputs (player
 * or AI), then applies motor torque, steering, engine sound, snow particles, flip recovery and
 * rear door animation, in that order. Mission actions raised by PlayerController set the driver
 * and seat state and start a short countdown before canMove becomes true. Starting the engine
 * lifts the Rigidbody constraints, and stopping it freezes X/Z position and rotation again, so
 * horizontal movement needs a running engine. AI routes are parsed from a string by one coroutine
 * and advanced by another that Start launches.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class VehicleTracked : VehicleBase {
    
    private string debugTitle = "VehicleTracked: ";
    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its own GameObject, so Instance and
    /// sirenActive always refer to that first vehicle.
    /// </summary>
    private static VehicleTracked instance;
    public static VehicleTracked Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// canMove is set only when the entry countdown ends; engineON gates torque, steering, engine
    /// sound and snow particles.
    /// </summary>
    bool canMove = false;
    bool hasDriver = false;
    bool engineON = false;
    bool hasStretcherConnected = false;
    public VehicleInteractionType myVehicleType;


    [Space(5f)] [SerializeField] private WheelCollider[] frontWheels = new WheelCollider[2];
    [SerializeField] private WheelCollider[] backWheels = new WheelCollider[2];
    [SerializeField] private float wheelsTurn = 45f;
    /// <summary>
    /// Applied to every wheel while the player holds the brake; releasing it applies defaultForce,
    /// which this class never assigns, so it stays 0.
    /// </summary>
    float breakForce = 100f;
    float defaultForce;
    /// <summary>
    /// Holds only the sign of the last detected direction (1 forward, -1 reverse) and acts as
    /// hysteresis for goingReverse.
    /// </summary>
    float lastWheelRPM = 1f;
    [SerializeField] private float maxSpeed = 80f, reverseMaxSpeed = 30f, horsePower = 300f, gearSpeed = 0.3f, minSpeedToExit = 20f;

    [Space(5f)] [SerializeField] private Transform camPosition;
    [SerializeField] private Transform centerOfMass;

    private float currentTurning;
    /// <summary>
    /// currentSpeed is Rigidbody speed times 4, so 5 m/s reads 20; all speed limits in this class
    /// use that scale.
    /// </summary>
    [HideInInspector] public float currentSpeed = 0f, animationcurrentSpeed = 0f;
    public bool goingReverse;
    private float inputAcellerate;
    private float inputWheelTurn;
    private bool inputHandBreak;

    /// <summary>
    /// Countdown started on entering; while positive, all input is ignored, and on reaching zero
    /// canMove becomes true.
    /// </summary>
    private float timeToInteractWithvehicle;

    [Space(5f)]
    [SerializeField] private VehicleCarAudio vehicleAudioScript;
    [SerializeField] private AudioSource vehicleHornAudio;
    [SerializeField] private AudioSource vehicleSirenAudio;
    [Space(2.5f)] [SerializeField] private GameObject[] vehicleLights;
    private bool lightsON = false;
    [SerializeField] private GameObject[] vehicleSirens;
    private bool sirenSound = false, sirenLights = false;
    [Space(5f)] [SerializeField] private ParticleSystem[] particles_Snow;

    [Space(5f)] [SerializeField] private AudioSource collisionSound;
    private bool canPlayCollisionSnd = true;
    private float colliderTimer = 0.5f;
    private bool isCrashedUpSideDown = false; private float upSideDownTimer;
    [SerializeField] private float timerToKnowIfItIsFlipped = 3f;

    [Space(5f)] [SerializeField] private GameObject[] breakLights;
    [SerializeField] private GameObject[] backLights;

    [Space(5f)] [SerializeField] private GameObject[] _teamMatesDriving;

    #region INTERNAL AI VARIABLES
    [Header("AI Settings")]
    [SerializeField]
    private bool _aiActivated;
    [SerializeField]
    private bool _aiCanFollowWaypoints;
    [SerializeField]
    private float _aiTurnSpeed = 3f;
    [SerializeField]
    private float _aiDistToCheckWp = 2f;   
    [SerializeField]
    private float _aiMaxAcelerateForce = 0.7f;
    [SerializeField]
    private float _aiTurnWheelControl = 10f;

    [Space(5f)]
    public List<Transform> _aiWaypointsList;
    /// <summary>
    /// Index into _aiWaypointsList of the waypoint the AI is steering toward.
    /// </summary>
    int _aiWpCurrent = 0;
    #endregion

    [SerializeField]private GameObject _smokeEngine;


    [Header("Vehicle Rear Doors")]
    public bool _rearIsOpen;
    public Transform _rearDoorLeft;
    public Transform _rearDoorLeftStartRot;
    public Transform _rearDoorLeftOpenRot;
    public Transform _rearDoorRight;
    public Transform _rearDoorRightStartRot;
    public Transform _rearDoorRightOpenRot;
    public Transform _rearPutNpcInjuredPos;     // when vehicle rear doors is open, then we have some NPcs that is able to get inside

    public Transform _lookLockTargetPlayer; // transform that the looklock Features uses to set a rotation when vehicle drives
    /// <summary>
    /// True when the live instance has either the siren sound or the siren lights on; false when no
    /// instance exists.
    /// </summary>
    public static bool sirenActive
    {
        get
        {
            if (Instance != null && Instance.sirenSound)
                return true;

            if (Instance != null && Instance.sirenLights)
                return true;

            return false;
        }
    }


    /// <summary>
    /// Subscribed only while enabled, so a disabled or destroyed vehicle receives no mission
    /// actions.
    /// </summary>
    void OnEnable()
    {
        PlayerController._OnAction += _OnActionEvent;
    }
    void OnDisable()
    {
        PlayerController._OnAction -= _OnActionEvent;
    }


    void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            DebugManager.Log("JA EXISTE UM VEICULO CRIADO IGUAL A ESTE " + transform.name);
            Destroy(gameObject);
            return;
        }

        // Starts in the parked state: no driver, engine off, Rigidbody frozen, every light and
        // effect off.
        _RESET();
    }

    void Start()
    {
        // The waypoint monitor runs for the object's whole lifetime and acts only while AI and
        // waypoint following are both on.
        StartCoroutine(_Handle_NextWP());
    }

    void Update()
    {
        if (SceneGame.Instance._gameState == GameState.canPlay)
        {
            if (_aiActivated)
            {
                _Handle_AI_Inputs();
            }
            else
            {
                _Handle_Inputs();
            }
            // Input handling runs first because it writes inputAcellerate and inputWheelTurn,
            // which movement and steering read in the same frame.
            _Handle_Movement();
            _Handle_Wheels();
            _Handle_Sound();
            _Handle_Particles();
            _Handle_IsCrashed();

            _Handle_RearDoors();
        }
    }

    private void _Handle_RearDoors()
    {
        if (_rearIsOpen)
        {
            // A Lerp factor of 2 * deltaTime eases toward the target: at 60 fps each frame covers
            // about 3.3% of the remaining angle, so the door approaches but never lands exactly on
            // it.
            _rearDoorLeft.localRotation = Quaternion.Lerp(_rearDoorLeft.localRotation, _rearDoorLeftOpenRot.localRotation, 2f * Time.deltaTime);
            _rearDoorRight.localRotation = Quaternion.Lerp(_rearDoorRight.localRotation, _rearDoorRightOpenRot.localRotation, 2f * Time.deltaTime);
        }
        else
        {
            _rearDoorLeft.localRotation = Quaternion.Lerp(_rearDoorLeft.localRotation, _rearDoorLeftStartRot.localRotation, 2f * Time.deltaTime);
            _rearDoorRight.localRotation = Quaternion.Lerp(_rearDoorRight.localRotation, _rearDoorRightStartRot.localRotation, 2f * Time.deltaTime);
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

    private void OnCollisionEnter(Collision collider)
    {
        // Needs a running engine, at least 20 in speed units (5 m/s) and the cooldown flag;
        // _Collision_Trigger re-arms the flag after colliderTimer (0.5 s).
        if (!canPlayCollisionSnd || !engineON || currentSpeed < 20f)
            return;

       if(SoundManager.Instance._sfxAmbienceON)
        collisionSound.Play();

        canPlayCollisionSnd = false;
        Invoke("_Collision_Trigger", colliderTimer);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!_hasDriver)
            return;

        if (MissionBehavior.Instance == null)
            return;

        if (collider.tag != "Marker")
            return;

        // A marker counts only when a driver is present and either speed is under 30 (7.5 m/s) or
        // the AI is driving.
        if (currentSpeed < 30f || _aiActivated)
        {
            MissionBehavior.Instance._CheckDestination();
        }
    }

    void _OnActionEvent(_MissionActions action)
    {
        // Entering as driver leaves the engine off and starts a 1 s countdown; stopping and
        // getting out are ignored without a driver; back-seat entry only restarts the countdown.
        if (action == _MissionActions.vehicleTracked_enterAsDriver)
        {
            hasDriver = true;
            engineON = false;
            timeToInteractWithvehicle = 1f;
        }
        else if(action == _MissionActions.vehicle_stoping && hasDriver)
        {
            canMove = false;
            engineON = false;
        }
        else if (action == _MissionActions.vehicle_getOut && hasDriver)
        {
            canMove = false;
            hasDriver = false;
        }
        else if (action == _MissionActions.vehicleTracked_enterBackSeat1 || action == _MissionActions.vehicleTracked_enterBackSeat2)
        {
            timeToInteractWithvehicle = 1f;
        }
    }

    public void _RESET()
    {
        canMove = false;
        hasDriver = false;
        engineON = false;

		// Rigidbody.centerOfMass is in local space, so the marker's localPosition is used.
		GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
        currentTurning = wheelsTurn;

        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        // Same frozen state as _EngineTurnOff: the body can move only vertically.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

        _LightsToogle(false);
        _SirensVisualToogle(false);
        _SirensSoundToogle(false);
        _Particles_SnowToogle(false);
        _BreakLightsToogle(false);
        _BackLightsToogle(false);

        _SmokeEngine_Toogle(false);
        _TeamMate_HideAll();
    }


    private void _Handle_Inputs()
    {
        if (timeToInteractWithvehicle > 0f)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0f)
            {
                canMove = true;
            }
        }

        if (!canMove || timeToInteractWithvehicle > 0f)
            return;

        // Each pressed flag flips the matching state; lights and siren sound also play a sound
        // effect.
        if (InputManager.Instance._vehicleLights)
        {
            lightsON = !lightsON;
            _LightsToogle(lightsON);

            SoundManager.Instance._PlaySFX(5);
        }
        if (InputManager.Instance._vehicleSiren)
        {
            sirenSound = !sirenSound;
            _SirensSoundToogle(sirenSound);
            SoundManager.Instance._PlaySFX(5);
        }
        if (InputManager.Instance._vehicleSignalLight)
        {
            sirenLights = !sirenLights;
            _SirensVisualToogle(sirenLights);
        }

        // With the engine off, the engine trigger starts it unless the mission forbids cannotMove
        // or cannotUseTracked, and interact leaves the vehicle unless cannotGetOutOfVehicle is
        // listed; a refusal shows a message and returns, skipping the rest of this frame's input.
        if (!engineON)
        {
            if (InputManager.Instance._vehicleEngineTrigger)
            {
                bool canBeUsed = true;
                if (MissionBehavior.Instance != null)
                {
                    for(int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotMove || 
                            MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseTracked)
                        {
                            canBeUsed = false;
                            break;
                        }
                    }
                }
                if(canBeUsed)
                {
                    _EngineTurnOn();
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[9], ShowGuiMsg.DebugColor.instructions);
                    return;
                }

            }
            if (InputManager.Instance._vehicleInteract)
            {
                bool canBeUsed = true;
                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                        {
                            canBeUsed = false;
                            break;
                        }
                    }
                }
                if (canBeUsed)
                {
                    PlayerController.Instance._Vehicle_GetOut();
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
            
            // With the engine running, interact only shows a message; the engine can be shut off
            // only at speed up to minSpeedToExit (20, i.e. 5 m/s).
            if (InputManager.Instance._vehicleInteract)
            {
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[43], ShowGuiMsg.DebugColor.instructions);
                return;
            }

            if (currentSpeed <= minSpeedToExit && InputManager.Instance._vehicleEngineTrigger)
            {
                bool canBeUsed = true;
                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle )
                        {
                            canBeUsed = false;
                            break;
                        }
                    }
                }
                if(canBeUsed)
                {
                    _EngineTurnOff();
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }                
            }

            // When the player cannot move, inputs are zeroed and velocity is cleared every frame,
            // holding the vehicle still.
            if (PlayerController.Instance._canMove)
            {
                inputAcellerate = InputManager.Instance._inputVertical;
                inputWheelTurn = InputManager.Instance._inputHorizontal;
            }
            else
            {
                inputAcellerate = 0f;
                inputWheelTurn = 0f;
                GetComponent<Rigidbody>().velocity = Vector3.zero;

            }

            // Reverse is set only when front rpm drops below -20, and cleared once it rises above
            // 0, so small rpm swings near zero do not flip the flag.
            if (lastWheelRPM >= 0f && frontWheels[0].rpm < -20f)
            {
                lastWheelRPM = -1f;
                goingReverse = true;
            }
            else if (lastWheelRPM < 0f && frontWheels[0].rpm > 0f)
            {
                lastWheelRPM = 1f;
                goingReverse = false;
            }

            // Reverse lights show while throttle is negative and the brake is not held.
            if (PlayerController.Instance._canMove && InputManager.Instance._inputVertical < 0f && !InputManager.Instance._break)
            {
                _BackLightsToogle(true);
            }
            else
            {
                _BackLightsToogle(false);
            }

            _HandleBreak();
        }
    }

    private void _HandleBreak()
    {
        // Brake torque goes to every front and back wheel only for a player driver; the AI never
        // brakes through this path.
        if ((PlayerController.Instance._canMove  && InputManager.Instance._break  && !_aiActivated))
        {
            for (int i = 0; i < frontWheels.Length; i++)
            {
                frontWheels[i].brakeTorque = breakForce;
            }
            for (int i = 0; i < backWheels.Length; i++)
            {
                backWheels[i].brakeTorque = breakForce;
            }
        }
        else
        {
            for (int i = 0; i < frontWheels.Length; i++)
            {
                frontWheels[i].brakeTorque = defaultForce;
            }
            for (int i = 0; i < backWheels.Length; i++)
            {
                backWheels[i].brakeTorque = defaultForce;
            }
        }

        // Brake lights show when braking, or when throttle is negative while still moving forward,
        // i.e. slowing before reversing.
        if ((PlayerController.Instance._canMove && inputAcellerate < 0f && !goingReverse) || (InputManager.Instance._break && !_aiActivated))
        {
            _BreakLightsToogle(true);
        }
        else
        {
            _BreakLightsToogle(false);
        }
    }

    private void _Handle_Movement()
    {
        if (!engineON)
            RemoveUpwardForce();

        // Torque is cleared only if the first front wheel still has some, so the loop runs once
        // per stop; speed then reads 0 unless engine and movement are on and only the brake is
        // held.
        if (!canMove || !engineON || (InputManager.Instance._break && !_aiActivated))
        {
            if (frontWheels[0].motorTorque != 0f)
            {
                for (int i = 0; i < frontWheels.Length; i++)
                {
                    frontWheels[i].motorTorque = 0f;
                }
            }

            currentSpeed = canMove && engineON ? GetComponent<Rigidbody>().velocity.magnitude * 4f : 0f;
        }
        else
        {

            // Only front wheels receive torque. Throttle is cut above maxSpeed, or above
            // reverseMaxSpeed when reversing, e.g. above 20 m/s for maxSpeed 80. Torque is
            // horsePower * gearSpeed * gearSpeedFactor * input, i.e. 300 * 0.3 = 90 times the
            // factor and input.
            for (int i = 0; i < frontWheels.Length; i++)
            {
                if (goingReverse && currentSpeed > reverseMaxSpeed)
                {
                    inputAcellerate = 0f;
                }
                if (currentSpeed > maxSpeed)
                {
                    inputAcellerate = 0f;
                }

                frontWheels[i].motorTorque = horsePower * gearSpeed * gearSpeedFactor * inputAcellerate;

                currentSpeed = GetComponent<Rigidbody>().velocity.magnitude * 4f;

                float totalCountWheels = 0f, totalSum =0f;
                // Takes the first and last wheel of each axle array, so two-wheel arrays give all
                // four; rpms of 100, 100, 80, 80 average to 90.
                List<WheelCollider> myWheels = new List<WheelCollider>() { frontWheels[0], frontWheels[frontWheels.Length -1], backWheels[0], backWheels[backWheels.Length - 1] } ;
                foreach (WheelCollider wCol in myWheels)
                {
                    totalCountWheels++;
                    totalSum += wCol.rpm;
                }

                animationcurrentSpeed = totalSum / totalCountWheels;
            }
        }
    }

    private void _Handle_Wheels()
    {
        if (!canMove || !engineON)
            return;

        for (int i = 0; i < frontWheels.Length; i++)
        {
            // steerAngle uses the limit from the previous frame; the band below updates it for the
            // next.
            frontWheels[i].steerAngle = currentTurning * inputWheelTurn;
        }

        // With maxSpeed 80 and wheelsTurn 45: below 20 the limit eases toward 45°, from 20 to 26.7
        // toward 22.5°, from 26.7 to 40 toward 15°, above that toward 11.25°.
        if (currentSpeed < (maxSpeed / 4f))
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn, Time.deltaTime * 2f);
        }
        else if (currentSpeed >= (maxSpeed / 4f) && currentSpeed < (maxSpeed / 3f))
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 2, Time.deltaTime * 2f);
        }
        else if (currentSpeed >= (maxSpeed / 3f) && currentSpeed < (maxSpeed / 2f))
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 3, Time.deltaTime * 2f);
        }
        else
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 4, Time.deltaTime * 2f);
        }
    }

    private void _Handle_Sound()
    {
        if (engineON)
        {
            vehicleAudioScript._SetSpeed(currentSpeed);

            if(InputManager.Instance._vehicleHorn && !_aiActivated && SoundManager.Instance._sfxAmbienceON)
            {
                vehicleHornAudio.Play();
            }
        }
    }

    private void _Handle_Particles()
    {
        if (engineON)
        {
            // Snow is thrown only above maxSpeed / 8, e.g. 10 (2.5 m/s) for maxSpeed 80.
            if(currentSpeed > maxSpeed / 8f)
            {
                _Particles_SnowToogle(true);
            }
            else
            {
                _Particles_SnowToogle(false);
            }
        }
        else
        {
            _Particles_SnowToogle(false);
        }
    }

    /// <summary>
    /// Refused above minSpeedToExit; otherwise drag 2 and angular drag 5 with no constraints let
    /// the body move, and the current siren states are reported to the mission.
    /// </summary>
    private void _EngineTurnOn()
    {
        if(currentSpeed > minSpeedToExit)
        {
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
            return;
        }
        
        engineON = true;
        vehicleAudioScript._SoundON(true, _aiActivated, false);

        GetComponent<Rigidbody>().drag = 2f;
        GetComponent<Rigidbody>().angularDrag = 5f;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        _CheckSiren_Lights_ForMission();
        _CheckSiren_Sound_ForMission();

        _SmokeEngine_Toogle(true);
    }
    /// <summary>
    /// Same speed guard as starting; on success the body is frozen again and brake, reverse and
    /// smoke effects are switched off.
    /// </summary>
    private void _EngineTurnOff()
    {
        if (currentSpeed > minSpeedToExit)
        {
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
            return;
        }
        engineON = false;
        vehicleAudioScript._SoundON(false, _aiActivated, false);

        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

        _BreakLightsToogle(false);
        _BackLightsToogle(false);

        _SmokeEngine_Toogle(false);
    }

    public void _LightsToogle(bool value)
    {
        for (int i = 0; i < vehicleLights.Length; i++)
        {
            vehicleLights[i].SetActive(value);
        }

        lightsON = value;
    }
    void _BreakLightsToogle(bool value)
    {
        for (int i = 0; i < breakLights.Length; i++)
        {
            breakLights[i].SetActive(value);
        }
    }
    void _BackLightsToogle(bool value)
    {
        for (int i = 0; i < backLights.Length; i++)
        {
            backLights[i].SetActive(value);
        }
    }
    public void _SirensVisualToogle(bool value)
    {
        for (int i = 0; i < vehicleSirens.Length; i++)
        {
            vehicleSirens[i].SendMessage("_ToogleRotation", value);
        }

        sirenLights = value;
        _CheckSiren_Lights_ForMission();
    }
    public void _SirensSoundToogle(bool value)
    {
        // The mission hint is sent before and after the change, so it sees the old value and then
        // the new one; with ambience sound off the siren is stopped and the method returns before
        // sirenSound is stored.
        _CheckSiren_Sound_ForMission();

        if (value == true)
        {
            if (!SoundManager.Instance._sfxAmbienceON)
            {
                vehicleSirenAudio.Stop();
                return;
            }

            vehicleSirenAudio.loop = true;
            vehicleSirenAudio.Play();
        }
        else
        {
            vehicleSirenAudio.Stop();
        }

        sirenSound = value;
        _CheckSiren_Sound_ForMission();
    }


    private void _Particles_SnowToogle(bool value)
    {
        // Only the first system's state is checked, so all systems are toggled together and the
        // array needs at least one entry.
        if (particles_Snow[0].enableEmission == value)
            return;

        for (int i = 0; i < particles_Snow.Length; i++)
        {
            particles_Snow[i].enableEmission = value;
        }
    }

    private void _Collision_Trigger()
    {
        canPlayCollisionSnd = true;
    }

    private void _Handle_IsCrashed()
    {
        // localEulerAngles.z is in 0–360, so 80 to 280 means rolled more than 80° either way; 300
        // (i.e. -60°) resets the timer.
        if( transform.localEulerAngles.z > 80f && transform.localEulerAngles.z < 280f)
        {
            upSideDownTimer += Time.deltaTime;
        }
        else
        {
            upSideDownTimer = 0f;
        }

        // Recovery fires only after staying tilted longer than timerToKnowIfItIsFlipped (3 s by
        // default) without interruption.
        if(upSideDownTimer > timerToKnowIfItIsFlipped)
        {
            _FixCrashUpSideDown();
        }
    }

    void _FixCrashUpSideDown()
    {
        // LookRotation with the default world-up keeps the heading and clears roll and pitch; the
        // lift of 0.5 and zeroed velocities let it settle upright.
        transform.rotation = Quaternion.LookRotation(transform.forward);
        transform.position += Vector3.up * 0.5f;

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        upSideDownTimer = 0f;
    }

    void _CheckSiren_Sound_ForMission()
    {
        if( MissionBehavior.Instance != null)
        {
            MissionBehavior.Instance._HintSymbol_CheckSiren_Sound(sirenSound);
        }
    }
    void _CheckSiren_Lights_ForMission()
    {
        if (MissionBehavior.Instance != null)
        {
            MissionBehavior.Instance._HintSymbol_CheckSiren_Lights(sirenLights);
        }
    }

    public void _TeamMate_SetDriver(_TeamMateID tm)
    {
        DebugManager.Log(debugTitle + "Ativou teammate " + tm + " para dirigir veiculo");
        // The enum value is used directly as an index, so _teamMatesDriving must follow the enum's
        // order.
        _teamMatesDriving[(int)tm].SetActive(true);
    }
    public void _TeamMate_HideAll()
    {
        DebugManager.Log(debugTitle + "Escondeu todos os team mates deste veiculo");
        for (int i = 0; i < _teamMatesDriving.Length; i++)
        {
            _teamMatesDriving[i].SetActive(false);
        }
    }
    public void _SmokeEngine_Toogle(bool value)
    {
        _smokeEngine.SetActive(value);
    }
    public void _AutoGetOutOfVehicle()
    {
        if (canMove)
        {
            // _EngineTurnOff refuses above minSpeedToExit, leaving engineON true, and then no exit
            // is scheduled; otherwise the player leaves after 1 s.
            _EngineTurnOff();

            if (!engineON)
                Invoke("_MakePlayerGetOut", 1f);
        }
    }
    void _MakePlayerGetOut()
    {
        PlayerController.Instance._Vehicle_GetOut();
    }



    private void _Handle_AI_Inputs()
    {
        // Same entry countdown as player input, so the AI waits before moving too.
        if (timeToInteractWithvehicle > 0f)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0f)
            {
                canMove = true;
            }
        }

        if (!canMove || timeToInteractWithvehicle > 0f)
            return;

        if (engineON)
        {
            if (_aiWaypointsList.Count > 0)
            {
                // The waypoint is moved to the vehicle's height so only the horizontal offset
                // steers.
                Vector3 wayPointLocalPos = transform.InverseTransformPoint(new Vector3(_aiWaypointsList[_aiWpCurrent].position.x, transform.position.y, _aiWaypointsList[_aiWpCurrent].position.z));
                // Sideways share of the direction, scaled and clamped: local (3, 0, 4) gives 3 / 5
                // = 0.6, times 3 is 1.8, clamped to 1 for full right.
                float _angleToTurn = Mathf.Clamp(wayPointLocalPos.x / wayPointLocalPos.magnitude * _aiTurnSpeed, -1f, 1f);
                inputWheelTurn = _angleToTurn;
            }

            if (_aiCanFollowWaypoints)
            {
                // The steer angle in degrees is inputWheelTurn * currentTurning; e.g. 1 * 45 = 45
                // exceeds 10, so throttle halves to 0.35.
                if (Mathf.Abs(inputWheelTurn * currentTurning) > _aiTurnWheelControl)
                {
                    inputAcellerate = _aiMaxAcelerateForce/2f;
                }
                else
                {
                    inputAcellerate = _aiMaxAcelerateForce;
                }                
                GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                inputAcellerate = 0f;
                inputWheelTurn = 0f;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Without a route the body is made kinematic so it holds its place; following
                // again clears isKinematic.
                GetComponent<Rigidbody>().isKinematic = true;
            }

            if (lastWheelRPM >= 0f && frontWheels[0].rpm < -20f)
            {
                lastWheelRPM = -1f;
                goingReverse = true;
            }
            else if (lastWheelRPM < 0f && frontWheels[0].rpm > 0f)
            {
                lastWheelRPM = 1f;
                goingReverse = false;
            }


            if (inputAcellerate < 0f && !goingReverse)
            {
                _BreakLightsToogle(true);
            }
            else
            {
                _BreakLightsToogle(false);
            }

            if (inputAcellerate < 0f && goingReverse)
            {
                _BackLightsToogle(true);
            }
            else
            {
                _BackLightsToogle(false);
            }

            // A player riding as passenger can leave the AI-driven vehicle unless the mission
            // lists cannotGetOutOfVehicle.
            if(PlayerController.Instance._playerAction == _CharacterAction.vehiclePassenger && InputManager.Instance._vehicleInteract)
            {
                bool canBeUsed = true;
                if (MissionBehavior.Instance != null)
                {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle )
                        {
                            canBeUsed = false;
                            break;
                        }
                    }
                }
                if(canBeUsed)
                {
                    PlayerController.Instance._Vehicle_GetOut();
                }
                else
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
                
            }
        }
    }

    public void _ActivateAI()
    {
        // _EngineTurnOn runs before the flag is set, so the audio call receives the previous
        // _aiActivated value; above minSpeedToExit the engine stays off. The 2 s countdown then
        // delays AI inputs.
        _EngineTurnOn();
        _aiActivated = true;

        hasDriver = true;
        timeToInteractWithvehicle = 2f;

        _LightsToogle(true);
    }
    public void _DeactivateAI()
    {
        _EngineTurnOff();
        _aiActivated = false;
        hasDriver = false;

        _LightsToogle(false);
    }

    public void _StartMovingInWaypoints()
    {
        DebugManager.Log(debugTitle + ": Começa a se mover pelos waypoints");
        _aiCanFollowWaypoints = true;
    }

    /// <summary>
    /// Comma-separated entries name objects "waypoint_N": "AaB" adds A up to B, "ArB" adds A down
    /// to B, else a single number; e.g. "1a3,7,9r8" gives 1, 2, 3, 7, 9, 8.
    /// </summary>
    public void _Waypoint_SearchAndSet(string path)
    {
        StartCoroutine(_WaypointSet(path));
    }
    IEnumerator _WaypointSet(string path)
    {
        _aiWpCurrent = 0;
        // The list is replaced at once and filled across fixed updates, so the AI can follow a
        // partly loaded route.
        _aiWaypointsList = new List<Transform>();

        string[] temp = path.Split(',');
        for(int i=0;i<temp.Length;i++)
        {
            Transform tempWp;

            string[] cNum = temp[i].Split('a');
            if(cNum.Length > 1)
            {
                // A non-numeric bound makes int.Parse throw, and a missing waypoint object makes
                // .transform fail; either ends the coroutine with the list partly filled.
                int start = int.Parse(cNum[0]);
                int end = int.Parse(cNum[1]);

                for (int j = start; j <= end; j++)
                {
                    tempWp = GameObject.Find("waypoint_" + j).transform;
                    _aiWaypointsList.Add(tempWp);
                }
                yield return new WaitForFixedUpdate();
            }
            else
            {
                string[] cNumRev = temp[i].Split('r');
                if (cNumRev.Length > 1)
                {
                    int start = int.Parse(cNumRev[0]);
                    int end = int.Parse(cNumRev[1]);

                    for (int j = start; j >= end; j--)
                    {
                        tempWp = GameObject.Find("waypoint_" + j).transform;
                        _aiWaypointsList.Add(tempWp);
                    }
                }
                else
                {
                    tempWp = GameObject.Find("waypoint_" + temp[i]).transform;
                    _aiWaypointsList.Add(tempWp);
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
    }
    IEnumerator _Handle_NextWP()
    {
        while(true)
        {
            if (_aiActivated && _aiWaypointsList.Count > 0 && _aiCanFollowWaypoints)
            {
                // Checked once per fixed update; the distance is 3D, so height difference counts
                // toward _aiDistToCheckWp (2 by default).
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
        _aiWpCurrent++;
        // Passing the last waypoint clears the route and stops following, so the AI inputs drop to
        // zero and the body turns kinematic.
        if(_aiWpCurrent == _aiWaypointsList.Count)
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

    /// <summary>
    /// Seat and exit points all come from myVehicleType, which must be assigned before any of these
    /// are read.
    /// </summary>
    public Transform _getDriverPositionNPC
    {
        get { return myVehicleType._driverPosition; }
    }
    public Transform _getDriverPositionPLAYER
    {
        get { return myVehicleType._playerDriverPosition; }
    }

    public Transform _getFrontSeatPosition
    {
        get { return myVehicleType._frontPassengerPosition; }
    }
    /// <summary>
    /// nrPos must be a valid index into the assigned position array.
    /// </summary>
    public Transform _getBackSeatPosition(int nrPos)
    {
        return myVehicleType._backPassengerPositions[nrPos];
    }
    public Transform _getExitBackPosition(int nrPos)
    {
        return myVehicleType._exitBackPassengers[nrPos];
    }
    public Transform _getPlayerBackPosition
    {
        get { return myVehicleType._playerBackPosition; }
    }
    public bool _hasDriver
    {
        get { return hasDriver; }
    }
    public bool _hasStretcherConnected
    {
        get { return hasStretcherConnected; }
    }
}
