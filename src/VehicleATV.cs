/*
 * Controls a single ATV whose front WheelColliders are driven each frame, either by player input
 * or by an AI that steers toward a list of waypoint transforms. Entry events from PlayerController
 * set hasDriver and start a short countdown, after which canMove turns true. Starting the engine
 * then switches the Rigidbody from a frozen, high-drag state to free physics. While the game state
 * is canPlay, Update runs the input step (player or AI), which writes inputAcellerate and
 * inputWheelTurn, then movement, wheel steering, the steering-wheel model, sound, particles, flip
 * recovery and anti-roll in that order. Mission prohibited actions from MissionBehavior can block
 * starting the engine or leaving the vehicle, and siren changes are reported back to the mission.
 * Waypoints are parsed from a text path by one coroutine and advanced by another that polls
 * distance on fixed updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleATV : VehicleBase
{
    #region SINGLETON PATTERN

    /// <summary>
    /// Set by the first ATV to wake; any later copy destroys its own GameObject in Awake, so
    /// Instance refers to that first one.
    /// </summary>
    static VehicleATV instance;
    public static VehicleATV Instance { get { return instance; } }
    #endregion

    string debugTitle = "VehicleATV: ";
    /// <summary>
    /// Turns true only when the entry countdown in timeToInteractWithvehicle runs out; while it is
    /// false, movement, wheel steering and the steering-wheel model do nothing.
    /// </summary>
    [SerializeField] bool canMove;
    [SerializeField] bool hasDriver;
    public bool engineON;
    [SerializeField] bool hasStretcherConnected;
    public VehicleInteractionType myVehicleType;
    [SerializeField] Transform camPosition;
    /// <summary>
    /// Only the front wheels get motor torque and steer angle, and entries 0 and 1 are read as left
    /// and right by the anti-roll step.
    /// </summary>
    [SerializeField] WheelCollider[] frontWheels = new WheelCollider[2];
    [SerializeField] WheelCollider[] backWheels = new WheelCollider[2];
    [SerializeField] float wheelsTurn = 45;
    [SerializeField] VehicleCarWheel vehicleWheelScript;
    [SerializeField] Transform centerOfMass;
    float currentTurning;
    /// <summary>
    /// A sign flag rather than a real RPM: it flips to -1 when front wheel rpm drops below -20 and
    /// back to 1 once rpm is positive, giving goingReverse a dead band.
    /// </summary>
    float lastWheelRPM = 1;
    /// <summary>
    /// Rigidbody speed in units per second times 4, so 5 units per second reads as 20 (the default
    /// minSpeedToExit), and maxSpeed 80 corresponds to 20 units per second.
    /// </summary>
    public float currentSpeed = 0;
    bool goingReverse;
    [SerializeField] float inputAcellerate = 0;
    [SerializeField] float inputWheelTurn = 0;
    bool inputHandBreak = false;
   [SerializeField] float maxSpeed = 80;
    [SerializeField] float reverseMaxSpeed = 30;
    [SerializeField] float horsePower = 160;
    [SerializeField] float gearSpeed = 0.3f;
    /// <summary>
    /// Brake torque put on all four wheels while the player holds the brake; defaultForce replaces
    /// it on release and, never assigned in this class, stays zero.
    /// </summary>
    float breakForce = 100;
    float defaultForce;
    /// <summary>
    /// Countdown in seconds, set to 1 on entry or 2 on AI activation; the input steps decrement it
    /// and set canMove once it reaches zero, so controls stay locked for that time.
    /// </summary>
    float timeToInteractWithvehicle;
    /// <summary>
    /// Limit on the currentSpeed scale above which a player cannot start or stop the engine and
    /// gets a hint instead.
    /// </summary>
    [SerializeField] float minSpeedToExit = 20;
    [SerializeField] VehicleCarAudio vehicleAudioScript;
    [SerializeField] AudioSource vehicleHornAudio;
    [SerializeField] AudioSource vehicleSirenAudio;
    [SerializeField] GameObject[] vehicleLights;
    bool lightsON;
    [SerializeField] GameObject[] vehicleSirens;
    bool sirenSound;
    /// <summary>
    /// True when an ATV instance exists and either its siren sound or its siren lights are on;
    /// false when there is no ATV.
    /// </summary>
    public static bool sirenActive
    {
        get
        {
            return (Instance != null && Instance.sirenSound) || (Instance != null && Instance.sirenLights);
        }
    }
    bool sirenLights;
    [SerializeField] ParticleSystem[] particles_Snow;
    public bool _ambienceParticlesON;
    /// <summary>
    /// Cleared after a collision sound and restored by _Collision_Trigger after colliderTimer
    /// seconds, allowing at most one collision sound per 0.5 s by default.
    /// </summary>
    bool canPlayCollisionSnd = true;
    float colliderTimer = 0.5f;
    [SerializeField] AudioSource collisionSound; ///setar som de ctacar na ATV
    /// <summary>
    /// Seconds the ATV must stay rolled past 80 degrees before _Handle_IsCrashed rights it.
    /// </summary>
    [SerializeField] float timerToKnowIfItIsFlipped = 3;
    bool isCrashedUpSideDown;
    float upSideDownTimer;
    [SerializeField] GameObject[] breakLights;
    [SerializeField] GameObject[] backLights;
    [SerializeField] GameObject[] _teamMatesDriving;
    [SerializeField] bool _aiActivated;
    [SerializeField] bool _aiCanFollowWaypoints = false;
    [SerializeField] float _aiTurnSpeed = 3;
    [SerializeField] float _aiDistToCheckWp = 2;
    [SerializeField] float _aiMaxAcelerateForce = .7f;
    [SerializeField] float _aiTurnWheelControl = 10;
    /// <summary>
    /// Filled by _WaypointSet from a text path and emptied by _Waypoint_STOP; _aiWpCurrent indexes
    /// the waypoint currently steered toward.
    /// </summary>
    public List<Transform> _aiWaypointsList;
    public int _aiWpCurrent;
    [SerializeField] GameObject _smokeEngine;
    [SerializeField] Transform _steeringWheel;
    [SerializeField] float _steeringAngle = 40;
    [SerializeField] float _steeringSmoothChange = 150;
    /// <summary>
    /// Rest rotation of the steering-wheel model captured in _RESET; the animated angle is added on
    /// its Z axis, so the model turns about this pose.
    /// </summary>
    Vector3 _steeringWheelStarRot;
    /// <summary>
    /// Current steering-wheel angle in degrees, kept within plus or minus _steeringAngle.
    /// </summary>
    float _steeringValue;
    public Transform _lookLockTargetPlayer;


    /// <summary>
    /// The handler is attached only while enabled and removed again in OnDisable, so a disabled ATV
    /// ignores entry and exit events.
    /// </summary>
    private void OnEnable()
    {
        PlayerController._OnAction += _OnActionEvent;
    }
    private void OnDisable()
    {
        PlayerController._OnAction -= _OnActionEvent;
    }
    void Awake()
    {
        if (instance != null)
        {
            DebugManager.Log("JA EXISTE UM VEICULO CRIADO IGUAL A ESTE " + transform.name);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            // _RESET freezes the Rigidbody and captures the steering-wheel rest rotation, which
            // _Handle_SteeringWheel needs before its first frame.
            _RESET();
        }
    }
    void Start()
    {
        // This loop lasts for the object's lifetime but acts only while AI is on, waypoints exist
        // and following is allowed.
        StartCoroutine(_Handle_NextWP());
    }

    void Update()
    {
        // Nothing here, flip recovery and anti-roll included, runs outside canPlay; the input step
        // comes first because the later steps read the inputs it writes.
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
            _Handle_Movement();
            _Handle_Wheels();
            _Handle_SteeringWheel();
            _Handle_Sound();
            _Handle_Particles();
            _Handle_IsCrashed();
            _Handle_StableControl();
        }
    }

    void OnCollisionEnter(Collision collider)
    {
        // The collision sound needs the engine on and currentSpeed of at least 20, and is skipped
        // while the cooldown flag is cleared.
        if (!canPlayCollisionSnd || !engineON || currentSpeed < 20)
            return;

        if (SoundManager.Instance._sfxAmbienceON)
        {
            collisionSound.Play();
        }
        // The flag is cleared even when ambience sound is off, so the cooldown applies either way.
        canPlayCollisionSnd = false;
        Invoke("_Collision_Trigger", colliderTimer);
    }
    void OnTriggerEnter(Collider collider)
    {
        if (MissionBehavior.Instance == null)
            return;

        // Only Marker triggers count, and the mission check is called only when currentSpeed is
        // below 20 or the AI drives, so passing a marker faster than that does nothing.
        if (collider.tag != "Marker")
            return;
        if (currentSpeed < 20 || _aiActivated)
        {
            MissionBehavior.Instance._CheckDestination();
            
        }
    }

    /// <summary>
    /// Entering as driver leaves the engine off and starts a one-second lock that the input step
    /// counts down before setting canMove. Stopping and getting out apply only while this ATV has a
    /// driver, and entering the back seat only restarts the lock.
    /// </summary>
    void _OnActionEvent(_MissionActions action)
    {
        if (action == _MissionActions.vehicleATV_enterAsDriver)
        {
            hasDriver = true;
            engineON = false;
            timeToInteractWithvehicle = 1f;
        }
        else if (action == _MissionActions.vehicle_stoping && hasDriver)
        {
            canMove = false;
            engineON = false;
        }
        else if (action == _MissionActions.vehicle_getOut && hasDriver)
        {
            canMove = false;
            hasDriver = false;
        }
        else if (action == _MissionActions.vehicleATV_enterBackSeat1)
        {
            timeToInteractWithvehicle = 1f;
        }
    }

    /// <summary>
    /// Returns the ATV to a parked state: no driver, engine off, and every light, siren, particle,
    /// smoke and teammate model off. The Rigidbody gets the inherited freeze drags and has X/Z
    /// position and all rotation frozen, so it can only move vertically until _EngineTurnOn
    /// releases it.
    /// </summary>
    public void _RESET()
    {
        canMove = false;
        hasDriver = false;
        engineON = false;

        // centerOfMass is in the body's local space, so the marker's localPosition matches it only
        // when the marker is a direct child of this object.
        GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
        currentTurning = wheelsTurn;
        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        _LightsToogle(false);
        _SirensVisualToogle(false);
        _SirensSoundToogle(false);
        _Particles_SnowToogle(false);
        _BreakLightsToogle(false);
        _BackLightsToogle(false);
        _SmokeEngine_Toogle(false);
        _TeamMate_HideAll();
        _steeringWheelStarRot = _steeringWheel.localRotation.eulerAngles;
    }

    /// <summary>
    /// Player control for one frame; nothing is read until the entry countdown ends and canMove is
    /// set. With the engine off, the engine key starts it and the interact key leaves the ATV. With
    /// the engine on, the interact key only shows a hint, the engine key stops the engine when slow
    /// enough, and driving input, reverse detection, reverse lights and braking are processed.
    /// </summary>
    private void _Handle_Inputs()
    {
        if (timeToInteractWithvehicle > 0)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0)
            {
                canMove = true;
            }
        }
        if (!canMove || timeToInteractWithvehicle > 0)
        {
            return;
        }
        // Lights, siren sound and siren lights toggle on their key press whether or not the engine
        // runs.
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

        if (!engineON)
        {
            if (InputManager.Instance._vehicleEngineTrigger)
            {
                if ((MissionBehavior.Instance != null))//verfica se os comandos de movimento estao bloquados pela missao
                {
                    bool canEngineON = true;
                    // Starting is blocked if the mission forbids either moving or using the ATV;
                    // the hint is shown and the rest of this frame's input is skipped.
                    foreach (_PlayerProhibitedActions playerAction in MissionBehavior.Instance._getProhibitedActions)
                    {
                        if (playerAction == _PlayerProhibitedActions.cannotMove || playerAction == _PlayerProhibitedActions.cannotUseATV)
                        {
                            canEngineON = false;
                            break;
                        }
                    }
                    if (canEngineON)
                    {
                        _EngineTurnOn();
                    }
                    else  // se nao pode usar ATV
                    {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[9], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }
                }
                else //caso esteja em missao que nao bloqueia comandos de movimento
                {
                    _EngineTurnOn();
                }
            }
            if (InputManager.Instance._vehicleInteract)
            {
                // With the engine off, leaving depends only on the cannotGetOutOfVehicle rule; no
                // speed check applies.
                bool canExitOfVehicle = true;
                if ((MissionBehavior.Instance != null))//verfica se os comandos de movimento estao bloquados pela missao
                {

                    foreach (_PlayerProhibitedActions playerAction in MissionBehavior.Instance._getProhibitedActions)
                    {
                        if (playerAction == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                        {
                            canExitOfVehicle = false;
                            break;
                        }
                    }
                }
                if (canExitOfVehicle)
                {
                    DebugManager.Log(debugTitle + "saindo de ATV...");
                    PlayerController.Instance._Vehicle_GetOut();
                }
                else  // se nao pode sair do veiculo
                {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }
        }
        else //SE ENGINE LIGADO - JA ESTA NO VEICULO, JA CONSEGUIU ENTRAR NELE..
        {
            // While the engine runs the interact key never exits, so the player must first stop
            // the engine.
            if (InputManager.Instance._vehicleInteract)
            {
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[43], ShowGuiMsg.DebugColor.instructions);     //EXIBIR MENSAGEM PARA DESLIGAR O ATV
                return;
            }
            // Stopping the engine needs currentSpeed at or below minSpeedToExit (20, about 5 units
            // per second, by default) and is blocked by the same mission rule as leaving.
            if (currentSpeed <= minSpeedToExit && InputManager.Instance._vehicleEngineTrigger)
            {

                bool canExitOfVehicle = true;
                if ((MissionBehavior.Instance != null))//verfica se os comandos de movimento estao bloquados pela missao
                {                   
                    foreach (_PlayerProhibitedActions playerAction in MissionBehavior.Instance._getProhibitedActions)
                    {                    
                        if (playerAction == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                        {
                            canExitOfVehicle = false;
                            break;
                        }
                    }
                    if (canExitOfVehicle)
                    {
                        _EngineTurnOff();
                    }
                    else  // se nao pode sair do veiculo
                    {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }

                }
                else //caso esteja em missao que nao bloqueia comandos de movimento
                {
                    _EngineTurnOff();
                }
            }


            ///movimentos de direcao e frenagem
            if (PlayerController.Instance._canMove)
            {
                inputAcellerate = InputManager.Instance._inputVertical;
                inputWheelTurn = InputManager.Instance._inputHorizontal;
            }
            else
            {
                // When the player may not move, inputs are zeroed and the velocity is cleared
                // every frame, holding the ATV in place while the engine runs.
                inputAcellerate = 0;
                inputWheelTurn = 0;                
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
            // Dead band: rpm must fall below -20 to enter reverse and rise above 0 to leave it, so
            // small wobbles around zero do not toggle goingReverse.
            if (lastWheelRPM >= 0 && frontWheels[0].rpm < -20)
            {
                lastWheelRPM = -1;
                goingReverse = true;
            }
            else if (lastWheelRPM < 0 && frontWheels[0].rpm > 0)
            {
                lastWheelRPM = 1;
                goingReverse = false;
            }
            // Reverse lights follow the raw backward input rather than goingReverse, so they also
            // light while backward input slows forward motion.
            if (PlayerController.Instance._canMove && InputManager.Instance._inputVertical < 0 && !InputManager.Instance._break)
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
    /// <summary>
    /// Applies breakForce (100) to all four wheels while the player holds the brake, otherwise
    /// defaultForce. It runs only from the player input step with the engine on, so the 5000 front
    /// torque set by _EngineTurnOff stays while the engine is off.
    /// </summary>
    private void _HandleBreak()
    {
        if (PlayerController.Instance._canMove && InputManager.Instance._break && !_aiActivated)
        {
            foreach (WheelCollider wheel in frontWheels)
            {
                wheel.brakeTorque = breakForce;
            }           
            foreach (WheelCollider wheel in backWheels)
            {
                wheel.brakeTorque = breakForce;
            }         
        }
        else
        {
            foreach (WheelCollider wheel in frontWheels)
            {
                wheel.brakeTorque = defaultForce;
            }          
            foreach (WheelCollider wheel in backWheels)
            {
                wheel.brakeTorque = defaultForce;
            }           
        }

        // Reads as (may move, backward input and not in reverse) or (brake held and not AI), so
        // brake lights show for the brake key and for backward input that slows forward motion.
        if (PlayerController.Instance._canMove && inputAcellerate < 0 && !goingReverse || InputManager.Instance._break && !_aiActivated)
        {
            _BreakLightsToogle(true);
        }
        else
        {
            _BreakLightsToogle(false);
        }
    }
    /// <summary>
    /// Turns inputAcellerate into front-wheel motor torque and refreshes currentSpeed, which the
    /// speed limits, steering bands, audio, particles and exit checks all use.
    /// </summary>
    private void _Handle_Movement()
    {
        if (!engineON)
        {
            RemoveUpwardForce();
        }

        // With the engine off, no control, or the player braking, torque is cut (written only if
        // the first wheel still has torque). currentSpeed becomes 0 unless the ATV is movable with
        // the engine on, so braking still reports real speed.
        if (!canMove || !engineON || InputManager.Instance._break && !_aiActivated)
        {
            if (frontWheels[0].motorTorque != 0)
            {
                for (int i = 0; i < frontWheels.Length; i++)
                {
                    frontWheels[i].motorTorque = 0;
                }
            }
            currentSpeed = canMove && engineON ? GetComponent<Rigidbody>().velocity.magnitude * 4 : 0;
        }
        else
        {
            for (int i = 0; i < frontWheels.Length; i++)
            {
                // Over a limit the input is zeroed, not reversed, so the ATV coasts: drive stops
                // above 30 in reverse and above 80 forward on the currentSpeed scale.
                if (goingReverse && currentSpeed > reverseMaxSpeed)
                    inputAcellerate = 0;
                if (currentSpeed > maxSpeed)
                    inputAcellerate = 0;
                // E.g. full throttle with the defaults gives 160 × 0.3 = 48 times the inherited
                // gearSpeedFactor; negative input gives negative torque.
                frontWheels[i].motorTorque = horsePower * gearSpeed * gearSpeedFactor * inputAcellerate;
                // Recomputed per wheel with the same result each time: velocity magnitude times 4.
                currentSpeed = GetComponent<Rigidbody>().velocity.magnitude * 4;
            }
        }
    }
    /// <summary>
    /// Sets the front steer angle from last frame's currentTurning, then eases currentTurning
    /// toward a limit that shrinks with speed, and passes the resulting angle to the wheel visuals.
    /// </summary>
    private void _Handle_Wheels()
    {
        if (!canMove || !engineON)
            return;
        for (int i = 0; i < frontWheels.Length; i++)
        {
            // AI input can reach ±_aiTurnSpeed (3 by default), giving up to three times
            // currentTurning.
            frontWheels[i].steerAngle = currentTurning * inputWheelTurn;
        }
        // With maxSpeed 80 and wheelsTurn 45 the target is 45 degrees below 20, 11.25 from 20 to
        // under 26.7, 10 up to under 40, and about 8.2 beyond. A Lerp factor of deltaTime × 2
        // closes about 86 percent of the gap per second.
        if (currentSpeed < maxSpeed / 4)
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn, Time.deltaTime * 2);
        }
        else if (currentSpeed < maxSpeed / 3)
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 4, Time.deltaTime * 2);
        }
        else if (currentSpeed < maxSpeed / 2)
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 4.5f, Time.deltaTime * 2);
        }
        else
        {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 5.5f, Time.deltaTime * 2);
        }
        vehicleWheelScript._WheelTurn(frontWheels[0].steerAngle);
    }

    /// <summary>
    /// Engine audio follows currentSpeed only while the engine runs. The horn plays on any frame
    /// the horn input is true, only for a player driver and only with ambience sound on.
    /// </summary>
    private void _Handle_Sound()
    {
        if (engineON)
        {
            vehicleAudioScript._SetSpeed(currentSpeed);
            if (InputManager.Instance._vehicleHorn && !_aiActivated)
            {
                if (SoundManager.Instance._sfxAmbienceON)
                {
                    vehicleHornAudio.Play();
                }
            }
        }
    }
    /// <summary>
    /// Sets _ambienceParticlesON above a quarter of maxSpeed (20 by default) for other components
    /// to read, while keeping snow emission off.
    /// </summary>
    private void _Handle_Particles()
    {         
         if (engineON)
        {
            if (currentSpeed > maxSpeed / 4)
                _ambienceParticlesON = true;
            else
                _ambienceParticlesON = false;

            _Particles_SnowToogle(false);
        }
    }
    /// <summary>
    /// Front-axle anti-roll, run every playable frame whatever the engine state. travel is each
    /// wheel's suspension extension fraction, 1 when airborne, and the difference times 5000 pushes
    /// the more extended side down and the other up. E.g. travelL 0.6 and travelR 0.4 give 1000,
    /// applied downward at the left wheel and upward at the right.
    /// </summary>
    private void _Handle_StableControl()
    {
        WheelHit wheelHit;
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = frontWheels[0].GetGroundHit(out wheelHit);
        if (groundedL)
            travelL = (-frontWheels[0].transform.InverseTransformPoint(wheelHit.point).y - frontWheels[0].radius) / frontWheels[0].suspensionDistance;

        bool groundedR = frontWheels[1].GetGroundHit(out wheelHit);
        if (groundedR)
            travelR = (-frontWheels[1].transform.InverseTransformPoint(wheelHit.point).y - frontWheels[1].radius) / frontWheels[1].suspensionDistance;

        var antiRollForce = (travelL - travelR) * 5000;

        if (groundedL)
            GetComponent<Rigidbody>().AddForceAtPosition(frontWheels[0].transform.up * -antiRollForce, frontWheels[0].transform.position);
        if (groundedR)
            GetComponent<Rigidbody>().AddForceAtPosition(frontWheels[1].transform.up * antiRollForce, frontWheels[1].transform.position);
    }
     /// <summary>
     /// Moves the model toward ±_steeringAngle at _steeringSmoothChange degrees per second while
     /// steering input exceeds 0.1 either way, and back toward zero otherwise. With 150 and 40 it
     /// reaches full lock in about 0.27 s.
     /// </summary>
     void _Handle_SteeringWheel()
    {
        if (!canMove || !engineON)
            return;

        if (inputWheelTurn > 0.1f)
        {
            _steeringValue += Time.deltaTime * _steeringSmoothChange;
            if (_steeringValue > _steeringAngle)
                _steeringValue = _steeringAngle;
        }
        else if (inputWheelTurn < -0.1f)
        {
            _steeringValue -= Time.deltaTime * _steeringSmoothChange;
            if (_steeringValue < -_steeringAngle)
                _steeringValue = -_steeringAngle;
        }
        else
        {
            if (_steeringValue > 0)
            {
                _steeringValue -= Time.deltaTime * _steeringSmoothChange;
                if (_steeringValue < 0)
                    _steeringValue = 0;
            }
            else if (_steeringValue < 0)
            {
                _steeringValue += Time.deltaTime * _steeringSmoothChange;
                if (_steeringValue > 0)
                    _steeringValue = 0;
            }
        }

        _steeringWheel.localRotation = Quaternion.Euler(_steeringWheelStarRot + new Vector3(0, 0, _steeringValue));

        // For an AI driver the steering input is also broadcast to this object and its children as
        // the _Steering_Wheel message.
        if(_aiActivated)
        {
            gameObject.BroadcastMessage("_Steering_Wheel", inputWheelTurn);
        }
    }   
    /// <summary>
    /// Refuses above minSpeedToExit, showing a hint only to a player. Otherwise, if not already
    /// running, it starts engine audio and smoke, lowers drag, removes all constraints and
    /// kinematic mode, and clears front brakes. The siren state is reported to the mission in every
    /// case.
    /// </summary>
    private void _EngineTurnOn()
    {
        if (currentSpeed > minSpeedToExit)
        {
            if (!_aiActivated)
            {
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
            }         
        }
        else
        {
            if (engineON)
                return;
            engineON = true;
            vehicleAudioScript._SoundON(true, _aiActivated, false);
            _SmokeEngine_Toogle(true);
            GetComponent<Rigidbody>().drag = 0.2f;
            GetComponent<Rigidbody>().angularDrag = 0.1f;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<Rigidbody>().isKinematic = false;           
            for (int i = 0; i < frontWheels.Length; i++)
            {
                frontWheels[i].brakeTorque = 0;
            }
        }
        _CheckSiren_Sound_ForMission();
        _CheckSiren_Lights_ForMission();
    }
    /// <summary>
    /// Above minSpeedToExit a player driver gets a hint and nothing changes, while an AI driver
    /// always stops. Stopping restores the freeze drags and constraints of _RESET and sets front
    /// brake torque to 5000, which lasts until _EngineTurnOn clears it.
    /// </summary>
    private void _EngineTurnOff()
    {
        if (currentSpeed > minSpeedToExit && !_aiActivated)
        {
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
        }
        else
        {
            if (!engineON)
                return;
            engineON = false;
            vehicleAudioScript._SoundON(false, _aiActivated, false);
            _SmokeEngine_Toogle(false);
            GetComponent<Rigidbody>().drag = freezedrag;
            GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            for (int i = 0; i < frontWheels.Length; i++)
            {
                frontWheels[i].brakeTorque = 5000;
            }
            _BreakLightsToogle(false);
            _BackLightsToogle(false);
        }
    }

    /// <summary>
    /// Also stores the value in lightsON, so the light key's next toggle starts from the state set
    /// here.
    /// </summary>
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
    /// <summary>
    /// Each siren object receives _ToogleRotation by SendMessage, then the new state is reported to
    /// the mission hint.
    /// </summary>
    public void _SirensVisualToogle(bool value)
    {
        for (int i = 0; i < vehicleSirens.Length; i++)
        {
            vehicleSirens[i].SendMessage("_ToogleRotation", value);
        }
        sirenLights = value;
        _CheckSiren_Lights_ForMission();
    }
    /// <summary>
    /// The mission hint gets the requested state even when ambience sound is off and the audio is
    /// stopped, so sirenSound and sirenActive can be true while nothing plays.
    /// </summary>
    public void _SirensSoundToogle(bool value)
    {
        sirenSound = value;
        _CheckSiren_Sound_ForMission();
        if (value)
        {
            if (!SoundManager.Instance._sfxAmbienceON)
            {
                vehicleSirenAudio.Stop();
                return;
            }
            else
            {
                vehicleSirenAudio.loop = true;
                vehicleSirenAudio.Play();
            }
        }
        else
        {
            vehicleSirenAudio.Stop();
        }
    }

    /// <summary>
    /// Needs a VehicleCart in the scene. For a player it fades and shows a hint, and the attach
    /// runs after the fade timer minus half a second; hasStretcherConnected turns true at once,
    /// before that delayed call.
    /// </summary>
    public void _ConnectingCartToATV()
    {
        if (VehicleCart.Instance != null)
        {
            if (!_aiActivated)
            {
                MainManager.Instance._FadeInThenOut();
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[51], ShowGuiMsg.DebugColor.instructions);
            }
            Invoke("_ConnectCartToATV", MainManager.Instance._fadeTimer - 0.5f);
            hasStretcherConnected = true;
        }
        else
        {
            SoundManager.Instance._PlaySFX(4);
            DebugManager.LogError("NAO HA CART NA CENA COM STRETCHER PARA CONECTAR!");
        }
    }
    /// <summary>
    /// A player is moved to the vehicle's exit position before the cart is attached to this
    /// transform and Rigidbody, then hears a sound and is told the stretcher is connected; for the
    /// AI it only attaches.
    /// </summary>
    void _ConnectCartToATV()
    {
        DebugManager.Log(debugTitle + "Conectando cart...");
        if (!_aiActivated)
        {
            VehicleInteractionType myType = GetComponent<VehicleInteractionType>();
            PlayerController.Instance.transform.position = myType._exitPosition.position;
        }
        VehicleCart.Instance._ConnectToATV(transform, GetComponent<Rigidbody>());
        if (!_aiActivated)
        {
            SoundManager.Instance._PlaySFX(8);
            PlayerController.Instance._Vehicle_ATV_HasStretcherConnected();
        }
    }

    /// <summary>
    /// Same delayed pattern as connecting, but the fade and hint are shown even when the AI drives.
    /// </summary>
    public void _DisconnectingCart()
    {
        if (VehicleCart.Instance != null)
        {
            MainManager.Instance._FadeInThenOut();
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[54], ShowGuiMsg.DebugColor.instructions);
            Invoke("_DisconnectCart", MainManager.Instance._fadeTimer - 0.5f);
            hasStretcherConnected = false;
        }
        else
        {
            SoundManager.Instance._PlaySFX(4);
            DebugManager.LogError("NAO HA CART NA CENA COM STRETCHER PARA CONECTAR!");
        }
    }
    void _DisconnectCart()
    {
        DebugManager.Log(debugTitle + "Desconectando cart snow...");
        VehicleCart.Instance._DisconnectFromVehicle();
        SoundManager.Instance._PlaySFX(8);
        PlayerController.Instance._Vehicle_ATV_HasStretcherDISConnected();
    }

    public Transform _getDriverPositionNPC
    {
        get
        {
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

    /// <summary>
    /// Returns early when the first system already matches, relying on all systems being switched
    /// together by this method.
    /// </summary>
    void _Particles_SnowToogle(bool value)
    {
        if (particles_Snow[0].enableEmission == value)
            return;
        for (int i = 0; i < particles_Snow.Length; i++)
        {
            particles_Snow[i].enableEmission = value;
        }
    }
    void _Collision_Trigger()
    {
        canPlayCollisionSnd = true;
    }
    /// <summary>
    /// localEulerAngles.z lies in 0..360, so 80 to 280 means rolled past 80 degrees either way. The
    /// timer resets whenever the roll returns inside that band, and after timerToKnowIfItIsFlipped
    /// seconds (3 by default) the ATV is righted.
    /// </summary>
    void _Handle_IsCrashed()
    {
        if (transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 280)
        {
            upSideDownTimer += Time.deltaTime;
        }
        else
        {
            upSideDownTimer = 0;
        }
        if (upSideDownTimer > timerToKnowIfItIsFlipped)
        {
            _FixCrashUpSideDown();
        }
    }
    /// <summary>
    /// LookRotation with the default world up keeps the heading but clears roll; the 0.5 lift and
    /// zeroed velocities let it settle upright.
    /// </summary>
    void _FixCrashUpSideDown()
    {
        transform.rotation = Quaternion.LookRotation(transform.forward);
        transform.position += Vector3.up * 0.5f;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        upSideDownTimer = 0;
    }
    void _CheckSiren_Sound_ForMission()
    {
        if (MissionBehavior.Instance != null)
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
    /// <summary>
    /// The enum value is used as the array index, so _teamMatesDriving must list teammates in
    /// _TeamMateID order.
    /// </summary>
    public void _TeamMate_SetDriver(_TeamMateID tm)
    {
        DebugManager.Log(debugTitle + "Ativou teammate " + tm + " para dirigir veiculo");
        _teamMatesDriving[(int)tm].SetActive(true);
    }
    public void _TeamMate_HideAll()
    {
        for (int i = 0; i < _teamMatesDriving.Length; i++)
        {
            _teamMatesDriving[i].SetActive(false);
        }
    }
    public void _SmokeEngine_Toogle(bool value)
    {
        _smokeEngine.SetActive(value);
    }
    public bool _hasDriver
    {
        get
        {
            return hasDriver;
        }
    }
    public bool _hasStretcherConnected
    {
        get
        {
            return hasStretcherConnected;
        }
    }


#region MISSION - AI FUNCTIONS

    #region PLAYER ENTER AND GET OUT
    /// <summary>
    /// Acts only if the ATV can move; the player is made to leave one second later even if
    /// _EngineTurnOff refused because of speed.
    /// </summary>
    public void _AutoGetOutOfVehicle ()
    {
        if(canMove)
        {
            _EngineTurnOff();
            Invoke("_MakePlayerGetOut", 1);
        }
    }
    void _MakePlayerGetOut ()
    {
        PlayerController.Instance._Vehicle_GetOut();
    }
    #endregion

    #region AI DRIVE FUNCTIONS
    /// <summary>
    /// AI counterpart of _Handle_Inputs with the same entry countdown. With the engine on it steers
    /// toward the current waypoint and drives at _aiMaxAcelerateForce, halved in sharp turns. When
    /// waypoints are not being followed it holds the body kinematic in place. Passengers and the
    /// player driver can still press interact to leave, subject to the mission rule.
    /// </summary>
    void _Handle_AI_Inputs()
    {
        if (timeToInteractWithvehicle > 0)
        {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0)
            {
                canMove = true;
            }
        }
        if (!canMove || timeToInteractWithvehicle > 0)
        {
           
            return;
        }
        if (engineON)
        {
            //Calculate wheels towards current waypoint
            if (_aiWaypointsList.Count > 0)
            {
                // The waypoint is flattened to the ATV's height, so x over magnitude is the sine
                // of the bearing, in -1..1. E.g. a waypoint 45 degrees to the right gives 0.707 ×
                // 3 ≈ 2.1 with the default _aiTurnSpeed.
                Vector3 relativeHeading = transform.InverseTransformPoint(new Vector3(_aiWaypointsList[_aiWpCurrent].position.x, transform.position.y, _aiWaypointsList[_aiWpCurrent].position.z));
                inputWheelTurn = (relativeHeading.x / relativeHeading.magnitude) * _aiTurnSpeed;
            }
            if (_aiCanFollowWaypoints)
            {
                if (Mathf.Abs(inputWheelTurn) > _aiTurnWheelControl)
                {
                    inputAcellerate = _aiMaxAcelerateForce / 2;
                }
                else
                {
                    inputAcellerate = _aiMaxAcelerateForce;
                }
                // Clearing isKinematic here releases the hold set in the else branch once
                // following starts.
                GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                inputAcellerate = 0;
                inputWheelTurn = 0;         
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().isKinematic = true;
            }
            if (lastWheelRPM >= 0 && frontWheels[0].rpm < -20)
            {
                lastWheelRPM = -1;
                goingReverse = true;
            }
            else if (lastWheelRPM < 0 && frontWheels[0].rpm > 0)
            {
                lastWheelRPM = 1;
                goingReverse = false;
            }
            // Unlike the player path, both lights here depend only on the AI's own throttle sign
            // and goingReverse.
            if (inputAcellerate < 0 && !goingReverse)
            {
                _BreakLightsToogle(true);
            }
            else
            {
                _BreakLightsToogle(false);
            }
            if (inputAcellerate < 0 && goingReverse)
            {
                _BackLightsToogle(true);
            }
            else
            {
                _BackLightsToogle(false);
            }
            if(PlayerController.Instance._playerAction == _CharacterAction.vehiclePassenger || PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving)
            {
                if (InputManager.Instance._vehicleInteract)
                {
                    bool canExitOfVehicle = true;
                    if ((MissionBehavior.Instance != null))//verfica se os comandos de movimento estao bloquados pela missao
                    {

                        foreach (_PlayerProhibitedActions playerAction in MissionBehavior.Instance._getProhibitedActions)
                        {
                            if (playerAction == _PlayerProhibitedActions.cannotGetOutOfVehicle)
                            {
                                canExitOfVehicle = false;
                                break;
                            }
                        }
                    }
                    if (canExitOfVehicle)
                    {
                        PlayerController.Instance._Vehicle_GetOut();
                    }
                    else  // se nao pode sair do veiculo
                    {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }

                }   
            }
         
        }
    }
    /// <summary>
    /// _aiActivated is set before _EngineTurnOn, so no speed hint is shown; the two-second
    /// countdown then lets _Handle_AI_Inputs set canMove.
    /// </summary>
    public void _ActivateAI ()
    {
        DebugManager.Log(debugTitle + "AI ativado");
        _aiActivated = true;
        _EngineTurnOn();
        hasDriver = true;
        timeToInteractWithvehicle = 2;
        _LightsToogle(true);
    }
    /// <summary>
    /// _EngineTurnOff runs while _aiActivated is still true, so it stops the engine whatever the
    /// speed; called after the flag is cleared, a fast ATV would keep its engine running.
    /// </summary>
    public void _DeactivateAI()
    {
        DebugManager.Log(debugTitle + "AI desativado");
        _EngineTurnOff();
        _aiActivated = false;
        hasDriver = false;
        canMove = false;
        _LightsToogle(false);
        vehicleAudioScript._SoundON(false, _aiActivated, false);
    }
    public void _StartMovingInWaypoints()
    {
        _aiCanFollowWaypoints = true;
    }
    #region AI WAYPOINTS
    /// <summary>
    /// Path format: comma-separated entries, each a single waypoint number, "AaB" for A up to B, or
    /// "ArB" for A down to B. E.g. "3a5,7,9r6" gives waypoints 3,4,5,7,9,8,7,6, and each number n
    /// maps to the scene object named waypoint_n.
    /// </summary>
    public void _Waypoint_SearchAndSet(string path)
    {
        StartCoroutine( _WaypointSet(path));
    }
    /// <summary>
    /// Resets the list and index first, then adds entries across several fixed updates, so the list
    /// grows while the AI may already be reading it.
    /// </summary>
    IEnumerator _WaypointSet(string path)
    {
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();
        string[] temps = path.Split(',');
        for (int x = 0; x < temps.Length; x++)
        {
            Transform temp;
            // Entries are split on 'a' before 'r', so one containing both is handled as an
            // ascending range.
            string[] regionRange = temps[x].Split('a');
            ///check ranges regions
            if (regionRange.Length > 1)
            {
                int a = int.Parse(regionRange[0]);
                int b = int.Parse(regionRange[1]);
                for (int i = a; i <= b; i++)
                {
                    temp = GameObject.Find("waypoint_" + i).transform;
                    _aiWaypointsList.Add(temp);
                }
                yield return new WaitForFixedUpdate();
            }
            else
            {
                string[] regionReverseRange = temps[x].Split('r');
                ///check ranges regions REVERSE
                if (regionReverseRange.Length > 1)
                {
                    int a = int.Parse(regionReverseRange[0]);
                    int b = int.Parse(regionReverseRange[1]);
                    for (int i = a; i >= b; i--)
                    {
                        temp = GameObject.Find("waypoint_" + i).transform;
                        _aiWaypointsList.Add(temp);
                    }
                }
                else ///unica regions
                {
                    temp = GameObject.Find("waypoint_" + temps[x]).transform;
                    _aiWaypointsList.Add(temp);
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// When active it checks once per two fixed updates, and the index advances when the ATV is
    /// within _aiDistToCheckWp (2 by default) of the current waypoint. That test uses full 3D
    /// distance, while steering ignores height.
    /// </summary>
    IEnumerator _Handle_NextWP()
    {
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
    /// <summary>
    /// Past the last waypoint the list is cleared and following stops, so _aiWpCurrent never
    /// indexes beyond the list, and the AI step then holds the body kinematic.
    /// </summary>
    void _Waypoint_SetNext()
    {
        _aiWpCurrent++;
        if (_aiWpCurrent == _aiWaypointsList.Count)
        {
            _Waypoint_STOP();
        }
    }
    /// <summary>
    /// Empties the list and resets the index, so the AI step skips its waypoint steering and holds
    /// the ATV still.
    /// </summary>
    public void _Waypoint_STOP()
    {
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();
        _aiCanFollowWaypoints = false;
    }
    #endregion
    #endregion

    #endregion
}
