/*
 * Drives a non-player teammate or dog through a CharacterController. While the scene's game state
 * is canPlay, Update runs the movement, rotation, footstep audio, animation, door, waypoint and
 * dog-distance handlers in that order, and they coordinate through shared flags such as npcAction,
 * hasPhysics, running, canFollowWaypoints and _dogControl. Public setters switch the character
 * between playable, cut-scene and vehicle modes. Vehicle boarding and exit are deferred one second
 * with Invoke, then parent the transform to a seat and may raise the static _OnAction event.
 * Waypoint routes are parsed from a string by a coroutine that looks up scene objects named
 * "waypoint_" plus a number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

/// <summary>
/// Guarantees a CharacterController exists, so the GetComponent call in _RESET finds one.
/// </summary>
[ RequireComponent( typeof( CharacterController ) )]
public class NpcTeamMateController : MonoBehaviour {

    private string debugTitle = "NpcController: ";

    /// <summary>
    /// Cast to int to pick vehicle back seats and exit points, and compared to choose
    /// mission-specific and dog-specific branches.
    /// </summary>
    public _TeamMateID _teamMateID;
    /// <summary>
    /// Movement, footstep audio and walking animation run only while this is onFoot; any other
    /// value zeroes horizontal movement.
    /// </summary>
    [SerializeField]
    private _CharacterAction npcAction;

    public delegate void ActionHandler_Event( _MissionActions action );
    /// <summary>
    /// Static, so every instance raises through the same event and listeners subscribe once for all
    /// teammates.
    /// </summary>
    public static event ActionHandler_Event _OnAction;

    /// <summary>
    /// When false, movement and gravity are skipped, footsteps are silenced, and rotation only
    /// serves a look target.
    /// </summary>
    [SerializeField]
    private bool hasPhysics = true;

    private CharacterController controller;

    [SerializeField]
    private float walkSpeed = 2f;
    [SerializeField]
    private float runSpeed = 3f;
    [SerializeField]
    private float gravity = 20f;
    [SerializeField]
    private float rotateSpeed = 5f;
    /// <summary>
    /// The y component carries between frames, so gravity keeps accumulating while the controller
    /// is airborne.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Forward speed factor: 0 stands still, 1 walks a waypoint route, 2 lets a following dog catch
    /// up. It is multiplied by walkSpeed or runSpeed, and footstep audio reads it too.
    /// </summary>
    private float currentSpeedFront;

    [SerializeField]
    private bool running = false;
    [SerializeField]
    private bool sneaking = false;
    [SerializeField]
    private bool layedDown = false;

    [SerializeField]
    private bool canUseItems = true;

    /// <summary>
    /// Index 0 is the model used with gear off and index 1 the model used with gear on, so at least
    /// two entries are needed.
    /// </summary>
    [SerializeField]
    private CharacterAnimation[] myAnimations;
    private CharacterAnimation currentAnimation;

    [SerializeField]
    private Transform[] camChatPositions;
    public Transform _camCutScene;

    [SerializeField]
    private AudioFootSteps audioFootSteps;

    public bool startGeared = false;

    private float usingItemTimer;
    [SerializeField]
    private List<ItemVisual> itemsObjs;

    /// <summary>
    /// Cart and tracked boarding fetch a seat only when this is null; Vehicle_TriggerOut clears it
    /// so the next boarding fetches again.
    /// </summary>
    private Transform vehicleSeatPosition;
    private Transform exitPosition;

    [SerializeField]
    private bool canFollowWaypoints = false;
    public List<Transform> waypointsList;
    /// <summary>
    /// Index into waypointsList; set back to 0 when a route is rebuilt or finishes.
    /// </summary>
    [SerializeField]
    private int wpCurrent;

    [SerializeField]
    private float wpMinDistance = 1.5f;
    /// <summary>
    /// Arrival checks happen only while this is positive. Once set to 0.2 it keeps re-arming
    /// itself, and at 0 checking stays off.
    /// </summary>
    public float wpCheckTimer = 0;

    private Transform tempReposPosition;
    public Transform _lookSpecificTarget;
    public bool _canLookSpecificTarget;
    /// <summary>
    /// Seconds left before the look target is dropped.
    /// </summary>
    public float lookTargetTimer;

    [SerializeField]
    private bool _dogControl;
    /// <summary>
    /// Set by _Handle_Rotation when the followed target is within 2 units; it stops dog movement
    /// and the running animation.
    /// </summary>
    [SerializeField]
    private bool _dogNearPlayer;
    [SerializeField]
    private Transform _dogTargetToFollow;
    
    [SerializeField]
    private float _doorInteractDistance = 3f;
    [SerializeField]
    private GameObject _dogParticles;

    public Transform _lockCamPosition;
    public Transform _lockCamPositionSIT;
    public Renderer[] _renderersCharacter;
    /// <summary>
    /// Written only by _Handle_Rotation's dog branch, so it holds the last measured value while
    /// that branch is not running.
    /// </summary>
    public float _dogDistanceFromPlayer;





    /// <summary>
    /// Removed again in OnDisable, so a disabled or destroyed instance stops receiving the player's
    /// events.
    /// </summary>
    private void OnEnable() {
        PlayerController._OnAction += _OnActionEvent;
    }
    private void OnDisable() {
        PlayerController._OnAction -= _OnActionEvent;
    }

    /// <summary>
    /// Runs before Start, so the controller is cached before _SetCharacterPlayable enables it.
    /// </summary>
    private void Awake() {
        _RESET();
    }

	void Start () {
        // Selecting the model here sets currentAnimation, which _Handle_Animation needs from the
        // first Update.
        if ( startGeared ) {
            _SetGearON();
        }
        else {
            _SetGearOFF();
        }

        _SetCharacterPlayable();
	}
	
	/// <summary>
	/// Rotation runs after movement, so a change to _dogNearPlayer affects speed on the next frame.
	/// Dog distance control reads the distance rotation wrote this frame.
	/// </summary>
	void Update () {

        if ( SceneGame.Instance._gameState == GameState.canPlay )
        {

            _Handle_Movement();
            _Handle_Rotation();
            _Handle_Audio_FootSteps();
            _Handle_Animation();
            _Handle_OpenDoor();
            _Handle_NextWP();
            _Handle_DogDistanceControl();

        }
	}

    void _OnActionEvent( _MissionActions action ) {

    }

    /// <summary>
    /// Puts the character back on foot with physics on and discards any waypoint route. _dogControl
    /// and the look target are not touched. Footsteps start here, but _Handle_Audio_FootSteps
    /// silences them on the first playing frame if the character is standing still.
    /// </summary>
    public void _RESET()
    {
        npcAction = _CharacterAction.onFoot;
        hasPhysics = true;
        running = false;
        controller = GetComponent<CharacterController>();
        audioFootSteps._PlayFootSounds( true );
        waypointsList = new List<Transform>(); ;
        canFollowWaypoints = false;
        wpCurrent = 0;

        if ( _dogParticles != null ) {
            _dogParticles.SetActive( false );
        }
    }
    /// <summary>
    /// Horizontal velocity is rebuilt only when grounded, so a character leaving the ground keeps
    /// its last horizontal motion. Example: walking a route with walkSpeed 2 gives local (0,0,2),
    /// which TransformDirection turns toward the current facing.
    /// </summary>
    void _Handle_Movement() {
        
        if (!hasPhysics) {
            return;
        }

        if ( controller.isGrounded ) {

            if ( npcAction == _CharacterAction.onFoot) {
                
                // Waypoint following takes precedence over dog following when both are set.
                if ( canFollowWaypoints ) {
                    currentSpeedFront = 1;
                } else if ( _dogControl && !_dogNearPlayer) {
                    currentSpeedFront = 2;
                }     
                else {
                    currentSpeedFront = 0;
                }

                audioFootSteps._SetRunning(running);
                if ( !running ) {
                    moveDirection = new Vector3( 0, 0, currentSpeedFront ) * walkSpeed;
                } else {
                    moveDirection = new Vector3( 0, 0, currentSpeedFront ) * runSpeed;
                }
                
                moveDirection = transform.TransformDirection( moveDirection );
              
            } else {
                currentSpeedFront = 0;
                moveDirection = Vector3.zero;
            }

        }

        // While grounded, y restarts from zero each frame, so only one frame of gravity pushes
        // down. With gravity 20 at 60 fps that is about -0.33 units/s, enough to keep the
        // controller touching ground so isGrounded stays true.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move( moveDirection * Time.deltaTime );

    }
    /// <summary>
    /// Priority: a timed look target (even with physics off), then the followed player in dog mode,
    /// then the current waypoint. Each branch returns before the next.
    /// </summary>
    void _Handle_Rotation() {

        Vector3 dir;

        if ( _canLookSpecificTarget )
        {
            if ( _lookSpecificTarget != null) {

                dir = _lookSpecificTarget.position - transform.position;

                dir.y = 0;
                // A near-zero direction is skipped so LookRotation is not given a zero vector.
                // Slerp by rotateSpeed*deltaTime (5*0.016 = 0.08 at 60 fps) eases a fraction of
                // the remaining angle each frame.
                if ( dir.magnitude >= 0.1f ) {
                    transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(dir), rotateSpeed * Time.deltaTime );
                }
            }
            // The timer runs down even when the target is null, and expiry clears both the flag
            // and the target.
            lookTargetTimer -= Time.deltaTime;
            if ( lookTargetTimer <=0 ) {
                lookTargetTimer = 0;
                _canLookSpecificTarget = false;
                _lookSpecificTarget = null;
            }
            return;
        }

        if ( !hasPhysics ) {
            return;
        }

        // Needs _dogTargetToFollow, which _Dog_FollowPlayer sets and _Dog_StopFollowingPlayer
        // clears together with _dogControl.
        if ( _dogControl && !canFollowWaypoints) {

            dir = _dogTargetToFollow.position - transform.position;
            dir.y = 0;
            if ( dir.magnitude < 0.1f ) {
                return;
            }

            // Measured in 3D, unlike the flattened dir. At 2 units or less the dog counts as near
            // and stops turning; movement stops on the next frame.
            _dogDistanceFromPlayer = Vector3.Distance( _dogTargetToFollow.position, transform.position );
            if ( _dogDistanceFromPlayer <= 2f ) {
                _dogNearPlayer = true;
                return;
            }
            else {
                _dogNearPlayer = false;
            }

            transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(dir), rotateSpeed * Time.deltaTime );
            return;
        }

        if ( !canFollowWaypoints ) {
            return;
        }

        // While canFollowWaypoints is true, waypointsList must hold an entry at wpCurrent.
        dir = waypointsList[wpCurrent].position - transform.position;
        dir.y = 0;
        if ( dir.magnitude < 0.1f ) {
            return;
        }
        transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(dir), rotateSpeed * Time.deltaTime );

    }
    /// <summary>
    /// Walking clamps the blend value to 0..1. Running feeds 2, or 0 when the dog is near the
    /// player. Any state other than onFoot plays 0.
    /// </summary>
    void _Handle_Animation() {
        
        if ( npcAction == _CharacterAction.onFoot) {

            if ( !running ) {
                currentAnimation._Play_WalkFront(Mathf.Clamp(currentSpeedFront, 0, 1f));
            }
            else {
                if ( _dogNearPlayer ) {
                    currentAnimation._Play_WalkFront(0);
                }
                else {
                    currentAnimation._Play_WalkFront(Mathf.Clamp(2, 0, 2));
                }
            }
        } else {
            currentAnimation._Play_WalkFront(0);
        }
    }
    void _Handle_Audio_FootSteps() {

        // Sound is stopped when physics is off or the paused message is showing, but only if the
        // source is playing.
        if ( !hasPhysics || PlayerHUD.Instance._pausedMsgON ) {

            if ( audioFootSteps.audioSource.isPlaying ) {
                audioFootSteps._PlayFootSounds(false);
            }
            return;
        }

        if ( npcAction == _CharacterAction.onFoot ) {

            if ( currentSpeedFront != 0 ) {
               
                audioFootSteps._PlayFootSounds(true);

                audioFootSteps._SetRunning(running);
            }
            else {
                audioFootSteps._PlayFootSounds(false);
            }
        }
        else {
            audioFootSteps._PlayFootSounds(false);
        }
    }

    /// <summary>
    /// Casts forward from the pivot up to _doorInteractDistance each frame. DoorHandle is looked
    /// for on the hit object, then its children, and _OpenDoor is called every frame the door stays
    /// in front.
    /// </summary>
    void _Handle_OpenDoor() {

        RaycastHit hitM;

        if ( ( Physics.Raycast( transform.position, transform.TransformDirection( Vector3.forward), out hitM, _doorInteractDistance ) ) &&
            hitM.transform.tag == "Door" )
        {
            DoorHandle doorHandler = hitM.transform.gameObject.GetComponent<DoorHandle>();
            if ( doorHandler == null ) {
                doorHandler = hitM.transform.gameObject.GetComponentInChildren<DoorHandle>();
            }
            if ( doorHandler != null ) {
                doorHandler._OpenDoor(transform);
            }
        }
    }

    void _Handle_DogDistanceControl() {
        // Snaps the dog onto the player once it falls more than 5 units behind. It relies on the
        // distance last written by _Handle_Rotation.
        if ( _dogControl && !_dogNearPlayer && _dogDistanceFromPlayer >5 ) {
            transform.position = PlayerController.Instance.transform.position;
        }
    }

    /// <summary>
    /// Counterpart to the three setters below: they disable the controller so the transform can be
    /// placed or parented directly, and this enables it again.
    /// </summary>
    public void _SetCharacterPlayable() {
        DebugManager.Log( transform.name +  ": ficou jogavel!");
        npcAction = _CharacterAction.onFoot;
        hasPhysics = true;
        controller.enabled = true;
        canUseItems = true;
    }
    public void _SetCharacterForCutScene() {
        DebugManager.Log( transform.name + ": ficou pronto para CutScene!");
        npcAction = _CharacterAction.chatting;
        hasPhysics = false;
        controller.enabled = false;
        canUseItems = false;
        // Hides item visuals and resets item animations.
        _Item_StopUsingAllItems();
    }
    public void _SetCharacterForVehicle_Driving() {
        DebugManager.Log( transform.name + ": ficou pronto para dirigir!");
        npcAction = _CharacterAction.preparingToDrive;
        hasPhysics = false;
        controller.enabled = false;
        canUseItems = false;
        _Item_StopUsingAllItems();
    }
    public void _SetCharacterForVehicle_Passenger() {
        DebugManager.Log( transform.name + ": ficou pronto para ficar em veiculo!");
        npcAction = _CharacterAction.vehiclePassenger;
        hasPhysics = false;
        controller.enabled = false;
        canUseItems = false;
        _Item_StopUsingAllItems();
    }

    /// <summary>
    /// Does not disable the controller itself; it is paired with _SetCharacterForCutScene, which
    /// does.
    /// </summary>
    public void _SetPositionForCutScene( Vector3 pos, Quaternion rot) {
        transform.position = pos;
        transform.rotation = rot;
    }

    /// <summary>
    /// The model swap happens before _Item_StopUsingAllItems, so the stop call reaches the newly
    /// active animation.
    /// </summary>
    public void _SetGearON() {
        myAnimations[0].gameObject.SetActive( false );
        myAnimations[1].gameObject.SetActive( true );

        currentAnimation = myAnimations[1];

        canUseItems = true;

        _Item_StopUsingAllItems();
    }

    public void _SetGearOFF() {
        myAnimations[0].gameObject.SetActive( true );
        myAnimations[1].gameObject.SetActive( false );

        currentAnimation = myAnimations[0];

        canUseItems = false;

        _Item_StopUsingAllItems();
    }

    public void _SetChattingON() {
        DebugManager.Log( transform.name + " comecou a falar" );
        currentAnimation._Npc_TalkingToogle( true );
    }
    /// <summary>
    /// Invoke looks the method up by name, so renaming _SetChattingON stops this call from finding
    /// it.
    /// </summary>
    public void _SetChattingON_Delay( float delayTimer ) {
        Invoke("_SetChattingON",delayTimer);
    }
    public void _SetChattingOFF() {
        DebugManager.Log(transform.name  + " parou de falar");
        currentAnimation._Npc_TalkingToogle( false );
    }

    /// <summary>
    /// Places the character now and again after 1.5 s from the stored Transform. A second call
    /// within that window overwrites tempReposPosition, so both pending re-placements use the
    /// latest target.
    /// </summary>
    public void _SetDirectPosition(Transform newPos) {
        transform.position = newPos.position;
        transform.rotation = newPos.rotation;
        tempReposPosition = newPos;
        Invoke("_RePosition",1.5f);
    }

    void _RePosition() {
        DebugManager.Log( transform.name +  ": reposicionando personagem");
        transform.position = tempReposPosition.position;
        transform.rotation = tempReposPosition.rotation;
    }

    /// <summary>
    /// NONE only hides everything. Any other type hides all visuals first, then shows the non-null
    /// visuals of the entry at (int)it, so itemsObjs must have more entries than that value.
    /// </summary>
    void _ItemEquip( _ItemType it ) {

        if ( it == _ItemType.NONE ) {
            _Item_StopUsingAllItems();
            return;
        }
        _Item_DeactivateAllItems();

        currentAnimation._Item_READY();

        int value = (int)it;
        if ( itemsObjs[value] != null ) {

            for ( int i=0; i<itemsObjs[value].itemVisualObj.Length; i++) {
                if ( itemsObjs[value].itemVisualObj[i] != null ) {
                    itemsObjs[value].itemVisualObj[i].SetActive( true );
                }
            }
        }
    }

    /// <summary>
    /// The rescuing state halts movement until _Item_StopUsingItem puts the character back on foot
    /// after timer seconds.
    /// </summary>
    void _Item_Use( float timer) {
        
        usingItemTimer = timer;
        npcAction = _CharacterAction.rescuing;
        
        Invoke( "_Item_StopUsingItem", usingItemTimer );
    }
    void _Item_StopUsingItem() {
        npcAction = _CharacterAction.onFoot;
        usingItemTimer = 0;
    }

    void _Item_StopUsingAllItems() {
        _Item_DeactivateAllItems();
    }
    /// <summary>
    /// Hides every non-null visual of every entry and resets the item animation on the current
    /// model.
    /// </summary>
    void _Item_DeactivateAllItems() {

        currentAnimation._Item_StopUsingAllItems();

        for ( int i=0; i<itemsObjs.Count; i++) {
            if ( itemsObjs[i] != null ) {
                for ( int k=0; k<itemsObjs[i].itemVisualObj.Length; k++) {
                    if ( itemsObjs[i].itemVisualObj[k] != null ) {
                        itemsObjs[i].itemVisualObj[k].SetActive( false );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passenger mode starts at once, which freezes physics. Seat placement follows after one
    /// second.
    /// </summary>
    public void _Vehicle_Cart_EnterBackSeat() {
        DebugManager.Log( transform.name + "Entrando em Cart no banco...");
        _SetCharacterForVehicle_Passenger();
        Invoke("Vehicle_Cart_Trigger_BackSeat",1);
    }
    /// <summary>
    /// Parenting with zero local position and rotation makes the character ride on the seat
    /// transform.
    /// </summary>
    void Vehicle_Cart_Trigger_BackSeat() {
        currentAnimation._Vehicle_SetBackSeat_Cart();

        if ( vehicleSeatPosition == null) {
            vehicleSeatPosition = VehicleCart.Instance._getFrontSeatPosition;
        }
        transform.parent = vehicleSeatPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // Stored for Vehicle_TriggerOut to use when the character gets off.
        VehicleInteractionType vehT = VehicleCart.Instance._interactionType;
        exitPosition = vehT._exitPosition;
        
        // _OnAction has no subscriber check here, so the event must have a listener when boarding
        // completes.
        _OnAction( _MissionActions.teamMate_boardInBackSeat );
    }

    public void _Vehicle_CartSNOW_EnterBackSeat() {
        DebugManager.Log( transform.name + "Entrando em Cart do SnowMobile no banco...");
        _SetCharacterForVehicle_Passenger();
        Invoke("Vehicle_CartSNOW_Trigger_BackSeat",1);
    }
    void Vehicle_CartSNOW_Trigger_BackSeat() {
        currentAnimation._Vehicle_SetBackSeat_Normal();

        if ( vehicleSeatPosition == null) {
            vehicleSeatPosition = VehicleCartSnow.Instance._getFrontSeatPosition;
        }
        transform.parent = vehicleSeatPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        VehicleInteractionType vehT = VehicleCartSnow.Instance._interactionType;
        exitPosition = vehT._exitPosition;

        _OnAction( _MissionActions.teamMate_boardInBackSeat );
    }

    public void _Vehicle_Tracked_EnterBackSeat() {
        DebugManager.Log( transform.name + "Entrando em Tracked no banco de tras...");
        _SetCharacterForVehicle_Passenger();
        Invoke("Vehicle_Tracked_Trigger_BackSeat",1);
    }
    /// <summary>
    /// Seat and exit are looked up by the teammate's int ID. Only the one ID compared below raises
    /// the boarding event, so several teammates boarding produce a single notification.
    /// </summary>
    void Vehicle_Tracked_Trigger_BackSeat() {
        currentAnimation._Vehicle_SetBackSeat_Normal();

        if ( vehicleSeatPosition == null) {
            vehicleSeatPosition = VehicleTracked.Instance._getBackSeatPosition((int)_teamMateID);
        }

        transform.parent = vehicleSeatPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        exitPosition = VehicleTracked.Instance._getExitBackPosition((int)_teamMateID);
        if ( _teamMateID == _TeamMateID.teamMate1_Vasu ) {
            _OnAction( _MissionActions.teamMate_boardInBackSeat );
        }
    }


    public void _Vehicle_Chopper_EnterBackSeat() {
        DebugManager.Log( transform.name + "Entrando em Chopper no banco de tras...");
        _SetCharacterForVehicle_Passenger();
        Invoke("Vehicle_Chopper_Trigger_BackSeat",1);
    }
    void Vehicle_Chopper_Trigger_BackSeat() {
        currentAnimation._Vehicle_SetBackSeat_Normal();

        // Unlike cart and tracked boarding, the seat is fetched on every boarding. The checks
        // below can replace it, and a later match overrides an earlier one.
        vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition((int)_teamMateID);
        if ( MissionBehavior.Instance != null && _teamMateID == _TeamMateID.teamMate1_Vasu ) {
            if ( MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat1 ||
              MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat2 ) {
                vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition(1);
             }
        }

        if ( MissionBehavior.Instance != null && _teamMateID == _TeamMateID.teamMate2_Karl ) {
            DebugManager.Log( transform.name + "CHECANDO PASSOS ESPECIFICOS ############################################################ ");
            // For mission ID 11, the current step picks the seat: step 5 uses back seat 0, step 21
            // the NPC driver position, and step 29 back seat 1.
            if ( MissionBehavior.Instance._getMissionID == 11 ) {
                if ( MissionBehavior.Instance._currentStep== 5) {
                    DebugManager.Log( transform.name + "REPOSICIONANDO KARL PARA MISSAO 11, EM POSICAO FRONTAL no PASSO 5");
                    vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition(0);
                }
                else if ( MissionBehavior.Instance._currentStep== 21) {
                    DebugManager.Log( transform.name + "REPOSICIONANDO KARL PARA MISSAO 11, EM POSICAO DRIVER no PASSO 19");
                    vehicleSeatPosition = VehicleChopper.Instance._getDriverPositionNPC;
                }
                else if ( MissionBehavior.Instance._currentStep == 29) {
                    DebugManager.Log( transform.name + "REPOSICIONANDO KARL PARA MISSAO 11, EM POSICAO TRASEIRA no PASSO 27");
                    vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition(1);
                }
            }
        }

        transform.parent = vehicleSeatPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        exitPosition = VehicleChopper.Instance._getExitBackPosition((int)_teamMateID);

        if ( _teamMateID == _TeamMateID.teamMate1_Vasu ) {
            _OnAction( _MissionActions.teamMate_boardInBackSeat );
        }
    }
    public void _Vehicle_Chopper_EnterDriveSeatOnly() {
        DebugManager.Log( transform.name + "Entrando em Chopper como fake no banco da frente...");
        _SetCharacterForVehicle_Driving();
        Invoke("_Vehicle_Chopper_Trigger_EnterDriveSeatOnly",1);
    }
    void _Vehicle_Chopper_Trigger_EnterDriveSeatOnly() {
        currentAnimation._Vehicle_SetDriving_Chopper();

        vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition((int)_teamMateID);
        if ( MissionBehavior.Instance != null && _teamMateID == _TeamMateID.teamMate1_Vasu ) {
            if ( MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat1 ||
              MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat2 ) {
                vehicleSeatPosition = VehicleChopper.Instance._getBackSeatPosition(1);
             }
        }

        // The final seat is the NPC driver position, whatever the lines above chose.
        vehicleSeatPosition = VehicleChopper.Instance._getDriverPositionNPC;

        transform.parent = vehicleSeatPosition;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        exitPosition = VehicleChopper.Instance._getExitBackPosition((int)_teamMateID);
    }

    /// <summary>
    /// exitingVehicle keeps movement off during the one-second delay before Vehicle_TriggerOut.
    /// </summary>
    public void _Vehicle_GetOut() {
        npcAction = _CharacterAction.exitingVehicle;
        Invoke("Vehicle_TriggerOut",1);
    }
    
    /// <summary>
    /// Unparents the character and moves it to exitPosition if one was stored; otherwise it stays
    /// at the seat's world position. Facing is reset to world identity before control is restored.
    /// </summary>
    void Vehicle_TriggerOut() {
        DebugManager.Log(transform.name  + " esta saindo de veiculo");
        currentAnimation._Vehicle_StopDriving();
        vehicleSeatPosition = null;
        transform.parent = null;
        if ( exitPosition != null ) {
            transform.position = exitPosition.position;
        } else {
            DebugManager.Log(transform.name  + " NAO ACHOU LOCAL DE SAIDA (exitPosition)");
        }

        transform.rotation = Quaternion.identity;
        exitPosition = null;

        _SetCharacterPlayable();
    }

    public void _StartMovingInWaypoints() {
        DebugManager.Log( transform.name + ": Começa a se mover pelos waypoints");
        canFollowWaypoints = true;
        _canLookSpecificTarget = false;
        _lookSpecificTarget = null;
    }
    public void _StartMovingInWaypoints_WithDelay(float delayTime) {
        Invoke("_StartMovingInWaypoints", delayTime);
    }

    /// <summary>
    /// Arming wpCheckTimer starts arrival checks. The coroutine fills the route over several
    /// physics steps, and movement begins only once canFollowWaypoints is set separately.
    /// </summary>
    public void _Waypoint_SearchAndSet( string path ) {

        wpCheckTimer = 0.2f;
        StartCoroutine( _WaypointSet(path) );
    }
    /// <summary>
    /// Comma-separated tokens: "XaY" adds waypoint_X up to waypoint_Y, "XrY" adds X down to Y, and
    /// anything else adds one waypoint. Example: "3a5,9,7r6" yields 3, 4, 5, 9, 7, 6. Each token
    /// waits two fixed updates.
    /// </summary>
    IEnumerator _WaypointSet( string path ) {
        wpCurrent = 0;
        waypointsList = new List<Transform>();
        string[] trecos = path.Split( char.Parse( ",") );

        for ( int i=0;i< trecos.Length; i++) {
            Transform wp;
            if ( trecos[i].Contains("a")) {
                string[] valores = trecos[i].Split( char.Parse( "a") );
                int start = int.Parse(valores[0]);
                int end = int.Parse(valores[1]);
                for ( int k=start; k<=end; k++) {
                    // If GameObject.Find returns null, reading .transform throws and the coroutine
                    // ends with the route only partly built.
                    wp = GameObject.Find("waypoint_" + k.ToString()).transform;
                    waypointsList.Add(wp);
                }
                yield return new WaitForFixedUpdate();
            }
            else if ( trecos[i].Contains("r")) {
                string[] valores = trecos[i].Split( char.Parse( "r") );
                int start = int.Parse(valores[0]);
                int end = int.Parse(valores[1]);
                // A descending range whose start is below its end adds nothing, as does an
                // ascending range whose start is above its end.
                for ( int k=start; k>=end; k--) {
                    wp = GameObject.Find("waypoint_" + k.ToString()).transform;
                    waypointsList.Add(wp);
                }
                yield return new WaitForFixedUpdate();
            }
            else {
                wp = GameObject.Find("waypoint_" + trecos[i].ToString()).transform;
                waypointsList.Add(wp);
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
        wpCheckTimer = 0.2f;
    }

    /// <summary>
    /// Checks for arrival every 0.2 s rather than every frame. With wpMinDistance 1.5, coming
    /// within 1.5 units of the current waypoint advances the index.
    /// </summary>
    void _Handle_NextWP() {

        if ( wpCheckTimer >0) {
            wpCheckTimer -= Time.deltaTime;

            if ( waypointsList.Count >0 && canFollowWaypoints && wpCheckTimer <=0 ) {
                if ( Vector3.Distance( transform.position, waypointsList[wpCurrent].position ) <= wpMinDistance) {
                    wpCheckTimer = 0.2f;
                    _Waypoint_SetNext();
                }
            }

            if ( wpCheckTimer <= 0) {
                wpCheckTimer = 0.2f;
            }

        }
        
    }

    /// <summary>
    /// When the index reaches Count, _Waypoint_STOP sets it back to 0 before the next rotation
    /// indexes the list.
    /// </summary>
    void _Waypoint_SetNext() {
        wpCurrent++;
        
        if ( _teamMateID == _TeamMateID.teamMate3_Sepp) {
            DebugManager.Log( transform.name + ": passou para proximo waypoint da lista: " + wpCurrent + " " + Time.time );
        }
        if ( wpCurrent == waypointsList.Count ) {
            _Waypoint_STOP();
        }
    }

    /// <summary>
    /// Also switches back to walking. The dog IDs raise waitForDogSearch only when the current
    /// mission step needs that action.
    /// </summary>
    public void _Waypoint_STOP() {
        DebugManager.Log(transform. name + "Finalizou waypoints" );
        wpCurrent = 0;
        canFollowWaypoints = false;
        audioFootSteps._PlayFootSounds(false);
        _SetWalking();

        if ( MissionBehavior.Instance != null ) {
            if ( _teamMateID == _TeamMateID.dog1 || _teamMateID == _TeamMateID.dog2) {
                DebugManager.Log( transform.name + "Dog parou de procurar NPC");
                if ( MissionBehavior.Instance._step._actionNeeded == _MissionActions.waitForDogSearch ) {
                    _OnAction( _MissionActions.waitForDogSearch );
                }
            }
        }
    }

    /// <summary>
    /// For 2 seconds this overrides all other turning. _StartMovingInWaypoints cancels it early.
    /// </summary>
    public void _SetToLookSpecificTarget(Transform target) {
        _canLookSpecificTarget = true;
        _lookSpecificTarget = target;
        lookTargetTimer = 2;
    }

    public void _SetRunning() {
        this.running = true;
    }
    public void _SetWalking() {
        this.running = false;
    }
    public void _HideCharacterRenderers() {
        // Every entry of _renderersCharacter must be non-null.
        for ( int i=0; i<_renderersCharacter.Length; i++) {
            _renderersCharacter[i].enabled = false;
        }
    }
    public void _ShowCharacterRenderers() {
        for ( int i=0; i<_renderersCharacter.Length; i++) {
            _renderersCharacter[i].enabled = true;
        }
    }

    /// <summary>
    /// Plays the action animation, and a bark also plays a sound effect. Particles show only while
    /// digging. Following stops without resetting the animation, so the action animation keeps
    /// playing.
    /// </summary>
    public void _Dog_MakeAction( _DogAction action ) {
        DebugManager.Log(transform.name + " vai fazer acao especifica de cachorro" );
        currentAnimation._DogAction_Anim( action );
        _SetWalking();

        if ( action == _DogAction.bark ) {
            SoundManager.Instance._PlaySFX( 11 );
        }
        if ( action == _DogAction.digging ) {
            if ( _dogParticles != null ) {
                _dogParticles.SetActive( true );
            }
        }
        else {
            if ( _dogParticles != null ) {
                _dogParticles.SetActive( false );
            }
        }
        _Dog_StopFollowingPlayer( false );
    }

    /// <summary>
    /// Running is turned on, so catching up moves at 2 times runSpeed (6 units/s with the default
    /// 3).
    /// </summary>
    public void _Dog_FollowPlayer() {
        DebugManager.Log("" + transform.name  + "Dog seguindo jogador! TIME " + Time.time);
        _dogControl = true;
        _dogNearPlayer = false;
        _dogTargetToFollow = PlayerController.Instance.transform;
        _SetRunning();
        if ( _dogParticles != null ) {
            _dogParticles.SetActive( false );
        }
    }
    public void _Dog_StopFollowingPlayer( bool stopAnyAnimations=false ) {
        DebugManager.Log(transform.name  + "Dog PARANDO de seguir jogador! TIME " + Time.time);
        _dogControl = false;
        _dogNearPlayer = false;
        _dogTargetToFollow = null;
        _SetWalking();

        // Passing true also returns the dog animation to nothing.
        if ( stopAnyAnimations ) {
            currentAnimation._DogAction_Anim( _DogAction.nothing );
        }
    }

}
