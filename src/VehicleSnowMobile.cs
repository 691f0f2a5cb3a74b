/*
 * Drives a snowmobile Rigidbody through four WheelColliders, fed each frame either by player input
 * or by an AI that steers toward a list of waypoint Transforms. Update runs only while the game
 * state is canPlay, and it always runs in the same order: read inputs, apply motor torque and
 * measure speed, steer, then update visuals, sound, particles, flip recovery and anti-roll.
 * Starting and stopping the engine switches the body between a frozen parked state and free
 * physics. Mission actions, prohibited-action lists and marker triggers reach this class through
 * MissionBehavior and PlayerController. Stretcher cart hookups are timed against the screen fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one instance survives Awake. Other scripts reach it through Instance and the static
/// sirenActive.
/// </summary>
public class VehicleSnowMobile : VehicleBase {

    #region SINGLETON PATTERN
    // -----------------------
    private static VehicleSnowMobile instance;
    // -----------------------
    // getters
    public static VehicleSnowMobile Instance { get { return instance; } }
    #endregion

    #region Variables
	#region Player Control Vehicle Variables
	private string debugTitle = "VehicleSnowMobile: ";

    [SerializeField] private WheelCollider[] frontWheels = new WheelCollider[2];
    [SerializeField] private WheelCollider[] backWheels = new WheelCollider[2];
    
    // control
    [SerializeField] private bool canMove = false;
    /// <summary>
    /// Set by the enter-as-driver action and by _ActivateAI. It gates which stop and get-out
    /// actions take effect.
    /// </summary>
    [SerializeField] private bool hasDriver = false;
    /// <summary>
    /// Read by movement, sound and particle handling. It changes only through _EngineTurnOn,
    /// _EngineTurnOff and the reset/action paths.
    /// </summary>
    public bool engineON = false;
    [SerializeField] private float wheelsTurn = 45f;
    /// <summary>
    /// Holds only +1 or -1. It remembers the last detected direction so reverse detection has
    /// hysteresis: reverse starts below -20 rpm and ends only once rpm rises above 0.
    /// </summary>
    private float lastWheelRPM = 1f;

    // limits
    [SerializeField] private float maxSpeed = 80f; // maximum speed  
    /// <summary>
    /// Compared with currentSpeed, which is velocity magnitude times 4. The default 30 therefore
    /// caps reverse at 7.5 m/s of body speed.
    /// </summary>
    [SerializeField] private float reverseMaxSpeed = 30f; 
    [SerializeField] private float horsePower = 160f;
    [SerializeField] private float gearSpeed = 0.3f;
    /// <summary>
    /// With the times-4 speed scale, 20 means the engine can only be switched off at 5 m/s or less.
    /// </summary>
    [SerializeField] private float minSpeedToExit = 20f;

    // break
    private float breakForce = 100f;
    /// <summary>
    /// Private and not assigned in this class, so it stays at 0. Releasing the brake therefore
    /// applies zero brake torque.
    /// </summary>
    private float defaultForce;

    // stretcher
    [SerializeField] private bool hasStretcherConnected = false;
    #endregion

    [Header(" Vehice Interaction Types")]
    public VehicleInteractionType myVehicleType; 

    [Header(" References ")]
    // camera player position
    [SerializeField] private Transform camPosition;
    /// <summary>
    /// Receives the front steer angle each frame so the visible wheel models follow the colliders.
    /// </summary>
    [SerializeField] private VehicleSnowWheel vehicleWheelScript;
    [SerializeField] private Transform centerOfMass;
    /// <summary>
    /// The steering limit in degrees, eased toward a fraction of wheelsTurn that shrinks as speed
    /// rises. It is multiplied by the -1..1 turn input.
    /// </summary>
    private float currentTurning;
    /// <summary>
    /// Velocity magnitude times 4, not m/s. It is forced to 0 whenever the engine is off or control
    /// is blocked.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Set from front wheel rpm, not from input. It selects the reverse speed cap and decides which
    /// light set shows.
    /// </summary>
    private bool goingReverse;
    private float inputAcellerate = 0f;
    private float inputWheelTurn = 0f;
    private bool inputHandBreak = false;
    /// <summary>
    /// Countdown in seconds after entering or AI activation. canMove turns true only when it
    /// reaches zero, and no input is read until then.
    /// </summary>
    private float timeToInteractWithvehicle = 0f;

    // audio
    [SerializeField] private VehicleCarAudio vehicleAudioScript;
    [SerializeField] private AudioSource vehicleHornAudio;
    [SerializeField] private AudioSource vehicleSirenAudio;

    [Header(" Light")]
    [SerializeField] private GameObject[] vehicleLights;
    private bool lightsON = false;

    [Header(" Siren")]
    [SerializeField] private GameObject[] vehicleSirens;
    private bool sirenSound = false;
    private bool sirenLights = false;

    [Header(" Particles Snow")]
    [SerializeField] private ParticleSystem[] particles_Snow;
    public bool _ambienceParticlesON = false;

    [Header(" Almost Colliders")]
    [SerializeField] private AudioSource collisionSound;
    /// <summary>
    /// Cleared when a hit sound plays and restored 0.5 s later by _Collision_Trigger, so bursts of
    /// contacts give one sound.
    /// </summary>
    private bool canPlayCollisionSnd = true;
    private float colliderTimer = 0.5f;
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true when an instance exists and either its
    /// siren sound or its siren lights are on. It is false when there is no instance.
    /// </summary>
    public static bool sirenActive { get { return Instance != null && Instance.sirenSound || Instance != null && Instance.sirenLights; } }
    /// <summary>
    /// Seconds the roll must stay between 80 and 280 degrees before the vehicle is righted.
    /// </summary>
    [SerializeField] private float timerToKnowIfItIsFlipped = 3f;
    private bool isCrashedUpSideDown = false;
    private float upSideDownTimer = 0f;

    // cart 
    [SerializeField] private Transform stretcherConnPos;
    [SerializeField] private GameObject[] breakLights;
    [SerializeField] private GameObject[] backLights;

    [Header(" Team Mates over vehicle ")]
    [SerializeField] private GameObject[] _teamMatesDriving;

    [Header(" Driving AI ")]
    [SerializeField] private bool _aiActivated = false;
    /// <summary>
    /// When false, AI input zeroes throttle and steering and makes the body kinematic, so an
    /// activated AI vehicle holds still until _StartMovingInWaypoints.
    /// </summary>
    [SerializeField] private bool _aiCanFollowWaypoints = false;
    [SerializeField] private float _aiTurnSpeed = 3f;
    [SerializeField] private float _aiDistToCheckWp = 2f;
    /// <summary>
    /// Throttle value the AI feeds in place of the vertical axis. It becomes 0.7 / 1.5 ≈ 0.47 when
    /// the turn input exceeds _aiTurnWheelControl.
    /// </summary>
    [SerializeField] private float _aiMaxAcelerateForce = 0.7f;
    /// <summary>
    /// Steer angle in degrees (turn input times currentTurning) above which the AI slows down.
    /// </summary>
    [SerializeField] private float _aiTurnWheelControl = 10f;
    public List<Transform> _aiWaypointsList;
    /// <summary>
    /// Index into _aiWaypointsList. It resets to 0 when a new path is set or when following stops
    /// after the last waypoint.
    /// </summary>
    public int _aiWpCurrent = 0;
    [SerializeField] private GameObject _smokeEngine;
    [SerializeField] private Transform _steeringWheel;
    [SerializeField] private float _steeringAngle = 35f;
    [SerializeField] private float _steeringSmoothChange = 100f;
    /// <summary>
    /// Rest rotation captured in _RESET. The visible steering angle is added on its Z axis, so the
    /// model's authored tilt is kept.
    /// </summary>
    private Vector3 _steeringWheelStarRot;
    /// <summary>
    /// Visible steering wheel angle in degrees, kept within ±_steeringAngle and eased back to 0
    /// when there is no input.
    /// </summary>
    private float _steeringValue = 0f;
    public Transform _lookLockTargetPlayer;
    #endregion

     #region Awake / Start / Enabled / Disabled / Update
     /// <summary>
     /// The subscription lives only while enabled. OnDisable removes it so a disabled or destroyed
     /// duplicate stops reacting to actions.
     /// </summary>
     private void OnEnable() {
        // actions subscribe events
        PlayerController._OnAction += _OnActionEvent;
        // --------------------
    }

    private void OnDisable() {
        // actions subscribe events
        PlayerController._OnAction -= _OnActionEvent;
        // --------------------
    }
    
    /// <summary>
    /// A second copy destroys itself before _RESET, so only the surviving instance ever freezes its
    /// body and hides its lights.
    /// </summary>
    private void Awake() {
        // singleton pattern
        if (instance != null) {
            Destroy(gameObject);
            return;
        } else {
            instance = this;
        }
        // ---------    
        // reset
        _RESET();
    }

    private void Start() {
        // Starts the endless waypoint-advance loop. It does nothing until the AI is active and has
        // waypoints.
        StartCoroutine(_Handle_NextWP());
    } 

    /// <summary>
    /// Inputs are read before _Handle_Movement so torque uses this frame's values. _Handle_Wheels
    /// then picks the turning limit from the speed just measured.
    /// </summary>
    private void Update() {
        // can play
        if (SceneGame.Instance._gameState == GameState.canPlay) {
            // player control
            if (_aiActivated) {
                // ai drive
                _Handle_AI_Inputs();
            } else {
                // player drive
                _Handle_Inputs();
            }
            // movement player/ai
            _Handle_Movement();

            // handle wheels rotation
            _Handle_Wheels();

            // steering wheel
            _Handle_SteeringWheel();

            // audio engine
            _Handle_Sound();

            // snow particles
            _Handle_Particles();

            // is flipped
            _Handle_IsCrashed();

            // keep stable
            _Handle_StableControl();
        }
    }


    /// <summary>
    /// The threshold 20 on the times-4 scale means contacts at 5 m/s or more. The sound is also
    /// skipped when ambience sound effects are off, but the cooldown still starts.
    /// </summary>
    private void OnCollisionEnter(Collision collider) {
        // check max car velocity to know if can play collision snd
        if (canPlayCollisionSnd && engineON && currentSpeed >= 20f) {
            // play snd once
            if (SoundManager.Instance._sfxAmbienceON) {
                collisionSound.Play();
            }

            // can play...
            canPlayCollisionSnd = false;
            Invoke("_Collision_Trigger", colliderTimer);
        }
    }


    /// <summary>
    /// A Marker counts only at low speed for the player (below 20, or any state where currentSpeed
    /// was forced to 0). The AI counts at any speed.
    /// </summary>
    private void OnTriggerEnter(Collider collider) {
        // mission control
        if (MissionBehavior.Instance != null) {
            if (collider.tag == "Marker") {
                // reached destination position
                if (currentSpeed < 20 || _aiActivated) { // only count if car is almost not moving
                    MissionBehavior.Instance._CheckDestination();
                }
            }
        }
    }
     #endregion

     #region Actions Event
     /// <summary>
     /// Each branch returns after handling its action, so only the first matching action is
     /// processed. Unmatched actions are ignored.
     /// </summary>
     private void _OnActionEvent(_MissionActions action) {

        // Entering leaves the engine off and starts a 1 s delay. _Handle_Inputs then sets canMove,
        // and only after that can the engine switch be used.
        if (action == _MissionActions.vehicleSnowMobile_enterAsDriver) {
            // get player driver position
            hasDriver = true;
            engineON = false;
            timeToInteractWithvehicle = 1f;
            return;
        }

        if (action == _MissionActions.vehicle_stoping) {
            // stop my car
            if (hasDriver) {
                canMove = false;
                engineON = false;
            }
            return;
        }

        if (action == _MissionActions.vehicle_getOut) {
            // enable get out from car
            if (hasDriver) {
                canMove = false;
                hasDriver = false;
            }
            return;
        }

        // Only restarts the interaction delay. For that second canMove stays as it is, but all
        // input reading is skipped.
        if (action == _MissionActions.vehicleSnowMobile_enterBackSeat1) {
            // gt cart -> wait for few seconds
            timeToInteractWithvehicle = 1f;
            return;
        }
    }
     #endregion

     #region Methods
    // VEHICLE //
    public void _RESET() {
        // reset variables
        canMove = false;
        // Returns the vehicle to parked state: no driver, engine off, frozen body, all lights,
        // sirens, snow, smoke and team mates hidden. _SirensSoundToogle(false) and
        // _LightsToogle(false) also clear their flags.
        hasDriver = false;
        engineON = false;
        // The Rigidbody's centerOfMass is in local space, so the marker's localPosition is used.
        // This assumes the marker is a direct child of the vehicle.
        GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
        currentTurning = wheelsTurn;
        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        // While parked the body cannot rotate or slide horizontally. Only vertical motion stays
        // free until _EngineTurnOn clears the constraints.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        // lights reset
        _LightsToogle(false);
        _SirensVisualToogle(false);
        _SirensSoundToogle(false);
        _ambienceParticlesON = false;
        _Particles_SnowToogle(_ambienceParticlesON);
        _BreakLightsToogle(false);
        _BackLightsToogle(false);
        _SmokeEngine_Toogle(false);

        // team mates >> hide all
        _TeamMate_HideAll();

        // Steering init
        _steeringWheelStarRot = _steeringWheel.localRotation.eulerAngles;
    }

    /// <summary>
    /// Player path. After the interaction delay it handles toggles, then branches on engine state.
    /// With the engine off, the engine trigger and exit are allowed. With it on, exit is refused,
    /// the engine may be turned off at low speed, and throttle, steering, reverse detection and
    /// lights are updated. Early returns after a refusal message skip everything below for that
    /// frame.
    /// </summary>
    private void _Handle_Inputs() {
        // can move...
        if (timeToInteractWithvehicle > 0) {
            // Counts down by frame time. At 1 s this takes about 60 frames at 60 fps before
            // canMove is set.
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0f) {
                canMove = true;
            }
        }
        // we will move only when none stay below
        if (!canMove || timeToInteractWithvehicle > 0f) {
            return;
        }

        // VEHICLE LIGHTS
        if (InputManager.Instance._vehicleLights) {
            // The lights flag is flipped here, and _LightsToogle writes the same value back.
            lightsON = !lightsON;
            _LightsToogle(lightsON);
            SoundManager.Instance._PlaySFX(5);
        }

        // SIREN SOUND
        if (InputManager.Instance._vehicleSiren) {
            sirenSound = !sirenSound;
            _SirensSoundToogle(sirenSound);
            SoundManager.Instance._PlaySFX(5);
        }

        // SIREN LIGHTS
        if (InputManager.Instance._vehicleSignalLight) {
            sirenLights = !sirenLights;
            _SirensVisualToogle(sirenLights);
        }

        // ENGINE
        if (!engineON) {
            // CAR OFF //////////
            // car engine SWITCH
            if (InputManager.Instance._vehicleEngineTrigger) {
                // can use
                bool canTurnOn = true;
                // Any cannotMove or cannotUseSnowMobile entry in the mission's prohibited list
                // blocks starting. With no mission, starting is always allowed.
                if (MissionBehavior.Instance != null) {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++) {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotMove || MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseSnowMobile) {
                            canTurnOn = false;
                            break;
                        }
                    }
                }

                // allowed to turn it on?
                if (canTurnOn) {
                    _EngineTurnOn();
                } else {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[9], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }

            // car get out?
            if (InputManager.Instance._vehicleInteract) {
                // Getting out happens only with the engine off and when cannotGetOutOfVehicle is
                // not prohibited.
                bool canGetOut = true;
                if (MissionBehavior.Instance != null) {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++) {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle) {
                            canGetOut = false;
                            break;
                        }
                    }
                }

                // allowed to get out?
                if (canGetOut) {
                    PlayerController.Instance._Vehicle_GetOut();
                } else {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }

        } else {
            // CAR ON  /////////////
            // cannot exit
            if (InputManager.Instance._vehicleInteract) {
                // Exit input is refused while the engine runs, and the return skips the rest of
                // this frame's driving input.
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[43], ShowGuiMsg.DebugColor.instructions);
                return;
            }

            // turn car off
            if (currentSpeed <= minSpeedToExit && InputManager.Instance._vehicleEngineTrigger) {
                // can use
                bool canTurnOn = true;
                // The same cannotGetOutOfVehicle check also guards switching the engine off, so a
                // mission that forbids leaving also keeps the engine running.
                if (MissionBehavior.Instance != null) {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++) {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle) {
                            canTurnOn = false;
                            break;
                        }
                    }
                }

                // allowed to turn it off?
                if (canTurnOn) {
                    _EngineTurnOff();
                } else {
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                    return;
                }
            }

            // ACCELERATE/BREAK  &  TURN WHEELS
            if (PlayerController.Instance._canMove) {
                // Raw axes are copied directly. Negative vertical input means braking or
                // reversing, depending on the current direction.
                inputAcellerate = InputManager.Instance._inputVertical; // world_InputVertical;
                inputWheelTurn = InputManager.Instance._inputHorizontal; // world_InputHorizontal;

            } else { // cannot move at all
                inputAcellerate = 0;
                inputWheelTurn = 0;
                // Velocity is zeroed every frame while the player may not move, which pins the
                // vehicle even on slopes.
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }

            // check speed turn on-off
            if (lastWheelRPM >= 0f && frontWheels[0].rpm < -20f) { // check is going reverse
                lastWheelRPM = -1f;
                goingReverse = true;
            } else if (lastWheelRPM < 0 && frontWheels[0].rpm > 0f) { // check if still going forward
                lastWheelRPM = 1f;
                goingReverse = false;
            }

            // back lights - its not pressing break range but acelerate only
            if (PlayerController.Instance._canMove && InputManager.Instance._inputVertical < 0 && !InputManager.Instance._break) {
                _BackLightsToogle(true);
            } else {
                _BackLightsToogle(false);
            }

            // handle break
            _HandleBreak();
        }
    }

    /// <summary>
    /// Player brake only; the AI never brakes through here. Torque is 100 while the button is held
    /// and 0 otherwise. This runs only from the engine-on branch, so the 5000 set by _EngineTurnOff
    /// is not overwritten while parked.
    /// </summary>
    private void _HandleBreak() {
        // check break force is engaged if can use vehicle and
        if ((PlayerController.Instance._canMove && InputManager.Instance._break) && !_aiActivated) {
            // break engaged
            for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
                frontWheels[Whl].brakeTorque = breakForce;
            }
            for (int Whl = 0; Whl < backWheels.Length; Whl++) {
                backWheels[Whl].brakeTorque = breakForce;
            }
        } else {
            // break relieved
            for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
                frontWheels[Whl].brakeTorque = defaultForce;
            }
            for (int Whl = 0; Whl < backWheels.Length; Whl++) {
                backWheels[Whl].brakeTorque = defaultForce;
            }
        }

        // back lights - only lights when break engaged
        if ((PlayerController.Instance._canMove && inputAcellerate < 0 && !goingReverse) || (InputManager.Instance._break && !_aiActivated)) {
            // Brake lights show when decelerating while moving forward (negative input, not
            // reversing) or while the player holds the brake.
            _BreakLightsToogle(true);
        } else {
            _BreakLightsToogle(false);
        }
    }

    /// <summary>
    /// Applies motor torque to the front wheels and measures currentSpeed. Speed caps use last
    /// frame's currentSpeed, because it is updated after torque is set.
    /// </summary>
    private void _Handle_Movement() {
        if (!engineON) {
            // Called every frame while the engine is off, before the control check.
            RemoveUpwardForce();
        }

        // no control / engine is off / on hand break
        if (!canMove || !engineON || InputManager.Instance._break && !_aiActivated) {
            // Torque is cleared in either direction. On the hand brake currentSpeed keeps
            // measuring the body, so the switch-off and marker speed checks still hold; with
            // no control or the engine off it reads 0.
            if (frontWheels[0].motorTorque != 0) {
                for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
                    frontWheels[Whl].motorTorque = 0;
                }
            }
            currentSpeed = canMove && engineON ? GetComponent<Rigidbody>().velocity.magnitude * 4 : 0;

            return;
        } else { // engine working and hand brake off
            for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
                // reverse limits
                if (goingReverse && currentSpeed > reverseMaxSpeed) {
                    // Throttle is zeroed, not reversed, above a cap, so the vehicle coasts back
                    // under the limit rather than braking.
                    inputAcellerate = 0f;
                }
                // car max speed
                if (currentSpeed > maxSpeed) {
                    inputAcellerate = 0f;
                }
                // car power
                frontWheels[Whl].motorTorque = horsePower * gearSpeed * gearSpeedFactor * inputAcellerate;// ;
                // Example: a body moving at 10 m/s reads 40, half the default maxSpeed of 80.
                currentSpeed = GetComponent<Rigidbody>().velocity.magnitude * 4;
            }
        }
    }

    /// <summary>
    /// Applies the current steering limit, then eases that limit toward a speed-dependent target
    /// for the next frame.
    /// </summary>
    private void _Handle_Wheels() {
        // car control is not active
        if (!canMove || !engineON) {
            return;
        }

        // steering wheel visual
        for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
            // currentTurning × input: 45 degrees limit with full left input gives -45 steer.
            frontWheels[Whl].steerAngle = currentTurning * inputWheelTurn;
        }

        // turning by speed
        if (currentSpeed < maxSpeed / 4) {  // 1/4 of maxSpeed
            // With maxSpeed 80 the targets are 45 below 20, 22.5 below 26.7, 15 below 40 and 11.25
            // above. The Lerp factor deltaTime × 2 moves about 3% of the gap per 60 fps frame.
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn, Time.deltaTime * 2);
        } else if (currentSpeed < maxSpeed / 3) {  // 1/3 of maxSpeed
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 2, Time.deltaTime * 2);
        } else if (currentSpeed < maxSpeed / 2) {  // 1/2 of maxSpeed
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 3, Time.deltaTime * 2);
        } else {
            currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 4, Time.deltaTime * 2);
        }

        // car wheel turn
        vehicleWheelScript._WheelTurn(frontWheels[0].steerAngle);
    }

    /// <summary>
    /// Feeds currentSpeed to the engine audio each frame. The horn plays on each frame its input
    /// reads true, only for the player and only with ambience sound effects on.
    /// </summary>
    private void _Handle_Sound() {
        // can play sounds?
        if (engineON) {
            // engine sound - set speed on audio tyre sound
            vehicleAudioScript._SetSpeed(currentSpeed);

            // can do audio
            if (InputManager.Instance._vehicleHorn && !_aiActivated) {
                if (SoundManager.Instance._sfxAmbienceON) {
                    // Play restarts the clip from the beginning whenever called.
                    vehicleHornAudio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Runs only with the engine on. The flag is set above a quarter of maxSpeed (20 with the
    /// default 80).
    /// </summary>
    private void _Handle_Particles() {
        // engine running?
        if (engineON) {
            // snow will appear from speed 20
            if (currentSpeed > maxSpeed / 4) {
                _ambienceParticlesON = true;
            } else {
                _ambienceParticlesON = false;
            }
            // engage particles
            _Particles_SnowToogle(_ambienceParticlesON);
        }
    }

    /// <summary>
    /// Anti-roll bar for the two front wheels. Each wheel's suspension travel is 1 when fully
    /// extended or airborne and lower as it compresses. The difference pushes the more extended
    /// side down and the more compressed side up, countering body roll.
    /// </summary>
    private void _Handle_StableControl() {

        WheelHit wheelHit;
        float frontWheelOneTravel = 1;
        float frontWheelTwoTravel = 1;

        bool frontWheelOneIsGrounded = frontWheels[0].GetGroundHit(out wheelHit);
        if (frontWheelOneIsGrounded) {
            // Distance from the wheel's centre down to the contact point, minus the radius,
            // divided by suspension length. Example: contact 0.5 below, radius 0.3, suspension 0.4
            // gives (0.5 − 0.3) / 0.4 = 0.5.
            frontWheelOneTravel = (-frontWheels[0].transform.InverseTransformPoint(wheelHit.point).y - frontWheels[0].radius) / frontWheels[0].suspensionDistance;
        }

        bool frontWheelTwoIsGrounded = frontWheels[1].GetGroundHit(out wheelHit);
        if (frontWheelTwoIsGrounded) {
            frontWheelTwoTravel = (-frontWheels[1].transform.InverseTransformPoint(wheelHit.point).y - frontWheels[1].radius) / frontWheels[1].suspensionDistance;
        }

        // Example: travels 0.7 and 0.3 give 0.4 × 5000 = 2000 N. Wheel one is pushed down by 2000
        // and wheel two up by 2000.
        var antiRoll = (frontWheelOneTravel - frontWheelTwoTravel) * 5000.0F;

        if (frontWheelOneIsGrounded) {
            // Force is only applied at a grounded wheel. An airborne side defaults to travel 1,
            // which still raises the antiRoll value used on the other side.
            GetComponent<Rigidbody>().AddForceAtPosition(frontWheels[0].transform.up * -antiRoll, frontWheels[0].transform.position);
        }

        if (frontWheelTwoIsGrounded) {
            GetComponent<Rigidbody>().AddForceAtPosition(frontWheels[1].transform.up * antiRoll, frontWheels[1].transform.position);
        }
    }

    /// <summary>
    /// Animates the visible handlebar from the turn input, independently of the colliders' steer
    /// angle.
    /// </summary>
    private void _Handle_SteeringWheel() {
        // con trol
        if (!canMove || !engineON) {
            return;
        }

        if (inputWheelTurn > 0.1f) {
            // At 100 degrees per second the default ±35 limit is reached in 0.35 s and released
            // back to 0 in the same time. Inputs within ±0.1 count as centred.
            _steeringValue += Time.deltaTime * _steeringSmoothChange;
            if (_steeringValue > _steeringAngle) {
                _steeringValue = _steeringAngle;
            }
        } else if (inputWheelTurn < -0.1f) {
            _steeringValue -= Time.deltaTime * _steeringSmoothChange;
            if (_steeringValue < -_steeringAngle) {
                _steeringValue = -_steeringAngle;
            }
        } else {
            // most on 0
            if (_steeringValue > 0) {
                _steeringValue -= Time.deltaTime * _steeringSmoothChange;
                if (_steeringValue < 0) {
                    _steeringValue = 0;
                }
            } else if (_steeringValue < 0) {
                _steeringValue += Time.deltaTime * _steeringSmoothChange;
                if (_steeringValue > 0) {
                    _steeringValue = 0;
                }
            }
        }

        // The rotation is rebuilt from the stored rest rotation every frame, so errors do not
        // accumulate.
        _steeringWheel.localRotation = Quaternion.Euler(_steeringWheelStarRot + new Vector3(0, 0, _steeringValue));

        // send to child steering wheel type
        if (_aiActivated) {
            // Under AI, the raw turn input is also broadcast to every child component that has a
            // _Steering_Wheel method.
            this.gameObject.BroadcastMessage("_Steering_Wheel", inputWheelTurn);
        }
    }

    /// <summary>
    /// Releases the parked freeze and starts engine audio and smoke. The guard only refuses when
    /// the engine is already on and speed is above minSpeedToExit.
    /// </summary>
    private void _EngineTurnOn() {
        if (currentSpeed > minSpeedToExit && engineON) {
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
            return;
        }
        engineON = true;
        vehicleAudioScript._SoundON(true, _aiActivated, false);
        _SmokeEngine_Toogle(true);

        // freeze release
        GetComponent<Rigidbody>().drag = 1f;
        GetComponent<Rigidbody>().angularDrag = 0.1f;
        // Clearing all constraints undoes the position and rotation freeze from _RESET and
        // _EngineTurnOff.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<Rigidbody>().isKinematic = false;

        // wheels
        for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
            // Clears the 5000 parking brake that _EngineTurnOff leaves on the front wheels.
            frontWheels[Whl].brakeTorque = 0f;
        }

        // car siren are preseved turned on
        if (sirenSound) {
            // A siren left on keeps playing across engine restarts, because the sirenSound flag is
            // preserved while off.
            _SirensSoundToogle(true);
        }

        // mission
        _CheckSiren_Sound_ForMission();
        _CheckSiren_Lights_ForMission();
    }

    /// <summary>
    /// Refuses above minSpeedToExit and shows a message. Otherwise it restores the frozen parked
    /// body, the parking brake and silent sirens.
    /// </summary>
    private void _EngineTurnOff() {
        // cant turn of above x mph
        if (currentSpeed > minSpeedToExit) {
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[42], ShowGuiMsg.DebugColor.instructions);
            return;
        }
        engineON = false;
        vehicleAudioScript._SoundON(false, _aiActivated, false);
        _SmokeEngine_Toogle(false);

        // freeze control
        GetComponent<Rigidbody>().drag = freezedrag;
        GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
        // Re-freezes rotation and horizontal position, matching _RESET, so a stopped vehicle
        // cannot be pushed around.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        // wheels
        for (int Whl = 0; Whl < frontWheels.Length; Whl++) {
            // The parking brake torque stays until _EngineTurnOn clears it, because _HandleBreak
            // only runs with the engine on.
            frontWheels[Whl].brakeTorque = 5000f;
        }

        // turn off car siren
        _SirensSoundToogle(false);

        // lights
        _BreakLightsToogle(false);
        _BackLightsToogle(false);
    }

    /// <summary>
    /// Public so missions can force the lights. It keeps lightsON in step with the objects.
    /// </summary>
    public void _LightsToogle(bool value) {
        // run lights
        for (int I = 0; I < vehicleLights.Length; I++) {
            vehicleLights[I].SetActive(value);
        }

        // signal value
        lightsON = value;
    }

    /// <summary>
    /// Separate from the reverse lights so both can show together.
    /// </summary>
    private void _BreakLightsToogle(bool value) {
        // lights
        for (int I = 0; I < breakLights.Length; I++) {
            breakLights[I].SetActive(value);
        }
    }

    private void _BackLightsToogle(bool value) {
        // lights
        for (int I = 0; I < backLights.Length; I++) {
            backLights[I].SetActive(value);
        }
    }

    /// <summary>
    /// Sets the siren light objects and flag, then reports the new state to the mission.
    /// </summary>
    public void _SirensVisualToogle(bool value) {
        // signals on children
        for (int I = 0; I < vehicleSirens.Length; I++) {
            vehicleSirens[I].SetActive(value);
        }

        // signal value
        sirenLights = value;

        // mission
        _CheckSiren_Lights_ForMission();
    }

    /// <summary>
    /// Sound only plays when ambience sound effects are enabled. In that case the method returns
    /// before storing the flag, so sirenSound keeps its previous value.
    /// </summary>
    public void _SirensSoundToogle(bool value) {
        // mission - save current value
        _CheckSiren_Sound_ForMission();

        // sound
        if (value) {
            // Stopping here keeps an already-playing siren from continuing while ambience sound is
            // off.
            if (!SoundManager.Instance._sfxAmbienceON) {
                vehicleSirenAudio.Stop();
                return;
            }

            // play
            vehicleSirenAudio.loop = true;
            vehicleSirenAudio.Play();
        } else {
            // stop
            vehicleSirenAudio.Stop();
        }

        // signal value
        sirenSound = value;
        _CheckSiren_Sound_ForMission();
    }

    /// <summary>
    /// Attaches the stretcher cart after a delay timed to land just before the fade ends, so the
    /// snap happens while the screen is dark. The flag is set immediately, not when the attach
    /// runs. With no cart in the scene it plays an error sound and logs instead.
    /// </summary>
    public void _ConnectingCart() {
        if (VehicleCartSnow.Instance != null) {
            if (!_aiActivated) {
                // fade out>in for sensation of stop
                MainManager.Instance._FadeInThenOut();

                // player gets out of car dialog
                ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[51], ShowGuiMsg.DebugColor.instructions);
            }

            // set player position out of car and wait for fade to connect
            Invoke("_ConnectCart", MainManager.Instance._fadeTimer - 0.5f);

            // save bool
            hasStretcherConnected = true;
            // -------------------
        } else {
            // Sound effect index 4 is played on this failure path.
            SoundManager.Instance._PlaySFX(4);
            DebugManager.LogError("NAO HA CART NA CENA COM STRETCHER PARA CONECTAR!");
        }
    }

    /// <summary>
    /// Runs via Invoke from _ConnectingCart. For the player it moves them to the exit point on this
    /// object's VehicleInteractionType before the cart binds to stretcherConnPos and this
    /// Rigidbody.
    /// </summary>
    private void _ConnectCart() {
        DebugManager.Log(debugTitle + "Conectando cart snow...");

        // player positioning
        if (!_aiActivated) {
            // Requires a VehicleInteractionType on the same GameObject.
            VehicleInteractionType snowMobileInteract = this.GetComponent<VehicleInteractionType>();
            PlayerController.Instance.transform.position = snowMobileInteract._exitPosition.position;
        }

        // cart connection
        VehicleCartSnow.Instance._ConnectToSnowMobile(stretcherConnPos, this.GetComponent<Rigidbody>());

        if (!_aiActivated) {
            // sound
            SoundManager.Instance._PlaySFX(8);

            // save player is carrying stretcher
            PlayerController.Instance._Vehicle_SnowMobile_HasStretcherConnected();
        }
    }

    /// <summary>
    /// Mirrors _ConnectingCart, but the fade and message always play, even when the AI is driving.
    /// </summary>
    public void _DisconnectingCart() {
        if (VehicleCartSnow.Instance != null) {
            // fade out>in for sensation of stop
            MainManager.Instance._FadeInThenOut();

            // player disconnects the stretcher dialog -> PLAYER ONLY
            ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[54], ShowGuiMsg.DebugColor.instructions);

            // wait for fade
            Invoke("_DisconnectCart", MainManager.Instance._fadeTimer - 0.5f);

            // save bool
            hasStretcherConnected = false;
            // -------------------
        } else {
            SoundManager.Instance._PlaySFX(4);
            DebugManager.LogError("NAO HA CART NA CENA COM STRETCHER PARA CONECTAR!");
        }
    }

    private void _DisconnectCart() {
        DebugManager.Log(debugTitle + "Desconectando cart snow...");

        // cart disconnection
        VehicleCartSnow.Instance._DisconnectFromVehicle();
        SoundManager.Instance._PlaySFX(8);

        // set player not holding stretcher
        PlayerController.Instance._Vehicle_SnowMobile_HasStretcherDISConnected();
    }

    /// <summary>
    /// Only element 0 is checked for an early exit, so the array must not be empty and all systems
    /// are assumed to share one state.
    /// </summary>
    private void _Particles_SnowToogle(bool value) {
        // prevent call without reason
        if (particles_Snow[0].enableEmission == value) {
            return;
        }

        for (int P = 0; P < particles_Snow.Length; P++) {
            particles_Snow[P].enableEmission = value;
        }
    }

    /// <summary>
    /// Invoked by name from OnCollisionEnter; renaming this method breaks that Invoke.
    /// </summary>
    private void _Collision_Trigger() {
        canPlayCollisionSnd = true;
    }

    /// <summary>
    /// Local Z euler angles in the range 80 to 280 mean rolled more than 80 degrees either way. The
    /// timer resets the moment the roll comes back.
    /// </summary>
    private void _Handle_IsCrashed() {
        // check if is car upside down
        if (transform.localEulerAngles.z > 80f && transform.localEulerAngles.z < 280f) {
            // Example: with a 3 s limit and 60 fps, about 180 consecutive rolled frames trigger a
            // recovery.
            upSideDownTimer += Time.deltaTime;
        } else {
            upSideDownTimer = 0;
        }

        // flip it
        if (upSideDownTimer > timerToKnowIfItIsFlipped) {
            // Righting resets the timer, so recovery happens once per flip.
            _FixCrashUpSideDown();
        }
    }

    private void _FixCrashUpSideDown() {
        // put car up
        transform.rotation = Quaternion.LookRotation(transform.forward);
        // Lifting 0.5 units gives the wheels room to settle instead of starting inside the ground.
        transform.position += Vector3.up * 0.5f;

        // stop it
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        // reset upside down timer
        upSideDownTimer = 0f;
    }

    /// <summary>
    /// Forwards the siren sound flag to the mission's hint symbol when a mission exists.
    /// </summary>
    private void _CheckSiren_Sound_ForMission() {
        // mission - save current value
        if (MissionBehavior.Instance != null) {
            MissionBehavior.Instance._HintSymbol_CheckSiren_Sound(sirenSound);
        }
    }

    private void _CheckSiren_Lights_ForMission() {
        // mission - save current value
        if (MissionBehavior.Instance != null) {
            MissionBehavior.Instance._HintSymbol_CheckSiren_Lights(sirenLights);
        }
    }

    /// <summary>
    /// The enum's integer value is used as the array index, so _teamMatesDriving must be ordered to
    /// match _TeamMateID.
    /// </summary>
    public void _TeamMate_SetDriver(_TeamMateID tm) {
        DebugManager.Log(debugTitle + "Ativou teammate " + tm + " para dirigir veiculo");
        // An enum value past the array end throws IndexOutOfRangeException.
        _teamMatesDriving[(int)tm].SetActive(true);
    }

    /// <summary>
    /// Called from _RESET as well, so every team mate slot must be assigned.
    /// </summary>
    public void _TeamMate_HideAll() {
        DebugManager.Log(debugTitle + "Escondeu todos os team mates deste veiculo");
        for (int tm = 0; tm < _teamMatesDriving.Length; tm++) {
            _teamMatesDriving[tm].SetActive(false);
        }
    }

    public void _SmokeEngine_Toogle(bool value) {
        _smokeEngine.SetActive(value);
    }

    // snow mobile lands on vase -> check mission slowly time 
    public void _AutoGetOutOfVehicle() {
        // get player out of car
        if ( canMove) {
            // _EngineTurnOff refuses above minSpeedToExit, and then the player stays on.
            _EngineTurnOff();

            // The 1 s delay lets the engine-off state apply before PlayerController removes the
            // player.
            if (!engineON) {
                Invoke("_MakePlayerGetOut", 1f);
            }
        }
    }
    private void _MakePlayerGetOut() {
        PlayerController.Instance._Vehicle_GetOut();
    }

    /// <summary>
    /// AI path, using the same interaction countdown as the player. With the engine on it steers
    /// toward the current waypoint, chooses throttle, updates direction and light state, and still
    /// lets a riding player request to get out.
    /// </summary>
    private void _Handle_AI_Inputs() {
        // can move...
        if (timeToInteractWithvehicle > 0) {
            timeToInteractWithvehicle -= Time.deltaTime;
            if (timeToInteractWithvehicle <= 0f) {
                canMove = true;
            }
        }
        // we will move only when none stay below
        if (!canMove || timeToInteractWithvehicle > 0f) {
            return;
        }

        if (engineON) {
            // waypoints to follow
            if (_aiWaypointsList.Count > 0) {
                // The waypoint is flattened to the vehicle's height, so only horizontal offset
                // affects steering.
                Vector3 relativePos = transform.InverseTransformPoint(new Vector3(_aiWaypointsList[_aiWpCurrent].position.x, transform.position.y, _aiWaypointsList[_aiWpCurrent].position.z));
                // x / magnitude is the sine of the bearing: a waypoint 90 degrees to the right
                // gives 1, and straight ahead gives 0. Multiplied by _aiTurnSpeed 3 and kept to
                // -1..1 like the stick, it then scales currentTurning.
                inputWheelTurn = Mathf.Clamp((relativePos.x / relativePos.magnitude) * _aiTurnSpeed, -1f, 1f);
            }

            if (_aiCanFollowWaypoints) {
                GetComponent<Rigidbody>().isKinematic = false;

                // acceleration turn control
                if (Mathf.Abs(inputWheelTurn * currentTurning) > _aiTurnWheelControl) {
                    // Sharp turns get two thirds of the normal throttle.
                    inputAcellerate = _aiMaxAcelerateForce / 1.5f;
                } else {
                    inputAcellerate = _aiMaxAcelerateForce;
                }

            } else {
                // Without waypoint permission the AI vehicle is held kinematic with zero input, so
                // physics cannot move it.
                inputAcellerate = 0f;
                inputWheelTurn = 0f;
                GetComponent<Rigidbody>().isKinematic = true;
            }

            // check speed turn on-off
            if (lastWheelRPM >= 0f && frontWheels[0].rpm < -20f) { // check is going reverse
                // Same rpm hysteresis as the player path.
                lastWheelRPM = -1f;
                goingReverse = true;
            } else if (lastWheelRPM < 0 && frontWheels[0].rpm > 0f) { // check if still going forward
                lastWheelRPM = 1f;
                goingReverse = false;
            }

            // back lights - its not pressing break range but acelerate only
            if (inputAcellerate < 0 && !goingReverse) {
                // The AI's throttle is never negative in this method, so both light sets end up
                // off here.
                _BreakLightsToogle(true);
            } else {
                _BreakLightsToogle(false);
            }
            if (inputAcellerate < 0 && goingReverse) {
                _BackLightsToogle(true);
            } else {
                _BackLightsToogle(false);
            }

            // get out enabled
            if (PlayerController.Instance._playerAction == _CharacterAction.vehiclePassenger || PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving) {
                // car get out?
                if (InputManager.Instance._vehicleInteract) {
                    // A passenger or driver on an AI-driven vehicle can still leave unless the
                    // mission prohibits it.
                    bool canGetOut = true;
                    if (MissionBehavior.Instance != null) {
                        for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++) {
                            if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotGetOutOfVehicle) {
                                canGetOut = false;
                                break;
                            }
                        }
                    }

                    // allowed to get out?
                    if (canGetOut) {
                        PlayerController.Instance._Vehicle_GetOut();
                    } else {
                        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[52], ShowGuiMsg.DebugColor.instructions);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// _aiActivated is set before the engine starts so engine audio is told it is AI-driven. The 2
    /// s countdown delays canMove, and with it any AI input.
    /// </summary>
    public void _ActivateAI() {
        DebugManager.Log(debugTitle + "AI ativado");
        _aiActivated = true;
        // The engine-on guard passes here unless the engine is already running above
        // minSpeedToExit.
        _EngineTurnOn();
        hasDriver = true;
        // Longer than the player's 1 s delay.
        timeToInteractWithvehicle = 2f;
        // mission control
        _LightsToogle(true);
    }
    /// <summary>
    /// The engine is switched off while the AI flag is still true, so audio is told it is stopping
    /// an AI vehicle. Above minSpeedToExit the engine stays on, although control is removed.
    /// </summary>
    public void _DeactivateAI() {
        DebugManager.Log(debugTitle + "AI desativado");
        _EngineTurnOff();
        _aiActivated = false;
        hasDriver = false;
        canMove = false;
        // mission control
        _LightsToogle(false);
    }

    /// <summary>
    /// Releases the hold set in _Handle_AI_Inputs; the body stops being kinematic on the next AI
    /// frame.
    /// </summary>
    public void _StartMovingInWaypoints() {
        DebugManager.Log(debugTitle + ": Começa a se mover pelos waypoints");
        _aiCanFollowWaypoints = true;
    }

    /// <summary>
    /// Replaces the route over several physics steps; the list is empty at first and fills
    /// gradually.
    /// </summary>
    public void _Waypoint_SearchAndSet(string path) {
        StartCoroutine(_WaypointSet(path));
    }
    /// <summary>
    /// Parses a comma list. "3a6" adds waypoints 3, 4, 5, 6. "6r3" adds 6, 5, 4, 3. A bare "7" adds
    /// waypoint_7. So "1a3,5,8r6" gives 1, 2, 3, 5, 8, 7, 6. A bad number throws FormatException
    /// from int.Parse, and a missing GameObject makes .transform throw.
    /// </summary>
    IEnumerator _WaypointSet(string path) {
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();

        // Entries are split on commas only, so spaces inside an entry reach int.Parse as they are.
        var temps = path.Split(',');
        for (int I = 0; I < temps.Length; I++) {
            Transform temp;
            // Checked before 'r', so an entry containing both letters is treated as a range. A
            // reversed "6a3" adds nothing.
            var splitRow = temps[I].Split('a'); // from - to // -8a-1
            if (splitRow.Length > 1) {
                int from = int.Parse(splitRow[0]);
                int to = int.Parse(splitRow[1]);
                for (int WP = from; WP <= to; WP++) {
                    // GameObject.Find searches by name across active objects every time, so each
                    // waypoint_N must exist and be active.
                    temp = GameObject.Find("waypoint_" + WP.ToString()).transform;
                    _aiWaypointsList.Add(temp);
                }
                yield return new WaitForFixedUpdate();
            } else {
                // A reversed range with from below to, such as "3r6", adds nothing.
                var splitRow2 = temps[I].Split('r'); // revert //
                if (splitRow2.Length > 1) {
                    int from = int.Parse(splitRow2[0]);
                    int to = int.Parse(splitRow2[1]);
                    for (int WP = from; WP >= to; WP--) {  // decrement
                        temp = GameObject.Find("waypoint_" + WP.ToString()).transform;
                        _aiWaypointsList.Add(temp);
                    }
                } else {
                    // A single entry is used as it stands in the object name.
                    temp = GameObject.Find("waypoint_" + temps[I].ToString()).transform;
                    _aiWaypointsList.Add(temp);
                }

                yield return new WaitForFixedUpdate();
            }
            // Each entry costs one or two fixed steps, so a long path takes several physics ticks
            // to load fully.
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Runs for the life of the component, checking once per fixed step and twice per loop while
    /// following.
    /// </summary>
    IEnumerator _Handle_NextWP() {
        while (true) {
            // The count check also covers the moment after _Waypoint_STOP clears the list.
            if (_aiActivated && _aiWaypointsList.Count > 0) {
                if (_aiCanFollowWaypoints) {
                    // Full 3D distance, so a waypoint placed well above or below the road may
                    // never come within the 2-unit radius.
                    if (Vector3.Distance(transform.position, _aiWaypointsList[_aiWpCurrent].position) <= _aiDistToCheckWp) {
                        // reached waypoint: move to next one
                        _Waypoint_SetNext();
                    }
                    // This extra wait makes a following loop take two physics steps per check.
                    yield return new WaitForFixedUpdate();
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Advances the index and stops at the end, so _aiWpCurrent never stays equal to Count.
    /// </summary>
    private void _Waypoint_SetNext() {
        _aiWpCurrent++;
        // Example: with 5 waypoints, reaching index 4 increments to 5, which equals Count, so
        // following stops and the list is cleared.
        if (_aiWpCurrent == _aiWaypointsList.Count) {
            _Waypoint_STOP();
        }
    }

    /// <summary>
    /// Clearing the list also makes the AI input skip its steering update, since the count becomes
    /// 0.
    /// </summary>
    public void _Waypoint_STOP() {
        _aiWpCurrent = 0;
        _aiWaypointsList = new List<Transform>();
        _aiCanFollowWaypoints = false;
    }
     #endregion

     #region Getters / Setters
     /// <summary>
     /// Seat positions are read from the assigned VehicleInteractionType, which may be a different
     /// component from the one _ConnectCart fetches with GetComponent.
     /// </summary>
     public Transform _getDriverPositionNPC { get { return myVehicleType._driverPosition; } }
     public Transform _getDriverPositionPLAYER { get { return myVehicleType._playerDriverPosition; } }
     public Transform _getFrontSeatPosition { get { return myVehicleType._frontPassengerPosition; } }

     /// <summary>
     /// Read-only views of state changed only through actions, AI calls and cart connection.
     /// </summary>
     public bool _hasDriver { get { return  hasDriver; } }
     public bool _hasStretcherConnected { get { return  hasStretcherConnected; } }
     #endregion
}
