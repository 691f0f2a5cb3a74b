/*
 * Drives the rescue character in first person, from on-foot movement and look to item use, vehicle
 * seats, injured-NPC carrying, dog commands and rope travel. Each playable frame, Update runs a
 * fixed chain of per-frame handlers; snow particles update in every frame. Public state setters
 * switch playerAction, hasPhysics, controller.enabled and canUseItems together, and the per-frame
 * handlers read those fields to decide whether to act. Timed steps are chained with Invoke, so the
 * order of CancelInvoke and Invoke calls inside a sequence decides which delayed steps survive.
 * Mission progress leaves through the static _OnAction event, raised when an item, vehicle,
 * stretcher or dog action completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake, through _RESET, fetches the CharacterController with GetComponent, and movement calls
/// Move on it every frame, so the attribute makes sure the component is there.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
  #region VARIABLES

  #region DEBUG MODE
  
  /// <summary>
  /// Prefix put before every DebugManager.Log message from this component, so its lines can be told
  /// apart in the log.
  /// </summary>
  string debugTitle = "PlayerController: ";

  #endregion

  /// <summary>
  /// The single live player; Awake fills it and destroys any later copy.
  /// </summary>
  static PlayerController instance;

  /// <summary>
  /// When false, _Handle_Movement zeroes input speed, running, jumping, sneaking and lying down,
  /// but gravity still pulls the player down.
  /// </summary>
  [Header("Player Settings")]
  [SerializeField]
  bool canMove = true;
  /// <summary>
  /// Kept equal to controller.enabled by every state setter; when false, the movement, rotation,
  /// footstep, inventory and interaction handlers all return at their first check.
  /// </summary>
  [SerializeField]
  bool hasPhysics = true;
  /// <summary>
  /// Units per second at full input: an input axis in the range -1 to 1 is multiplied by this
  /// value.
  /// </summary>
  [SerializeField]
  float walkSpeed = 2f;
  /// <summary>
  /// A multiplier on the walk speed rather than a speed of its own: full forward input while
  /// running gives 1 × 2 × 3 = 6 units per second with the default values.
  /// </summary>
  [SerializeField]
  float runSpeed = 3f;
  /// <summary>
  /// Initial upward velocity of a jump; with gravity 20 it is used up after 4 / 20 = 0.2 seconds,
  /// which is the top of the jump.
  /// </summary>
  [SerializeField]
  float jumpSpeed = 4f;
  /// <summary>
  /// Downward acceleration in units per second squared, taken from moveDirection.y on every
  /// movement frame, on the ground as well as in the air.
  /// </summary>
  [SerializeField]
  float gravity = 20f;
  /// <summary>
  /// Degrees per second per unit of horizontal look input; _ChangeRotationSpeed replaces it at run
  /// time.
  /// </summary>
  [SerializeField]
  float rotateSpeed = 80f;
  /// <summary>
  /// Current mode of the character; most per-frame handlers act only while it is onFoot.
  /// </summary>
  [SerializeField]
  _CharacterAction playerAction;

  /// <summary>
  /// Kept across frames: in the air the horizontal part set on the last grounded frame carries on,
  /// while the vertical part keeps losing gravity * deltaTime.
  /// </summary>
  Vector3 moveDirection = Vector3.zero;
  CharacterController controller;
  /// <summary>
  /// Forward and sideways speeds set in _Handle_Movement and read later in the same Update by the
  /// footstep and animation handlers, which is why movement runs first.
  /// </summary>
  float currentSpeedFront;
  float currentSpeedSide;
  /// <summary>
  /// Set every grounded frame by _Handle_Movement and cleared in the air; serialized only so it can
  /// be watched in the inspector.
  /// </summary>
  [SerializeField]
  bool running = false;
  [SerializeField]
  bool sneaking = false;
  /// <summary>
  /// Sneaking and lying-down flags; _Handle_Movement clears them, and it tells the animation to
  /// stop only on the frame a flag goes from true to false.
  /// </summary>
  [SerializeField]
  bool layedDown = false;

  /// <summary>
  /// Index 0 is the model without gear and index 1 the geared model; the gear methods swap which
  /// one is active and which one currentAnimation points to, and Start reads index 1, so at least
  /// two entries are required.
  /// </summary>
  [Header("Character system")]
  [SerializeField]
  CharacterAnimation[] myAnimations;
  /// <summary>
  /// The active entry of myAnimations; every animation call goes through it, so it has to be set,
  /// as Start does through _SetGearOFF, before any handler runs.
  /// </summary>
  CharacterAnimation currentAnimation;
  /// <summary>
  /// FPS camera anchors: index 1 is chosen when gear is equipped and index 0 otherwise, in every
  /// method that sets an FPS camera.
  /// </summary>
  public Transform[] camFpsPositions;
  /// <summary>
  /// Third-person camera anchors per vehicle, read by other components through the properties
  /// below.
  /// </summary>
  [SerializeField]
  Transform camTps_ATVPosition;
  [SerializeField]
  Transform camTps_SnowMobilePosition;
  [SerializeField]
  Transform camTps_TrackedPosition;
  [SerializeField]
  Transform camTps_ChopperPosition;
  /// <summary>
  /// Camera anchor used by _SetCamForUsingItem while an item animation plays.
  /// </summary>
  [SerializeField]
  Transform camUsingItem;
  [SerializeField]
  Transform camCutScene;
  /// <summary>
  /// Gates item switching in _Handle_Inventory; every state setter and both gear methods write it.
  /// </summary>
  [SerializeField]
  bool canUseItems = true;
  [SerializeField]
  AudioFootSteps audioFootSteps;
  /// <summary>
  /// Visual objects per item, indexed by the integer value of _ItemType, so the list order must
  /// follow the enum and the count must cover every item that can be equipped.
  /// </summary>
  [SerializeField]
  List<ItemVisual> itemsObjs;
  /// <summary>
  /// Base reach in units: used as is for choosing a vehicle, plus 0.5 for cart connection, plus 1.5
  /// for putting an NPC down, and doubled for the door ray.
  /// </summary>
  [SerializeField]
  float interactDistance = 2f;
  /// <summary>
  /// Replaced in Start by PlayerHUD.Instance, so the inspector value only matters before Start
  /// runs.
  /// </summary>
  [SerializeField]
  PlayerHUD playerHUD;
  /// <summary>
  /// Written when a vehicle is entered and reset to noVehicle on exit; steering input is broadcast
  /// only while it is atv or snowMobile.
  /// </summary>
  [SerializeField]
  _VehicleType vehicleTypeDriving = _VehicleType.noVehicle;
  /// <summary>
  /// Seconds between starting a vehicle entry and snapping into the seat under the fade; leaving
  /// takes half of it.
  /// </summary>
  [SerializeField]
  float _vehicleEnterTimer = 1f;
  /// <summary>
  /// Parent of the player while seated; the driver entry path fills it in _Handle_Interaction
  /// before the delayed trigger reads it.
  /// </summary>
  Transform vehicleSeatPosition;
  /// <summary>
  /// World point the player is placed at on leaving; every entry path sets it and
  /// Vehicle_TriggerOut clears it.
  /// </summary>
  Transform exitPosition;
  /// <summary>
  /// Seconds left during which on-foot control is blocked; it counts down in _Handle_FreezeTimer
  /// and may go below zero, which every &lt;= 0 check accepts.
  /// </summary>
  public float freezeTimer;
  /// <summary>
  /// Local pose of the geared model, captured in Start and written back after item use and
  /// carrying, since those animations can move the model away from it.
  /// </summary>
  Vector3 localGearedCharacterPosition;
  Quaternion localGearedCharacterRotation;
  [SerializeField]
  Transform carryingNpcPosition;
  /// <summary>
  /// NPC being carried; set in _Item_Use and read by the delayed pickup and put-down calls, because
  /// Invoke cannot pass arguments.
  /// </summary>
  NpcInjuredController tempNpc;
  /// <summary>
  /// True from pickup until a put-down method clears it; blocks running, jumping, sneaking, lying
  /// down, item switching and vehicle entry.
  /// </summary>
  bool carryingNpc;
  /// <summary>
  /// Mission action waiting for the delayed _Item_CheckMission call, held in a field because Invoke
  /// takes no arguments.
  /// </summary>
  _MissionActions lastActionRelatedToItem = _MissionActions.waitForCutScene;

  [SerializeField]
  ParticleSystem snowParticles;
  /// <summary>
  /// If the player is within snowDistToCheck of any of these transforms, snow emission is switched
  /// off.
  /// </summary>
  [Tooltip("Quantas objetos na cena podem dizer que o player esta no chao de neve?")]
  [SerializeField]
  Transform[] snowObjToCheck;
  [SerializeField]
  float snowDistToCheck = 15f;

  /// <summary>
  /// True during the gear-on sequence; _SetCharacterPlayable then leaves the camera alone, because
  /// _ChangeCameraBackToFPS sets it.
  /// </summary>
  [SerializeField]
  bool willGoBackToFpsCam = false;

  /// <summary>
  /// Renderers switched off and on together by _HidePlayerRenderers and _ShowPlayerRenderers.
  /// </summary>
  [Header("Renderers")]
  [SerializeField]
  Renderer[] _myRenderers;

  /// <summary>
  /// Seconds the pistol stays in use; its lock lasts one second less, and in a mission its action
  /// is raised after the full time.
  /// </summary>
  [Header("Using Tool System")]
  [SerializeField]
  float _pistolUseTimer = 5f;
  /// <summary>
  /// Seconds after the pistol is used at which the flare effect spawns.
  /// </summary>
  [SerializeField]
  float _pistolShootTime = 3f;
  /// <summary>
  /// Seconds the radio flag stays set; in a mission its action is raised one second earlier.
  /// </summary>
  [SerializeField]
  float _radioUseTimer = 5f;
  /// <summary>
  /// Same meaning as the radio timer, for the search tool.
  /// </summary>
  [SerializeField]
  float _searchToolUseTimer = 5f;
  /// <summary>
  /// Each _using flag blocks movement and the other tools while set; binoculars toggle by input,
  /// and the other three clear when their back timer reaches zero in _Handle_Interaction.
  /// </summary>
  public bool _usingBinoculars;
  /// <summary>
  /// One-second debounce between binocular toggles, so holding the action input does not flip them
  /// every frame.
  /// </summary>
  float _binocularsChangeTimer;
  public bool _usingSignalPistol;
  float _pistolBackTimer;
  [SerializeField]
  Transform _signalPistolShootPos;
  [SerializeField]
  GameObject[] _signalPistolFx;
  public bool _usingRadio;
  float _radioBackTimer;
  public bool _usingSearchTool;
  float _searchToolBackTimer;

  /// <summary>
  /// True while the gear-on sequence is pending, so the _SetCharacterForCutScene_PhysicsON call it
  /// schedules does not cancel the sequence's other delayed steps.
  /// </summary>
  bool _isAutoEquipping = false;
  /// <summary>
  /// While positive, movement and rotation are skipped; only _Handle_Movement counts it down.
  /// </summary>
  float _changingClothesTimer = 0f;
  [SerializeField]
  float _timerFreezeToChangeClothes = 6f;

  #region API VARIABLES

  public delegate void ActionHandler_Event(_MissionActions action);
  /// <summary>
  /// Static, so mission code can listen for player actions without holding a reference to the
  /// player; each completed action is raised through it.
  /// </summary>
  public static event PlayerController.ActionHandler_Event _OnAction;

  #endregion

  #endregion

  #region API PROPERTIES

  public static PlayerController Instance
  {
    get { return instance; }
  }

  /// <summary>
  /// Read-only accessors that let other components see the player's state without changing it.
  /// </summary>
  public _CharacterAction _playerAction { 
    get { return playerAction; }
  }

  public bool _running
  {
    get { return running; }
  }

  public Transform _camTps_ATVPosition
  {
    get { return camTps_ATVPosition; }
  }

  public Transform _camTps_ChopperPosition
  {
    get { return camTps_ChopperPosition; }
  }

  public Transform _camTps_SnowMobilePosition
  {
    get { return camTps_SnowMobilePosition; }
  }

  public Transform _camTps_TrackedPosition
  {
    get { return camTps_TrackedPosition; }
  }

  public Transform _camUsingItem
  {
    get { return camUsingItem; }
  }

  public Transform _camCutScene
  {
    get { return camCutScene; }
  }

  public _VehicleType _vehicleTypeDriving
  {
    get { return vehicleTypeDriving; }
  }

  public bool _canMove
  {
    get { return canMove; }
  }

  #endregion

  #region UNITY METHODS

  /// <summary>
  /// Listens to the team-mate event only while enabled; OnDisable removes the handler so the static
  /// event keeps no reference to a disabled or destroyed player.
  /// </summary>
  void OnEnable()
  {
    NpcTeamMateController._OnAction += _OnActionEvent;
  }

  void OnDisable()
  {
    NpcTeamMateController._OnAction -= _OnActionEvent;
  }

  /// <summary>
  /// The first instance wins: a later copy destroys its whole GameObject and returns before
  /// touching instance or running _RESET.
  /// </summary>
  void Awake()
  {
    if (instance != null)
    {
      Destroy(gameObject);
      return;
    }

    instance = this;
    // Fetches the controller here, before Start's state setters write controller.enabled.
    _RESET();
  }

  /// <summary>
  /// Runs after every Awake, so the other singletons are in place; the geared model's pose is read
  /// before _SetGearOFF deactivates that model.
  /// </summary>
  void Start()
  {
    localGearedCharacterPosition = myAnimations[1].transform.localPosition;
    localGearedCharacterRotation = myAnimations[1].transform.localRotation;
    _SetGearOFF();
    // Leaves the player ungeared and in chatting mode with physics on; play is handed over later
    // through one of the playable setters.
    _SetCharacterForCutScene_PhysicsON();
    playerHUD = PlayerHUD.Instance;
  }

  /// <summary>
  /// Handlers run only while the game state is canPlay and no finished mission is running; their
  /// order matters, because footsteps and animation read speeds set by movement, and interaction
  /// runs before the freeze timer counts down.
  /// </summary>
  void Update()
  {
    if (SceneGame.Instance._gameState == GameState.canPlay)
    {
      // A finished mission returns from Update here, which also skips the snow particle update
      // below.
      if (MissionBehavior.Instance != null && MissionBehavior.Instance._missionFinished)
        return;

      _Handle_Movement();
      _Handle_Rotation();
      _Handle_FixedAutoRotation();
      _Handle_Audio_FootSteps();
      _Handle_Inventory();
      _Handle_Animation();
      _Handle_Interaction();
      _Handle_FreezeTimer();
      _Handle_SteeringVehicles();
      _Handle_OpenDoor();
      _Rope_HandleMoving();
    }

    // Runs in every game state; it sets emission to zero itself when play is not allowed.
    _Handle_SnowParticles();
  }

  /// <summary>
  /// Touching a marker makes a running mission check its destination and ends any rope travel; a
  /// starter marker with no mission running opens the vehicle choice on the HUD instead.
  /// </summary>
  void OnTriggerEnter(Collider collider)
  {
    // Ignored while the HUD's random-mission pause message is up.
    if (playerHUD._missionRnd_pauseMsg)
      return;

    if (collider.tag == "Marker" || collider.tag == "MarkerStarter")
    {
      if (MissionBehavior.Instance != null)
      {
        DebugManager.Log(debugTitle + "JOGADOR ENCOSTOU NO MARKER " + Time.time);
        MissionBehavior.Instance._CheckDestination();
        _Rope_StopMoving();
      }

      if (collider.tag == "MarkerStarter" && MissionBehavior.Instance == null)
        playerHUD._MissionRnd_SetChooseVehicle();
    }
  }

  void _OnActionEvent(_MissionActions action)
  {
  }

  #endregion

  #region API METHODS

  #region API ROPE
  
  /// <summary>
  /// Six rope points: 0 and 5 are the ends; the code moves on by itself from 0, 2 and 4, and waits
  /// for input at 1 and 3.
  /// </summary>
  public Transform[] _ropes_posToMove = new Transform[6];
  /// <summary>
  /// True while on a rope; rope input is read only then.
  /// </summary>
  public bool _ropes_movingThrough = false;
  /// <summary>
  /// Two-second cooldown after each accepted rope input.
  /// </summary>
  public float _ropes_timerMoving = 0f;
  /// <summary>
  /// Once the first input sets it, it stays true, so the player keeps easing toward the current
  /// point every frame until _Rope_StopMoving.
  /// </summary>
  public bool _ropes_moveToPoint = false;
  public int _ropes_nextPosToMove = 0;
  public int _ropes_moveOrder = 0; //0 para descer e 1 pra subir...
  /// <summary>
  /// Starting candidate for the vehicle searches in _Handle_Interaction; it stays in place when
  /// nothing closer is found, and the null and noVehicle checks there decide what follows.
  /// </summary>
  [SerializeField]
  VehicleInteractionType _tempVehicleInteraction;

  /// <summary>
  /// MOVE O JOGADOR PARA POSICOES ESPECIAIS SINCRONIZADAS COM A CORDA, HORIZONTAIS EM "1, 2, 3 E 4" E NOS EXTREMOS "0 E 5"
  /// </summary>
  /// <param name="posToMove"></param>
  public void _Rope_StartMovingDown(Transform[] posToMove)
  {
    _ropes_moveOrder = 0; //0 para descer e 1 pra subir...
    _ropes_movingThrough = true; //SETA ISSO ANTES, POIS SETA COMO FALSO QUANDO COMEÇA A MOVER NOVAMENTE .... AI CASO AQUI TIVESSE DEPOIS COLOCARIA COMO TRUE DE NOVO, MAS MOVERIA PRA LA (TA MUDANDO ISSO POR CONTA DO NOVO SISTEMA DE MOVIMENTO, AGORA JOGADOR VAI POR PONTOS ESPECIAIS)
    // The caller's array is stored as it is, so the order of posToMove sets the path; the up and
    // down starts differ only in which input direction is accepted later.
    _ropes_posToMove = posToMove;
    // Resetting the timer, flag and index lets a new rope start cleanly even if the previous one
    // was never stopped.
    _ropes_timerMoving = 0f;
    _ropes_moveToPoint = false;
    _ropes_nextPosToMove = 0;
    DebugManager.Log(debugTitle + " CORDAAAAAAAAAAAAAAAAAAA: Jogador começou a se mover para baixo em corda... " + Time.time);
  }

  public void _Rope_StartMovingUp(Transform[] posToMove)
  {
    _ropes_moveOrder = 1; //0 para descer e 1 pra subir...
    _ropes_movingThrough = true; //SETA ISSO ANTES, POIS SETA COMO FALSO QUANDO COMEÇA A MOVER NOVAMENTE .... AI CASO AQUI TIVESSE DEPOIS COLOCARIA COMO TRUE DE NOVO, MAS MOVERIA PRA LA (TA MUDANDO ISSO POR CONTA DO NOVO SISTEMA DE MOVIMENTO, AGORA JOGADOR VAI POR PONTOS ESPECIAIS)
    _ropes_posToMove = posToMove;
    _ropes_timerMoving = 0f;
    _ropes_moveToPoint = false;
    _ropes_nextPosToMove = 0;
    DebugManager.Log(debugTitle + " CORDAAAAAAAAAAAAAAAAAAA: Jogador começou a se mover para cima em corda... " + Time.time);
  }

  /// <summary>
  /// Called every playable frame. Trace: the first accepted input sets moveToPoint; the player
  /// eases to point 0, whose arrival moves the index to 1, and rests at 1; after the cooldown
  /// another input moves the index to 2, arrival moves it to 3; a third input gives 4, then 5,
  /// where arrival ends travel. Three inputs cover all six points.
  /// </summary>
  public void _Rope_HandleMoving()
  {
    if (_ropes_moveToPoint == true)
    {
      // A null point returns before the input and cooldown steps below.
      if (_ropes_posToMove[_ropes_nextPosToMove] == null)
        return;

      // A lerp factor of 2 * deltaTime closes that share of the remaining gap each frame, about
      // 3.3% at 60 frames per second, so the motion slows near the point.
      transform.localPosition = Vector3.Lerp(transform.localPosition, _ropes_posToMove[_ropes_nextPosToMove].localPosition, 2f * Time.deltaTime);
      // An arrival threshold of 0.2 units is needed because the easing approach never reaches the
      // point exactly.
      if (Vector3.Distance(transform.localPosition, _ropes_posToMove[_ropes_nextPosToMove].localPosition) < 0.2f)
      {
        //ROPES MOVEMENT MECANIC: 0e5 = EXTREMIDADE, 1e3 = VERTICAL, 2e4 = HORIZONTAL...
        if (_ropes_nextPosToMove == 5)
          _Rope_StopMoving();
        else if (_ropes_nextPosToMove == 0 || _ropes_nextPosToMove == 2 || _ropes_nextPosToMove == 4)
          _ropes_nextPosToMove++;
      }
    }

    // Input counts only while on a rope and after the cooldown; the vertical axis must pass 0.5 in
    // the direction that matches _ropes_moveOrder.
    if (_ropes_movingThrough == true && _ropes_timerMoving <= 0f)
    {
      if (InputManager.Instance._inputVertical < -0.5f && _ropes_moveOrder == 0) //descendo espaço
      {
        _ropes_timerMoving = 2f; //DOIS SEGUNDOS BASTA, JA QUE COM LERP VAI BEM RAPIDO...
        _ropes_moveToPoint = true;
        // At 0, 2 or 4 the index is left alone, because arrival moves it on.
        if (_ropes_nextPosToMove == 1 || _ropes_nextPosToMove == 3)
          _ropes_nextPosToMove++;        
      }

      if (InputManager.Instance._inputVertical > 0.5f && _ropes_moveOrder == 1) //subindo expaço
      {
        _ropes_timerMoving = 2f; //DOIS SEGUNDOS BASTA, JA QUE COM LERP VAI BEM RAPIDO...
        _ropes_moveToPoint = true;
        if (_ropes_nextPosToMove == 1 || _ropes_nextPosToMove == 3)
          _ropes_nextPosToMove++;        
      }
    }

    // Cooldown countdown, clamped at zero so the <= 0 check above passes on the next frame.
    if (_ropes_timerMoving > 0f)
    {
      _ropes_timerMoving -= Time.deltaTime;
      if (_ropes_timerMoving <= 0f)
        _ropes_timerMoving = 0f;
    }
  }

  /// <summary>
  /// Can be called when not on a rope, as OnTriggerEnter does for every marker; the log prints only
  /// if travel was active, and a fresh six-slot array replaces the caller's.
  /// </summary>
  public void _Rope_StopMoving()
  {
    if (_ropes_movingThrough == true)
      DebugManager.Log(debugTitle + " CORDAAAAAAAAAAAAAAAAAAA: Jogador parou de se mover em corda... " + Time.time);

    _ropes_movingThrough = false; //SETAR COMO FALSO, MAS NAO MUDAR VALORES PARA_MOVER (SUBIR ESPACO OU DESCER ESPACO)

    _ropes_posToMove = new Transform[6]; //LIMPA O ARRAY DE POSICOES
    _ropes_timerMoving = 0f;
    _ropes_moveToPoint = false;
    _ropes_nextPosToMove = 0;
  }
  
  #endregion

  #region NORMAL METHODS

  /// <summary>
  /// Called from Awake; caches the controller and starts the footstep audio, without touching
  /// controller.enabled or the camera.
  /// </summary>
  public void _RESET()
  {
    playerAction = _CharacterAction.onFoot;
    hasPhysics = true;
    controller = GetComponent<CharacterController>();
    audioFootSteps._PlayFootSounds(true);
  }
  
  /// <summary>
  /// SETA JOGADOR PRONTO PARA JOGAR (CHAMAR DEFINITIVAMENTE PARA REMOVER DE CUTSCENE)
  /// </summary>
  public void _SetCharacterPlayable()
  {
    // Gives back full on-foot control: physics and controller on, items allowed, and the player
    // freed from any parent.
    DebugManager.Log(debugTitle + "Jogador esta jogavel em " + Time.time);
    playerAction = _CharacterAction.onFoot;
    hasPhysics = true;
    controller.enabled = true;
    canUseItems = true;
    // Unparenting here is what releases the player from a vehicle seat after Vehicle_TriggerOut
    // and the put-down sequences.
    transform.parent = null;

    // During the gear-on sequence the camera switch is left to _ChangeCameraBackToFPS.
    if (!willGoBackToFpsCam)
    {
      if (CharacterManager.Instance._isCharacterGearEquipped == true)
        CameraManager.Instance._SetForCam_FPS(camFpsPositions[1]);
      else
        CameraManager.Instance._SetForCam_FPS(camFpsPositions[0]);
    }
  }

  /// <summary>
  /// SETA LOGO O JOGADOR PRONTO COM CAM FPS, SEM DEIXAR MUDAR PARA CAM TPS APOS ALGUM TEMPO
  /// </summary>
  public void _SetCharacterPlayable_ForceFPSCam()
  {
    // Same state as _SetCharacterPlayable, except that the current parent is kept and the FPS
    // anchor is always set, whatever willGoBackToFpsCam says.
    DebugManager.Log(debugTitle + "Jogador esta jogavel em " + Time.time);
    playerAction = _CharacterAction.onFoot;
    hasPhysics = true;
    controller.enabled = true;
    canUseItems = true;

    if (CharacterManager.Instance._isCharacterGearEquipped == true)
      CameraManager.Instance._SetForCam_FPS(camFpsPositions[1]);
    else
      CameraManager.Instance._SetForCam_FPS(camFpsPositions[0]);
  }

  /// <summary>
  /// SETANDO BASICO DO JOGADOR PARA CUT SCENE, COM FÍSICA LIGADA
  /// </summary>
  public void _SetCharacterForCutScene_PhysicsON()
  {
    DebugManager.Log(debugTitle + "Setou jogador para cutscene physics ON TIME " + Time.time);

    // Cancels every pending Invoke call except during the gear-on sequence, which schedules this
    // very method and still has a delayed step waiting.
    if (!_isAutoEquipping)
      CancelInvoke();

    // chatting makes every onFoot-gated handler skip, while the controller stays on, so gravity
    // keeps the player on the ground.
    playerAction = _CharacterAction.chatting;
    hasPhysics = true;
    controller.enabled = true;
    canUseItems = false;
  }

  /// <summary>
  /// SETANDO BASICO DO JOGADOR PARA CUT SCENE, SEM FÍSICA
  /// </summary>
  public void _SetCharacterForCutScene_PhysicsOFF()
  {
    DebugManager.Log(debugTitle + "Setou jogador para cutscene physics OFF TIME " + Time.time);

    // Always cancels pending Invoke calls, including any steps of the gear-on sequence.
    CancelInvoke();

    playerAction = _CharacterAction.chatting;
    hasPhysics = false;
    // With the controller off, _Handle_Movement returns before Move, so the player stays exactly
    // where placed.
    controller.enabled = false;
    canUseItems = false;
  }

  /// <summary>
  /// SETANDO BASICO DO JOGADOR PARA USAR ITENS, TALVEZ CHAMAR CUTSCENE DEPOIS (TEM QUE COLOCAR O ITEM PRIMEIRO E DEPOIS ATIVAR ANIMACAO DE CORDA E TIRAR ITEM!!!)
  /// </summary>
  public void _SetCharacterForUsingItems()
  {
    DebugManager.Log(debugTitle + "Setou jogador para usar itens TIME " + Time.time);

    // rescuing blocks on-foot input and item switching; the controller stays on, so gravity still
    // applies during item animations.
    playerAction = _CharacterAction.rescuing;
    hasPhysics = true;
    controller.enabled = true;
    canUseItems = false;
  }

  /// <summary>
  /// SETANDO BASICO DO JOGADOR EM FPS PARA CONTROLAR CARRO (COLOCAR FIXED PARENT NO VEICULO, VALORES ZERADOS DE POSICAO/ROTACAO E TIRAR ITENS... E deixar lockMouse/FPS)
  /// </summary>
  public void _SetCharacterForVehicle_Driving()
  {
    DebugManager.Log(debugTitle + "Setou jogador para dirigir TIME " + Time.time);

    CameraManager.Instance._FixedTarget_Stop();

    // Cancels pending calls; the enter methods call this setter before they schedule their seat
    // trigger, so that trigger is not cancelled.
    CancelInvoke();

    playerAction = _CharacterAction.vehicleDriving;
    hasPhysics = false;
    controller.enabled = false;
    canUseItems = false;

    // Drops the held item to handsFree, so no item visual shows while seated.
    _Item_StopUsingAllItems();

    if (CharacterManager.Instance._isCharacterGearEquipped == true)
      CameraManager.Instance._SetCamForDriving_FPS(camFpsPositions[1]);
    else
      CameraManager.Instance._SetCamForDriving_FPS(camFpsPositions[0]);
  }

  /// <summary>
  /// SETAR COMO PASSAGIEIRO DE VEICULO (DESATIVA TUDO DO JOGADOR E ATIVA O MOVIMENTO DA CAMERA, ALEM DA INTERACAO COM O QUE TIVER DENTRO DO VEICULO...
  /// </summary>
  public void _SetCharacterForVehicle_Passenger()
  {
    DebugManager.Log(debugTitle + "Setou jogador como passageiro de veiculo TIME " + Time.time);

    CameraManager.Instance._FixedTarget_Stop();

    CancelInvoke();

    // Same state as driving apart from the action value; the camera is also set up as for driving.
    playerAction = _CharacterAction.vehiclePassenger;
    hasPhysics = false;
    controller.enabled = false;
    canUseItems = false;

    _Item_StopUsingAllItems();

    if (CharacterManager.Instance._isCharacterGearEquipped == true)
      CameraManager.Instance._SetCamForDriving_FPS(camFpsPositions[1]);
    else
      CameraManager.Instance._SetCamForDriving_FPS(camFpsPositions[0]);
  }

  /// <summary>
  /// SETA JOGADOR PRONTO PARA JOGAR (CHAMAR DEFINITIVAMENTE PARA REMOVER DE CUTSCENE) SEM FISICA
  /// </summary>
  public void _SetCharacterPlayable_WithoutPhysics()
  {
    // onFoot with hasPhysics false: movement, rotation, footsteps, inventory and interaction all
    // return at their first check, while the animation handler still runs.
    DebugManager.Log(debugTitle + "Jogador esta jogavel SEM FISICA, em " + Time.time);
    playerAction = _CharacterAction.onFoot;
    hasPhysics = false;
    controller.enabled = false;
    canUseItems = false;

    if (CharacterManager.Instance._isCharacterGearEquipped == true)
      CameraManager.Instance._SetForCam_FPS(camFpsPositions[1]);
    else
      CameraManager.Instance._SetForCam_FPS(camFpsPositions[0]);
  }

  public void _SetPositionForCutScene(Vector3 pos, Quaternion rot)
  {
    transform.position = pos;
    transform.rotation = rot;
  }

  /// <summary>
  /// COLOCA EQUIPAMENTO INSTANTANEAMENTE, MAS DEIXANDO PRONTO PARA JOGAR DEPOIS... IMPORTANTE PARA TROCAR ROUPA NA ESPECIAL...
  /// </summary>
  /// <param name="triggerMission"></param>
  public void _SetGearON_FastChange(bool triggerMission = false)
  {
    // Switches straight to the geared model with no cut scene, empty hands and items allowed.
    DebugManager.Log(debugTitle + "Colocando equipamento TIME " + Time.time);
    CharacterManager.Instance._GearEquip(true);
    myAnimations[0].gameObject.SetActive(false);
    myAnimations[1].gameObject.SetActive(true);
    currentAnimation = myAnimations[1];
    canUseItems = true;
    _Item_StopUsingAllItems();

    // With triggerMission, the mission hears about the gear pickup and the camera goes back to FPS
    // two seconds later.
    if (triggerMission)
    {
      _OnAction(_MissionActions.getEquipmentFromCabinet);
      Invoke("_ChangeCameraBackToFPS", 2f);
    }

    SoundManager.Instance._PlaySFX(6);
    // Ends the gear-on sequence, so later cut-scene setters cancel pending calls again.
    _isAutoEquipping = false;
  }

  /// <summary>
  /// Final step of the gear-on sequence; willGoBackToFpsCam is still true inside
  /// _SetCharacterPlayable, so the camera set just above is not replaced, and the flag is cleared
  /// afterwards.
  /// </summary>
  private void _ChangeCameraBackToFPS()
  {
    CameraManager.Instance._SetForCam_FPS(camFpsPositions[1]);
    _SetCharacterPlayable();
    willGoBackToFpsCam = false;
  }

  /// <summary>
  /// DEFINE QUE JOGADOR VAI COLOCAR EQUIPAMENTO E MOSTRA CAMERA "TP" ANTES, ISSO ATIVA A ANIMACAO DO JOGADOR PEGAR EQUIP NO CHAO E DEPOIS TROCAR ROUPA (ESTA COHAMANDO _SetGearON_FastChange PARA FAZER REALMENTE)
  /// </summary>
  public void _SetGearON_ShowTPCamera()
  {
    // Timeline: at 0 s the cut-scene camera moves and the player is frozen for 4 s; at 2 s the
    // player enters chatting mode and _ChangeBackToGear swaps to the geared model and raises the
    // mission action; at 4 s _ChangeCameraBackToFPS gives FPS control back. _changingClothesTimer
    // blocks movement and rotation for 6 s.
    DebugManager.Log(debugTitle + "Mostrando a camera em TP antes de colocar equipamento TIME " + Time.time);

    _isAutoEquipping = true;
    Invoke("_SetCharacterForCutScene_PhysicsON", 2f);

    if (MissionBehavior.Instance != null)
    {
      // Camera station 1 uses the first gear camera place; any other value uses the second.
      if (MissionBehavior.Instance._camStationNrDesired == 1)
        CameraManager.Instance._SetCamForCutScenes(MissionBehavior.Instance._cameraPlaceToPutGearEquipment);
      else
        CameraManager.Instance._SetCamForCutScenes(MissionBehavior.Instance._cameraPlaceToPutGearEquipment2);
    }

    _FreezeCharacterForSeconds(4f);
    Invoke("_ChangeBackToGear", 2f);

    willGoBackToFpsCam = true;
    _changingClothesTimer = _timerFreezeToChangeClothes;
  }

  private void _ChangeBackToGear()
  {
    DebugManager.Log(debugTitle + "Mudando para trocar roupa... TIME " + Time.time);
    _SetGearON_FastChange(true);
  }

  /// <summary>
  /// Mirror of the fast gear change: the ungeared model is active and items are disallowed, and
  /// inventory switching also checks for gear.
  /// </summary>
  public void _SetGearOFF()
  {
    DebugManager.Log(debugTitle + "Tirando equipamento TIME " + Time.time);
    CharacterManager.Instance._GearEquip(false);
    myAnimations[0].gameObject.SetActive(true);
    myAnimations[1].gameObject.SetActive(false);
    currentAnimation = myAnimations[0];
    canUseItems = false;
    _Item_StopUsingAllItems();
  }

  /// <summary>
  /// MUDA CAMERA PARA ACOMPANHAR QUALQUER USO DE ITEM EM ESPECIAL (TEM QUE TER E DPS  _Item_StopUsingItem_AndBackVisualToNormal PARA VOLTAR O NORMAL)
  /// </summary>
  void _SetCamForUsingItem()
  {
    DebugManager.Log(debugTitle + "Mudou posicao camera para ver usando item " + Time.time);
    CameraManager.Instance._SetCamForCutScenes(camUsingItem);
  }

  void _ItemEquip(_ItemType it)
  {
    // handsFree unequips everything; any other item hides all visuals, readies the animation,
    // records the item, shows that item's visuals, updates the HUD and turns the flashlight off.
    DebugManager.Log(debugTitle + "equipando item: " + it + " TIME " + Time.time);
    SoundManager.Instance._PlaySFX(7);

    if (it == _ItemType.handsFree)
      _Item_StopUsingAllItems();
    else
    {
      _Item_DeactivateAllItems();
      currentAnimation._Item_READY();
      CharacterManager.Instance._ItemEquip(it);

      // The enum value is the list index, so signalPistol selects
      // itemsObjs[(int)_ItemType.signalPistol].
      int itemID = (int)it;
      if (itemsObjs[itemID] != null)
      {
        for (int i = 0; i < itemsObjs[itemID].itemVisualObj.Length; i++)
        {
          if (itemsObjs[itemID].itemVisualObj[i] != null)
            itemsObjs[itemID].itemVisualObj[i].SetActive(true);
        }
      }

      playerHUD._Item_SetEquipped(it);
      // Every switch turns the flashlight off; the lamp turns it on again only through the action
      // input.
      CameraManager.Instance._FlashLight_TurnOFF();

      if (MissionBehavior.Instance != null)
      {
        DebugManager.Log(debugTitle + "Checando uso especial de itens para sumir com simbolos no HUD " + Time.time);
        // Equipping the search tool while its hint symbol shows removes the hint.
        if (MissionBehavior.Instance._step._hintSymbol_item3_isON && it == _ItemType.searchingTool)
        {
          DebugManager.Log(debugTitle + "Sumindo com simbolo no HUD para ITEM 3 " + Time.time);
          playerHUD._RemoveHintSymbol_Item3();
        }
      }
    }
  }  

  /// <summary>
  /// In a mission, the action mapped from the held item must equal the current step, or an error
  /// sound and message end the call. On a match, the mission hears the action one second before the
  /// animation ends: timer 5 raises it at 4 s. Without a mission the item is used with no check.
  /// </summary>
  void _Item_Use(float timer, _MissionActions actionRelatedToItem, NpcInjuredController targetNpc)
  {
    if (MissionBehavior.Instance != null)
    {
      //SE A ACAO QUE O ITEM TERIA ATIVAR É A DA MISSAO, AI CHECA PRA ATIVAR... SE NAO, COLOCA MSG DIZENDO QUE NAO USA ISSO!
      if (actionRelatedToItem == MissionBehavior.Instance._getCurrentActionStep)
      {
        lastActionRelatedToItem = actionRelatedToItem;
        Invoke("_Item_CheckMission", timer - 1f); //TEMPO M Q ANIM COMECA A VOLTAR PRO NORMAL!
      }
      else
      {
        DebugManager.Log(debugTitle + "Usou item errado");
        SoundManager.Instance._PlaySFX(4);
        PlayerHUD.Instance._SetPausedMsg(TextsManager.Instance._textsList[39], true);
        return;
      }
    }

    // Rescuing state for the length of the use.
    _SetCharacterForUsingItems();

    // Empty hands mean picking up the injured NPC: at 1 s control comes back and the NPC is
    // parented to the carry point, while a 2 s fade covers the switch.
    if (CharacterManager.Instance._getItemEquipped == _ItemType.handsFree)
    {
      DebugManager.Log(debugTitle + "usando maos livres, acao da missao: " + actionRelatedToItem.ToString() + " em " + Time.time);
      Invoke("_NpcInjured_StopCamForCarryingInjured", 1f);
      tempNpc = targetNpc;
      Invoke("_NpcInjured_GetNpcOnHands", 1f);

      currentAnimation._Npc_CarryToogle(true);
      targetNpc._SendAnimationDelayed(_InjuredAnimationType.beenCarried, 1f);

      carryingNpc = true;
      MainManager.Instance._FadeInThenOut(2f);
    }
    else
    {
      DebugManager.Log(debugTitle + "usando item " + CharacterManager.Instance._getItemEquipped + ", acao da missao: " + actionRelatedToItem.ToString() + " em " + Time.time);
      _SetCamForUsingItem();
      // Any other item moves to the item camera and ends after the full timer.
      Invoke("_Item_StopUsingItem", timer);
    }
    currentAnimation._Item_Use(CharacterManager.Instance._getItemEquipped);
  }

  /// <summary>
  /// Delayed half of _Item_Use and the tool methods: raises the action they stored.
  /// </summary>
  void _Item_CheckMission()
  {
    _OnAction(lastActionRelatedToItem);
  }

  /// <summary>
  /// Drops all items, then gives control back when a mission step other than waitForCutScene is
  /// active, apart from two mission and step pairs whose log text says the player must climb a
  /// rope. The model pose is restored in every case.
  /// </summary>
  void _Item_StopUsingItem()
  {
    DebugManager.Log(debugTitle + "parando de usar item especifico em " + Time.time);
    _Item_StopUsingAllItems();

    if (MissionBehavior.Instance != null && MissionBehavior.Instance._getCurrentActionStep != _MissionActions.waitForCutScene)
    {
      DebugManager.Log(debugTitle + "CHECANDO POR DADOS ESPECIFICO PARA MISSOES ############################################################################################################################## " + Time.time);

      //PEGA O NPC DA MISSAO ATUAL E COLOCA ELE NO CHAO OU PONHA NO STRETCHER DO 
      //TNT
      if (MissionBehavior.Instance._getMissionID == 3 && MissionBehavior.Instance._currentStep == 21)
      {
        DebugManager.Log(debugTitle + "Aqui jogador nao volta a ficar jogavel, pois deve subir corda ############################################################################################################################## " + Time.time);
      }
      //AEROPORTO
      else if (MissionBehavior.Instance._getMissionID == 18 && MissionBehavior.Instance._currentStep == 16)
      {
        DebugManager.Log(debugTitle + "Aqui jogador nao volta a ficar jogavel, pois deve subir corda ############################################################################################################################## " + Time.time);
      }
      else
      {
        _SetCharacterPlayable();
      }
    }

    // Item animations can move the model, so its captured local pose is written back.
    currentAnimation.transform.localPosition = localGearedCharacterPosition;
    currentAnimation.transform.localRotation = localGearedCharacterRotation;
  }

  /// <summary>
  /// Central item reset, used by most state setters; it also turns the flashlight off.
  /// </summary>
  public void _Item_StopUsingAllItems()
  {
    CharacterManager.Instance._ItemEquip(_ItemType.handsFree);
    _Item_DeactivateAllItems();
    playerHUD._Item_Unequip();
    currentAnimation._Item_StopUsingAllItems();
    CameraManager.Instance._FlashLight_TurnOFF();
  }

  /// <summary>
  /// Hides every visual of every item; null entries at either level are skipped.
  /// </summary>
  void _Item_DeactivateAllItems()
  {
    for (int i = 0; i < itemsObjs.Count; i++)
    {
      if (itemsObjs[i] != null)
      {
        for (int j = 0; j < itemsObjs[i].itemVisualObj.Length; j++)
        {
          if (itemsObjs[i].itemVisualObj[j] != null)
            itemsObjs[i].itemVisualObj[j].SetActive(false);
        }
      }
    }
  }

  /// <summary>
  /// On: use animation, zoom and binocular HUD after 0.5 s, and the minimap hidden. Off: the item
  /// is dropped through _Item_StopUsingItem, the zoom undone and the minimap shown. Each toggle
  /// restarts the one-second debounce.
  /// </summary>
  void _Item_UseBinoculars(bool value)
  {

	_usingBinoculars = value;
    _binocularsChangeTimer = 1;
    if (_usingBinoculars)
    {
      currentAnimation._Item_Use(CharacterManager.Instance._getItemEquipped);
      Invoke("_Item_ActivateBinocularsVisual", 0.5f);
      MiniMap.Instance._HideMap();
    }
    else
    {
      // Turning binoculars off also unequips them to handsFree and may give control back, through
      // _Item_StopUsingItem.
      _Item_StopUsingItem();
      _Item_DeactivateBinocularsVisual();
      MiniMap.Instance._ShowMap();
    }
  }

  //METODO PARA CHAMAR VISUAL DO CAMERAMNG
  void _Item_ActivateBinocularsVisual()
  {
    CameraManager.Instance._ZoomIn_FieldOfView();
    PlayerHUD.Instance._Item_ShowBinoculars();
  }

  void _Item_DeactivateBinocularsVisual()
  {
    CameraManager.Instance._ZoomOut_FieldOfView();
    PlayerHUD.Instance._Item_HideBinoculars();
  }

  //USO DO ITEM TAMBEM USADO NOS TRIGGERS: SimpleInteractions
  void _Item_UseSignalPistol()
  {
    // In a mission the pistol works only when the current step is useItem2, and the action is
    // raised after the full _pistolUseTimer; without a mission it fires with no check.
    DebugManager.Log(debugTitle + "Tentando usar item 2 - signal pistol " + Time.time);
    if (MissionBehavior.Instance != null)
    {
      if(MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem2)
      {
        DebugManager.Log(debugTitle + "USOU item 2 " + Time.time);
                _SetCamForUsingItem();
        lastActionRelatedToItem = _MissionActions.useItem2;
        Invoke("_Item_CheckMission", _pistolUseTimer);
      }
      else
      {
        DebugManager.Log(debugTitle + "Usou item errado");
        SoundManager.Instance._PlaySFX(4);
        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[39], ShowGuiMsg.DebugColor.itemText);
        return;
      }
    }

    // Blocks movement and the other tools until _pistolBackTimer, here 5 - 1 = 4 s, runs out in
    // _Handle_Interaction; the flare spawns at _pistolShootTime, 3 s.
    _usingSignalPistol = true;
    _pistolBackTimer = _pistolUseTimer - 1;
    currentAnimation._Item_Use(CharacterManager.Instance._getItemEquipped);
    Invoke("_Item_ShootSignalVisual", _pistolShootTime);    
  }

  /// <summary>
  /// Spawns each flare effect at the muzzle point; the camera follows the first one, or the player
  /// itself when the array is empty.
  /// </summary>
  void _Item_ShootSignalVisual()
  {
    DebugManager.Log(debugTitle + "Disparou pistola...");
    SoundManager.Instance._PlaySFX(9);
    GameObject ObjToFollow = gameObject;
    for (int i = 0; i < _signalPistolFx.Length; i++)
    {
      if (i == 0)
        ObjToFollow = Instantiate(_signalPistolFx[i], _signalPistolShootPos.position, Quaternion.identity);
      else
        Instantiate(_signalPistolFx[i], _signalPistolShootPos.position, Quaternion.identity);
    }

    CameraManager.Instance._ShotPistol_ChangeCamera(ObjToFollow.transform);
  }

  void _Item_UseRadio()
  {
    // Same pattern as the pistol for useItem10, but the action is raised at _radioUseTimer - 1 = 4
    // s and the flag lasts the full 5 s; the radio sound plays at once.
    DebugManager.Log(debugTitle + "Tentando usar item 10 - radio " + Time.time);
    if (MissionBehavior.Instance != null)
    {
      if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem10)
      {
        DebugManager.Log(debugTitle + "USOU item 10 " + Time.time);
        _SetCamForUsingItem();
        lastActionRelatedToItem = _MissionActions.useItem10;
        Invoke("_Item_CheckMission", _radioUseTimer - 1f); //TEMPO M Q ANIM COMECA A VOLTAR PRO NORMAL!
      }
      else
      {
        DebugManager.Log(debugTitle + "Usou item errado");
        SoundManager.Instance._PlaySFX(4);
        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[39], ShowGuiMsg.DebugColor.itemText);
        return;
      }
    }

    _usingRadio = true;
    _radioBackTimer = _radioUseTimer;
    currentAnimation._Item_Use(CharacterManager.Instance._getItemEquipped);
    SoundManager.Instance._PlaySFX(10);
  }

  void _Item_UseSearchTool()
  {
    // Same timing as the radio, for the useItem3 step, without a sound.
    DebugManager.Log(debugTitle + "Tentando usar item 3 - search tool " + Time.time);
    if (MissionBehavior.Instance != null)
    {
      if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem3)
      {
        DebugManager.Log(debugTitle + "USOU item 3 " + Time.time);
        _SetCamForUsingItem();
        lastActionRelatedToItem = _MissionActions.useItem3;
        Invoke("_Item_CheckMission", _searchToolUseTimer - 1f); //TEMPO M Q ANIM COMECA A VOLTAR PRO NORMAL!
      }
      else
      {
        DebugManager.Log(debugTitle + "Usou item errado");
        SoundManager.Instance._PlaySFX(4);
        ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[39], ShowGuiMsg.DebugColor.itemText);
        return;
      }
    }

    _usingSearchTool = true;
    _searchToolBackTimer = _searchToolUseTimer;
    currentAnimation._Item_Use(CharacterManager.Instance._getItemEquipped);
  }

  #region NPCS METHODS
  /// <summary>
  /// Gives control back with the geared FPS camera while carrying, and restores the model pose the
  /// pickup animation moved.
  /// </summary>
  void _NpcInjured_StopCamForCarryingInjured()
  {
    DebugManager.Log(debugTitle + "parando com camera, está carregando vítima");
    _SetCharacterPlayable();
    CameraManager.Instance._SetForCam_FPS(camFpsPositions[1]);
    currentAnimation.transform.localPosition = localGearedCharacterPosition;
    currentAnimation.transform.localRotation = localGearedCharacterRotation;
  }

  /// <summary>
  /// Delayed part of the pickup: parents the NPC stored in tempNpc to the carry point.
  /// </summary>
  void _NpcInjured_GetNpcOnHands()
  {
    DebugManager.Log(debugTitle + "NPC foi parentado ao jogador");
    tempNpc._SetBeenCarried(carryingNpcPosition);
  }

  /// <summary>
  /// Timeline: at 0 s rescuing state, items dropped and the carry animation stopped; at 1 s the NPC
  /// is laid on the ATV cart under a blanket; at 2 s control comes back.
  /// </summary>
  public void _NpcInjured_PutDown_OnATVStretcher()
  {
    DebugManager.Log(debugTitle + "NPC sendo colocado no stretcher do ATV");

    _SetCharacterForUsingItems();
    _Item_StopUsingAllItems();
    Invoke("NpcInjured_PutDown_OnATVStretcher_Anim", 1f);

    currentAnimation._Npc_CarryToogle(false);
    carryingNpc = false;
    Invoke("_SetCharacterPlayable", 2f);
  }

  void NpcInjured_PutDown_OnATVStretcher_Anim()
  {
    tempNpc._StopBeenCarried(VehicleCart.Instance._getInjuredNpcPosition);
    tempNpc._SendAnimation(_InjuredAnimationType.layingDown);
    VehicleCart.Instance._BlanketGraphic_Toogle(true);
  }

  /// <summary>
  /// Same timeline as the ATV put-down, using the snow mobile cart.
  /// </summary>
  public void _NpcInjured_PutDown_OnSnowMobileStretcher()
  {
    DebugManager.Log(debugTitle + "NPC sendo colocado no stretcher do SnowMobile");

    _SetCharacterForUsingItems();
    _Item_StopUsingAllItems();
    Invoke("NpcInjured_PutDown_OnSnowMobileStretcher_Anim", 1f);

    currentAnimation._Npc_CarryToogle(false);
    carryingNpc = false;
    Invoke("_SetCharacterPlayable", 2f);
  }

  void NpcInjured_PutDown_OnSnowMobileStretcher_Anim()
  {
    tempNpc._StopBeenCarried(VehicleCartSnow.Instance._getInjuredNpcPosition);
    tempNpc._SendAnimation(_InjuredAnimationType.layingDown);
    VehicleCartSnow.Instance._BlanketGraphic_Toogle(true);
  }

  /// <summary>
  /// Ends carrying at once with no timers; nothing in this method gives control back, and the
  /// caller handles the NPC itself.
  /// </summary>
  public void _NpcInjured_PutDown_OnTeamMatesStretcher()
  {
    DebugManager.Log(debugTitle + "NPC sendo colocado no stretcher dos TeamMates");
    _SetCharacterForUsingItems();
    _Item_StopUsingAllItems();
    currentAnimation._Npc_CarryToogle(false);
    carryingNpc = false;
  }

  /// <summary>
  /// Same as the team-mate put-down; the caller destroys the local NPC and shows it in the vehicle.
  /// </summary>
  public void _NpcInjured_PutDown_OnSpecialVehicle()
  {
    DebugManager.Log(debugTitle + "NPC sendo colocado no veiculo Chopper ou Tracked");
    _SetCharacterForUsingItems();
    _Item_StopUsingAllItems();
    currentAnimation._Npc_CarryToogle(false);
    carryingNpc = false;
  }
  #endregion

  #region VEHICLE METHODS

  #region ATV

  /// <summary>
  /// Entry sequence: freeze for the fade length plus 1 s, driving state (which cancels pending
  /// calls), fade, then after _vehicleEnterTimer the seat snap under the fade. vehicleSeatPosition,
  /// exitPosition and vehicleTypeDriving must already be set, as _Handle_Interaction does.
  /// </summary>
  void _Vehicle_ATV_EnterAsDriver()
  {
    DebugManager.Log(debugTitle + "Entrando em ATV como motorista...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    playerAction = _CharacterAction.vehicleDriving;
    SoundManager.Instance._PlaySFX(8);
    _SetCharacterForVehicle_Driving();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_ATV_Trigger_AsDriver", _vehicleEnterTimer);
  }

  /// <summary>
  /// Parents the player to the seat with zero local offset and rotation, so the seat transform
  /// alone sets the pose, then raises the mission action.
  /// </summary>
  void Vehicle_ATV_Trigger_AsDriver()
  {
    currentAnimation._Vehicle_SetDriving_ATV();
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    _OnAction(_MissionActions.vehicleATV_enterAsDriver);
  }

  /// <summary>
  /// Entry points for other components to report cart connection changes as mission actions.
  /// </summary>
  public void _Vehicle_ATV_HasStretcherConnected()
  {
    DebugManager.Log(debugTitle + "Stretcher pronto no ATV");
    _OnAction(_MissionActions.connectStretcherTo_ATV);
  }

  public void _Vehicle_ATV_HasStretcherDISConnected()
  {
    DebugManager.Log(debugTitle + "Stretcher desconectado do ATV");
    _OnAction(_MissionActions.disconnectStretcher_FromATV);
  }

  /// <summary>
  /// Passenger entry onto the ATV cart; the seat and the exit come from the cart singleton in the
  /// trigger one second later.
  /// </summary>
  public void _Vehicle_ATVCart_EnterBackSeat()
  {
    DebugManager.Log(transform.name + "Entrando em ATV Cart no banco...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);

    _SetCharacterForVehicle_Passenger();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_ATVCart_Trigger_BackSeat", 1f);
  }

  void Vehicle_ATVCart_Trigger_BackSeat()
  {
    currentAnimation._Vehicle_SetBackSeat_Cart();
    vehicleSeatPosition = VehicleCart.Instance._getPlayerBackPosition;
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;

    // The exit point comes from the cart's own interaction component.
    VehicleInteractionType vit = VehicleCart.Instance._interactionType;
    exitPosition = vit._exitPosition;
    _OnAction(_MissionActions.vehicleATV_enterBackSeat1);
  }

  #endregion

  #region SNOW MOBILE

  /// <summary>
  /// Same sequence as the ATV driver entry, with the snow mobile animation and action.
  /// </summary>
  void _Vehicle_SnowMobile_EnterAsDriver()
  {
    DebugManager.Log(debugTitle + "Entrando em Snow mobile como motorista...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    playerAction = _CharacterAction.vehicleDriving;
    SoundManager.Instance._PlaySFX(8);
    _SetCharacterForVehicle_Driving();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_SnowMobile_Trigger_AsDriver", _vehicleEnterTimer);
  }

  void Vehicle_SnowMobile_Trigger_AsDriver()
  {
    currentAnimation._Vehicle_SetDriving_SnowMobile();
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    _OnAction(_MissionActions.vehicleSnowMobile_enterAsDriver);
  }

  public void _Vehicle_SnowMobile_HasStretcherConnected()
  {
    DebugManager.Log(debugTitle + "Stretcher pronto no SnowMobile");
    _OnAction(_MissionActions.connectStretcherTo_SnowMobile);
  }

  public void _Vehicle_SnowMobile_HasStretcherDISConnected()
  {
    DebugManager.Log(debugTitle + "Stretcher desconectado do SnowMobile");
    _OnAction(_MissionActions.disconnectStretcher_FromSnowMobile);
  }

  public void _Vehicle_SnowCart_EnterBackSeat()
  {
    DebugManager.Log(transform.name + "Entrando em SnowMobile Cart no banco...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);

    _SetCharacterForVehicle_Passenger();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_SnowCart_Trigger_BackSeat", 1f);
  }

  void Vehicle_SnowCart_Trigger_BackSeat()
  {
    currentAnimation._Vehicle_SetBackSeat_SnowMobileCart();
    vehicleSeatPosition = VehicleCartSnow.Instance._getPlayerBackPosition;
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    VehicleInteractionType vit = VehicleCartSnow.Instance._interactionType;
    exitPosition = vit._exitPosition;
    _OnAction(_MissionActions.vehicleSnowMobile_enterBackSeat1);
  }

  #endregion

  #region CHOPPER

  /// <summary>
  /// Same sequence as the ATV driver entry, with the chopper animation and action.
  /// </summary>
  void _Vehicle_Chopper_EnterAsDriver()
  {
    DebugManager.Log(debugTitle + "Entrando em CHOPPER como piloto... TIME " + Time.time);

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    playerAction = _CharacterAction.vehicleDriving;
    SoundManager.Instance._PlaySFX(8);
    _SetCharacterForVehicle_Driving();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_Chopper_Trigger_AsDriver", _vehicleEnterTimer);
  }

  void Vehicle_Chopper_Trigger_AsDriver()
  {
    currentAnimation._Vehicle_SetDriving_Chopper();
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    _OnAction(_MissionActions.vehicleChopper_enterAsDriver);
  }

  /// <summary>
  /// Passenger entry; the seat comes from VehicleChopper in the trigger, and the exit from its
  /// first back exit.
  /// </summary>
  public void _Vehicle_Chopper_EnterAsPassenger()
  {
    DebugManager.Log(transform.name + "Entrando em Chopper banco de passageiro frontal...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    _SetCharacterForVehicle_Passenger();
    MainManager.Instance._FadeInThenOut();
    Invoke("_Vehicle_Chopper_TriggerPassenger", _vehicleEnterTimer);
  }

  void _Vehicle_Chopper_TriggerPassenger()
  {
    // The chopper driving animation is used for the passenger seat as well.
    currentAnimation._Vehicle_SetDriving_Chopper();
    vehicleSeatPosition = VehicleChopper.Instance._getPlayerBackPosition;
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    exitPosition = VehicleChopper.Instance._getExitBackPosition(0); //pega a posicao da porta esquerda frontal, ou no atual caso do banco traseiro no missao de_iglo1...
    _OnAction(_MissionActions.vehicleChopper_enterBackSeat1);
  }

  #endregion

  #region TRACKED 

  /// <summary>
  /// Same sequence as the ATV driver entry, with the tracked vehicle animation and action.
  /// </summary>
  void _Vehicle_Tracked_EnterAsDriver()
  {
    DebugManager.Log(debugTitle + "Entrando em Tracked como motorista...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    playerAction = _CharacterAction.vehicleDriving;
    SoundManager.Instance._PlaySFX(8);
    _SetCharacterForVehicle_Driving();
    MainManager.Instance._FadeInThenOut();
    Invoke("Vehicle_Tracked_Trigger_AsDriver", _vehicleEnterTimer);
  }

  void Vehicle_Tracked_Trigger_AsDriver()
  {
    currentAnimation._Vehicle_SetDriving_Tracked();
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    _OnAction(_MissionActions.vehicleTracked_enterAsDriver);
  }

  public void _Vehicle_Tracked_EnterAsPassenger()
  {
    DebugManager.Log(transform.name + "Entrando em Tracked banco de passageiro frontal...");

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    _SetCharacterForVehicle_Passenger();
    MainManager.Instance._FadeInThenOut();
    Invoke("_Vehicle_Tracked_TriggerPassenger", _vehicleEnterTimer);
  }

  void _Vehicle_Tracked_TriggerPassenger()
  {
    currentAnimation._Vehicle_SetBackSeat_SnowMobileCart(); //animacao sentado no banco e segurando barra...
    vehicleSeatPosition = VehicleTracked.Instance._getPlayerBackPosition;
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    exitPosition = VehicleTracked.Instance._getExitBackPosition(0); //pega a posicao da porta esquerda frontal, ou no atual caso do banco traseiro no missao de_iglo1...
    _OnAction(_MissionActions.vehicleTracked_enterBackSeat1);
  }

  #endregion

  /// <summary>
  /// LOGO APOS SAIR DO VEICULO, SETAR COMO USADO PARA MISSAO, PARA VERIFICAR QUAL AÇÃO ESTA SENDO USADA !!!
  /// </summary>
  public void _Vehicle_GetOut()
  {
    // Exit sequence: exitingVehicle blocks the on-foot handlers and steering stops; the mission
    // hears vehicle_stoping at once and vehicle_getOut after half of _vehicleEnterTimer, 0.5 s by
    // default, when the player is moved out; control comes back 0.5 s after that.
    DebugManager.Log(debugTitle + "Saindo de veiculo..." + Time.time);
    SoundManager.Instance._PlaySFX(8);
    playerAction = _CharacterAction.exitingVehicle;
    vehicleTypeDriving = _VehicleType.noVehicle;

    _OnAction(_MissionActions.vehicle_stoping);

    Invoke("Vehicle_TriggerOut", _vehicleEnterTimer / 2f);
  }

  void Vehicle_TriggerOut()
  {
    _OnAction(_MissionActions.vehicle_getOut);
    currentAnimation._Vehicle_StopDriving();
    vehicleSeatPosition = null;
    transform.parent = null;
    // Needs exitPosition, which every entry path sets; rotation goes back to identity, so the
    // player faces world forward after leaving.
    transform.position = exitPosition.position;
    transform.rotation = Quaternion.identity;
    exitPosition = null;
    // Mouse lock is restored for FPS look before control comes back.
    InputManager.Instance._LockMouse();

    Invoke("_SetCharacterPlayable", 0.5f);

    DebugManager.Log(debugTitle + "Saida completa de veiculo" + Time.time);
  }

  /// <summary>
  /// ESPERA EM VARIAVEL PRECISA PARA METODO PARA PLAYER ENCONTRAR O OBJETO PAI, DEPOIS DE ALGUNS MILISEGUNDOS..
  /// </summary>
  public void _Vehicle_Chopper_OutSpecial()
  {
    // Puts the player on the ground at exitPosition but keeps vehicleSeatPosition, exitPosition
    // and vehicleTypeDriving, which _Vehicle_Chopper_GetInSpecial needs to seat the player again.
    DebugManager.Log(debugTitle + "Deixando o chopper para controlar jogador no chao, mas como se estiver no chopper ainda, depois tem que voltar especial tambem..." + Time.time);
    currentAnimation._Vehicle_StopDriving();
    transform.parent = null;
    transform.position = exitPosition.position;
    transform.rotation = Quaternion.identity;
    _SetCharacterPlayable();
  }

  /// <summary>
  /// CASO JOGADOR TENHA QUE VOLTAR PARA O HELICOPTERO POR UM ESPECIIAL E JOGADOR TENHA QUE ESTAR
  /// DIRIGINDO DENTRO DELE... CHAMADO APENAS PELA MISSAO ATUAL.
  /// </summary>
  public void _Vehicle_Chopper_GetInSpecial()
  {
    // Seats the player again in the stored seat with no fade delay, then applies the driving state
    // inline, without the camera changes of _SetCharacterForVehicle_Driving.
    DebugManager.Log(debugTitle + "Voltando para o chopper em condicao especial..." + Time.time);

    _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
    playerAction = _CharacterAction.vehicleDriving; //SE NAO SETAR ELE VOLTA PRA CONDICAO DE CAMINHAR E TEM QUE RETORNAR PRA DIRIGINDO AINDA !!!
    currentAnimation._Vehicle_SetDriving_Chopper(); //ATIVA ANIMACAO DO CHOPPER DIRIGINDO TAMBEM... POIS PLAYER RETORNOU A SE COLOCAR NO HELICOPTERO NOVAMENNTE...
    transform.parent = vehicleSeatPosition;
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;

    // Cancels pending calls, such as a delayed _SetCharacterPlayable, that would pull the player
    // out of the seat.
    CancelInvoke();

    playerAction = _CharacterAction.vehicleDriving;
    hasPhysics = false;
    controller.enabled = false;
    canUseItems = false;

    _Item_StopUsingAllItems();
  }

  #endregion

  /// <summary>
  /// CONGELA JOGADOR POR TEMPO DETERMINADO, JA QUE JOGADOR VAI FICAR PARALIZADO EM ALGUNS CASOS (ENTRADA EM VEICULOS EM ALGUMAS MISSOES, CORDAS E TAL)
  /// </summary>
  /// <param name="timer">TEMPO QUE PLAYER NAO PODERA ANDAR...</param>
  public void _FreezeCharacterForSeconds(float timer)
  {
    // Overwrites instead of adding: a 4 s freeze followed by a 2 s freeze leaves 2 s.
    freezeTimer = timer;    
  }

  /// <summary>
  /// Only toggles canMove; physics, mode and items stay as they are.
  /// </summary>
  public void _SetMovement(bool can)
  {
    canMove = can;
  }

  /// <summary>
  /// Only hides the listed renderers; the object, its controller and its scripts keep running.
  /// </summary>
  public void _HidePlayerRenderers()
  {
    DebugManager.Log(debugTitle + "Escondendo renders do jogador TIME " + Time.time);
    for (int i = 0; i < _myRenderers.Length; i++)
      _myRenderers[i].enabled = false;
  }

  public void _ShowPlayerRenderers()
  {
    DebugManager.Log(debugTitle + "Mostrando renders do jogador TIME " + Time.time);
    for (int i = 0; i < _myRenderers.Length; i++)
      _myRenderers[i].enabled = true;
  }

  /// <summary>
  /// Turns the player, on the ground plane only, toward one of the first three team mates in
  /// teamMatesInMission; any other ID leaves the direction at zero and returns.
  /// </summary>
  public void _MakePlayerLookTo(_TeamMateID teamMate)
  {
    DebugManager.Log(debugTitle + "Jogador vai olhar para " + teamMate + ", " + Time.time);

    Vector3 dirToLook = Vector3.zero;
    if (teamMate == _TeamMateID.teamMate1_Maria)
      dirToLook = MissionBehavior.Instance.teamMatesInMission[0].transform.position - transform.position;
    else if (teamMate == _TeamMateID.teamMate2_Karl)
      dirToLook = MissionBehavior.Instance.teamMatesInMission[1].transform.position - transform.position;
    else if (teamMate == _TeamMateID.teamMate3_Sepp)
      dirToLook = MissionBehavior.Instance.teamMatesInMission[2].transform.position - transform.position;

    // Flattening keeps the player upright; a direction shorter than 0.1 returns, so LookRotation
    // never gets a near-zero vector.
    dirToLook.y = 0f;
    if (dirToLook.magnitude < 0.1f)
      return;

    // Slerp clamps its factor to 1, so 100 gives an instant turn.
    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dirToLook), 100f);
  }

  public void _ChangeRotationSpeed(float sens)
  {
    rotateSpeed = sens;
  }

  /// <summary>
  /// Builds moveDirection from input when grounded, on foot and not frozen, keeps the airborne
  /// velocity otherwise, then applies gravity and moves the controller, unless an early return
  /// skips both.
  /// </summary>
  void _Handle_Movement()
  {
    // Returns without calling Move, so the player neither moves nor falls while paused or with
    // physics off.
    if (!hasPhysics || playerHUD._pausedMsgON || CheatSystem.instance._cheatMode || playerHUD._missionRnd_pauseMsg)
      return;

    //IGNORAR MOVIMENTO CASO ESTEJA TROCANDO ROUPA RAPIDO NO MEIO DE UMA MISSAO, POIS FICA MAIS FACIL!
    if (_changingClothesTimer > 0f)
    {
      // Counts down here and returns before gravity and Move, so the controller does not move at
      // all during the clothes change.
      _changingClothesTimer -= Time.deltaTime;
      if (_changingClothesTimer <= 0f)
        _changingClothesTimer = 0f;

      return;
    }

    // Input applies only on the ground; in the air the last ground velocity carries on.
    if (controller.isGrounded)
    {
      if (playerAction == _CharacterAction.onFoot && freezeTimer <= 0f)
      {
        // Any tool in use, or canMove false, zeroes input speed, but gravity below still applies.
        if (canMove && !_usingBinoculars && !_usingSignalPistol && !_usingRadio && !_usingSearchTool)
        {
          // Full forward input gives 1 × 2 = 2 units per second with the default walk speed.
          currentSpeedFront = InputManager.Instance._inputVertical * walkSpeed;
          currentSpeedSide = InputManager.Instance._inputHorizontal * walkSpeed;
        }
        else
        {
          currentSpeedFront = 0f;
          currentSpeedSide = 0f;
        }

        // Lying down ends when its input is released, when carrying, or when movement is disabled.
        if (!InputManager.Instance._layDown || carryingNpc || !canMove)
        {
          if (layedDown)
            currentAnimation._Play_LayDown(false);

          layedDown = false;
        }

        // Sneaking ends for the same reasons and also while lying down.
        if (!InputManager.Instance._sneak || layedDown || carryingNpc || !canMove)
        {
          if (sneaking)
            currentAnimation._Play_Sneaking(false);

          sneaking = false;
        }

        if (carryingNpc) //DEPOIS TEM QUE ZERAR A VELOCIDADE DE CORRER, ISSO CASO SOLTE O SHIFT, PARA PLAYER NAO VOLTAR COM VELOCIDADE DE CORRER (POIS SEM SETAR ELE VOLTA COM CORRIDA APOS SOLTAR SHIFT DE QUALQUER COISA...)
        {
          running = false;
        }
        else
        {
          //CORRIDA (SE TIVER DEITADO, AGACHADO OU MOSTRANDO EQUIPAMENTO, O MOVIMENTO SERA NORMAL)
          if (InputManager.Instance._run && (currentSpeedFront > 0f || currentSpeedSide != 0f) && !sneaking && !layedDown && canMove)
          {
            // Running needs forward or sideways speed, so moving only backward never runs; forward
            // 1 with walk 2 and run 3 gives 6.
            running = true;
            currentSpeedFront *= runSpeed;
            currentSpeedSide *= runSpeed;
          }
          else
          {
            running = false;
          }     
        }
        
        audioFootSteps._SetRunning(running);

        // Input is in local axes; TransformDirection turns it into world space along the player's
        // facing.
        moveDirection = new Vector3(currentSpeedSide, 0f, currentSpeedFront);
        moveDirection = transform.TransformDirection(moveDirection);

        // The jump sets y only on a grounded frame; later frames reduce it by gravity.
        if (InputManager.Instance._jump && !carryingNpc && !sneaking && canMove)
          moveDirection.y = jumpSpeed;
      }
      else
      {
        // Not on foot, or frozen: grounded velocity is cleared so the player stands still.
        currentSpeedFront = 0f;
        currentSpeedSide = 0f;
        running = false;
        moveDirection = Vector3.zero;
      }
    }
    else
    {
      // In the air running is always off, while the horizontal velocity stays.
      running = false;
    }
    // Also applied on grounded frames, keeping a small downward push that holds the controller on
    // the ground: at 60 fps, y starts each grounded frame at -20 / 60 ≈ -0.33.
    moveDirection.y -= gravity * Time.deltaTime;
    // Velocity × deltaTime gives this frame's displacement.
    controller.Move(moveDirection * Time.deltaTime);
  }

  /// <summary>
  /// Yaw only: horizontal look input × rotateSpeed × deltaTime, so input 1 at 80 turns 80 degrees
  /// per second. Skipped while the camera has a fixed target, which _Handle_FixedAutoRotation
  /// steers toward instead.
  /// </summary>
  void _Handle_Rotation()
  {
    if(CameraManager.Instance._fixedTargetOn)
      return;

    if (!hasPhysics || playerHUD._pausedMsgON || CheatSystem.instance._cheatMode || playerHUD._missionRnd_pauseMsg)
      return;

    if (playerAction != _CharacterAction.onFoot)
      return;

    if (freezeTimer > 0f)
      return;

    // Binoculars are not in this list, so looking around with them is allowed.
    if (_usingSignalPistol || _usingRadio || _usingSearchTool)
      return;

    //IGNORAR MOVIMENTO CASO ESTEJA TROCANDO ROUPA RAPIDO NO MEIO DE UMA MISSAO, POIS FICA MAIS FACIL!
    if (_changingClothesTimer > 0f)
      return;
        
    transform.Rotate(0f, InputManager.Instance._inputRotationX * rotateSpeed * Time.deltaTime, 0f);    
  }

  /// <summary>
  /// Turns smoothly toward the camera's fixed target on the ground plane, closing 10 × deltaTime of
  /// the remaining angle each frame; a gap below 0.1 units is ignored.
  /// </summary>
  void _Handle_FixedAutoRotation()
  {
    if (!CameraManager.Instance._fixedTargetOn)
      return;

    if (CameraManager.Instance._fixedTarget_playerTarget == null)
      return;

    Vector3 dirToLook = (CameraManager.Instance._fixedTarget_playerTarget.position - transform.position);
    dirToLook.y = 0f;
    if (dirToLook.magnitude < 0.1f)
      return;

    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dirToLook), 10 * Time.deltaTime);
  }

  /// <summary>
  /// Front speed is clamped to 1 while walking and to 2 while the run input is held, so walking at
  /// speed 2 plays the blend at 1 and running at 6 plays it at 2; backward and side speeds pass
  /// unclamped. Outside onFoot both blends are zero.
  /// </summary>
  void _Handle_Animation()
  {
    if(playerAction == _CharacterAction.onFoot)
    {
      if (!InputManager.Instance._run)
      {
        if (currentSpeedFront > 0f)
          currentAnimation._Play_WalkFront(Mathf.Clamp(currentSpeedFront, 0f, 1f));
        else
          currentAnimation._Play_WalkFront(currentSpeedFront);

        currentAnimation._Play_WalkSide(currentSpeedSide);
      }
      else
      {
        if (currentSpeedFront > 0f)
          currentAnimation._Play_WalkFront(Mathf.Clamp(currentSpeedFront, 0f, 2f));
        else
          currentAnimation._Play_WalkFront(currentSpeedFront);

        currentAnimation._Play_WalkSide(currentSpeedSide);
      }
    }
    else
    {
      currentAnimation._Play_WalkFront(0f);
      currentAnimation._Play_WalkSide(0f);
    }
  }

  /// <summary>
  /// Footsteps stop whenever movement is blocked or frozen, and play only while on foot with some
  /// speed; the running flag picks the faster step sound.
  /// </summary>
  void _Handle_Audio_FootSteps()
  {
    if (!hasPhysics || playerHUD._pausedMsgON || freezeTimer > 0f || CheatSystem.instance._cheatMode || playerHUD._missionRnd_pauseMsg)
    {
      if (audioFootSteps.audioSource.isPlaying)
        audioFootSteps._PlayFootSounds(false);

      return;
    }

    if (playerAction == _CharacterAction.onFoot)
    {
      if (currentSpeedFront != 0f || currentSpeedSide != 0f)
      {
        audioFootSteps._PlayFootSounds(true);
        audioFootSteps._SetRunning(running);
      }
      else
        audioFootSteps._PlayFootSounds(false);
    }
    else
      audioFootSteps._PlayFootSounds(false);
  }

  /// <summary>
  /// Switching items needs on-foot play, items allowed, no freeze, not lying down or carrying, gear
  /// equipped, and no tool in use.
  /// </summary>
  void _Handle_Inventory()
  {
    if (!hasPhysics || playerHUD._pausedMsgON || CheatSystem.instance._cheatMode || playerHUD._missionRnd_pauseMsg)
      return;

    if (playerAction != _CharacterAction.onFoot)
      return;

    if (!canUseItems)
      return;

    if (freezeTimer > 0f)
      return;

    if (layedDown || carryingNpc)
      return;

    if (!CharacterManager.Instance._isCharacterGearEquipped)
      return;

    if (_usingBinoculars || _usingSignalPistol || _usingRadio || _usingSearchTool)
      return;

    //MUDAR ITENS COM SCROLL MOUSE
    if (InputManager.Instance._inputScrollItens == 1f)
    {
      // Scrolling steps through item values 0 to 11 with wrap-around: up from 11 gives 0, down
      // from 0 gives 11.
      int currentItem = (int)CharacterManager.Instance._getItemEquipped;
      currentItem++;
      if (currentItem > 11)
        currentItem = 0;
      
      _ItemEquip((_ItemType)currentItem);
    }
    else if (InputManager.Instance._inputScrollItens == -1f)
    {
      int currentItem = (int)CharacterManager.Instance._getItemEquipped;
      currentItem--;
      if (currentItem < 0)
        currentItem = 11;

      _ItemEquip((_ItemType)currentItem);
    }    
        
    // Number keys are checked after the scroll, so a key pressed in the same frame wins; in the
    // else-if chain only the lowest pressed slot counts.
    if (InputManager.Instance._inputInventory[0])
      _ItemEquip(_ItemType.handsFree);

    else if (InputManager.Instance._inputInventory[1])
      _ItemEquip(_ItemType.knife);

    else if (InputManager.Instance._inputInventory[2])
      _ItemEquip(_ItemType.signalPistol);

    else if (InputManager.Instance._inputInventory[3])
      _ItemEquip(_ItemType.searchingTool);

    else if (InputManager.Instance._inputInventory[4])
      _ItemEquip(_ItemType.painkillerSyringe);

    else if (InputManager.Instance._inputInventory[5])
      _ItemEquip(_ItemType.splint);

    else if (InputManager.Instance._inputInventory[6])
      _ItemEquip(_ItemType.bandages);

    else if (InputManager.Instance._inputInventory[7])
      _ItemEquip(_ItemType.lamp);

    else if (InputManager.Instance._inputInventory[8])
      _ItemEquip(_ItemType.defibrilator);

    else if (InputManager.Instance._inputInventory[9])
      _ItemEquip(_ItemType.rope);

    else if (InputManager.Instance._inputRadio)
      _ItemEquip(_ItemType.radio);

    else if (InputManager.Instance._inputBinoculars)
      _ItemEquip(_ItemType.binoculars);
  }

  /// <summary>
  /// One gated pass per frame: tool toggles and their timers first, then the lamp, then, when an
  /// interact input is down, vehicle entry, cart connection, item use on the injured NPC, putting
  /// down a carried NPC and dog commands. Each later branch returns once it acts, so only one of
  /// them acts per frame.
  /// </summary>
  void _Handle_Interaction()
  {
    if (!hasPhysics || playerHUD._pausedMsgON || CheatSystem.instance._cheatMode || playerHUD._missionRnd_pauseMsg)
      return;

    if (playerAction != _CharacterAction.onFoot)
      return;

    if (freezeTimer > 0f)
      return;

    // Binocular toggling waits for the debounce; the timer counts down only while positive and is
    // reset to 1 by each toggle.
    if (_binocularsChangeTimer <= 0f)
    {
      if (InputManager.Instance._action && CharacterManager.Instance._getItemEquipped == _ItemType.binoculars && !_usingSignalPistol && !_usingRadio && !_usingSearchTool)
      {
        _Item_UseBinoculars(!_usingBinoculars);
      }
    }
    else
      _binocularsChangeTimer -= Time.deltaTime;


    //PISTOLA SINALIZADORA
    if (_pistolBackTimer <= 0f)
    {
      // The pistol can be used again only after its back timer runs out, which also clears
      // _usingSignalPistol.
      if (InputManager.Instance._action && CharacterManager.Instance._getItemEquipped == _ItemType.signalPistol && !_usingBinoculars && !_usingRadio && !_usingSearchTool)
        _Item_UseSignalPistol();
    }
    else
    {
      // Clamps at zero and frees the pistol in the same frame.
      _pistolBackTimer -= Time.deltaTime;
      if (_pistolBackTimer <= 0f)
      {
        _pistolBackTimer = 0f;
        _usingSignalPistol = false;
      }
    }

    //RADIO
    if (!_usingRadio)
    {
      //UTILIZAR RADIO IRA AUTOMATICO PREENCHER A MISSAO E PEGAR MENSAGEM DELA DA RADIO (ENTAO NAO PRECISA DE TRIGGER PRA ISSO...
      if (InputManager.Instance._action && CharacterManager.Instance._getItemEquipped == _ItemType.radio && !_usingBinoculars && !_usingSignalPistol && !_usingSearchTool)
        _Item_UseRadio();
    }
    else
    {
      // Radio countdown; the flag clears when it reaches zero.
      _radioBackTimer -= Time.deltaTime;
      if (_radioBackTimer <= 0f)
      {
        _radioBackTimer = 0f;
        _usingRadio = false;
      }
    }

    //SEARCH TOOL
    if (!_usingSearchTool)
    {
      if (InputManager.Instance._action && CharacterManager.Instance._getItemEquipped == _ItemType.searchingTool && !_usingBinoculars && !_usingSignalPistol && !_usingRadio)
        _Item_UseSearchTool();
    }
    else
    {
      // Search tool countdown; the flag clears when it reaches zero.
      _searchToolBackTimer -= Time.deltaTime;
      if (_searchToolBackTimer <= 0f)
      {
        _searchToolBackTimer = 0f;
        _usingSearchTool = false;
      }
    }

    //LAMP
    if (InputManager.Instance._action && CharacterManager.Instance._getItemEquipped == _ItemType.lamp)
    {
      // Every action press with the lamp toggles the flashlight.
      CameraManager.Instance._FlashLight_Toogle();
    }

    //VEHICLE INTERACTION
    if (InputManager.Instance._vehicleInteract || InputManager.Instance._action || InputManager.Instance._vehicleFeatureTrigger || InputManager.Instance._vehicleEngineTrigger)
    {
      // Nothing below runs while lying down or using a tool.
      if (!layedDown && !_usingBinoculars && !_usingSignalPistol && !_usingRadio && !_usingSearchTool)
      {
        //INTERAGIR COM VEICULO
        if (InputManager.Instance._vehicleInteract && !carryingNpc)
        {
          //VERIFICA SE JOGADOR NAO ESTA NA MISSAO DE AEROPORTO PARA CHOPPER (POIS NAO PODE MEXER NO OUTRO CHOPPER QUE TA DENTRO DO HANGAR, ORIGINALMENTE, ALIAS QUANDO TEM QUE INTERAGIR ELE SAI PRIMEIRO..)
          bool can = true;
          // Vehicle entry needs a running mission and the player not in the out-of-chopper run; a
          // test scene overrides both.
          if (MissionBehavior.Instance != null)
          {
            if (MissionBehavior.Instance._playerIsOutOfChopperRunning)
              can = false;
          }
          else
            can = false;

          //PARA PODER USAR EM CASO DE TESTES EM CENA, SEM MISSAO ROLANDO...
          if (SceneGame.Instance._testScene)
            can = true;

          //VERIFICA SE O JOGADOR NAO PODE MAIS USAR ESSE VEICULO POR CONTA DE ALGUMA AÇÃO (AEROPORTO SE NAO ME ENGANO, QUANDO JOGADOR TA DENTRO E CHEGA AO HELICOPTERO NO FINAL (NAO PODE DIRIGIR TB)
          //AQUI VERIFICA SE PODE USAR VEICULOS...
          bool can2 = true;
          // The mission's prohibited list may then forbid vehicles as a whole; the test scene
          // overrides that as well.
          if (can)
          {
            if (MissionBehavior.Instance != null)
            {              
              for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
              {
                if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseVehicles)
                {
                  can2 = false;
                  break;
                }
              }

              if (!can2)
                can = false;
            }            
          }

          //PARA PODER USAR EM CASO DE TESTES EM CENA, SEM MISSAO ROLANDO...
          if (SceneGame.Instance._testScene)
            can = true;


          if (can)
          {
            // Nearest-vehicle search: distance starts at interactDistance and shrinks to each
            // accepted candidate's distance, so a later vehicle must be at least as close as the
            // best so far, and ties go to the later one.
            VehicleInteractionType vehicleInteraction = _tempVehicleInteraction;
            float distance = interactDistance;

            float tempDist = 9999f;
            tempDist = Vector3.Distance(transform.position, VehicleATV.Instance.transform.position);
            if (tempDist <= distance)
            {
              bool canInteract = true;
              //VERIFICA SE O JOGADOR NAO PODE MAIS USAR O ATV POR CONTA DE ALGUMA AÇÃO (AEROPORTO SE NAO ME ENGANO, QUANDO JOGADOR TA DENTRO DO HELIC E TERMINA COMANDO DELE DESCENDO)
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseATV)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              // The ATV and snow mobile are accepted in a test scene even when prohibited.
              if (canInteract || SceneGame.Instance._testScene)
              {
                DebugManager.Log(debugTitle + "interagindo com QUAD, time: " + Time.time);
                vehicleInteraction = VehicleATV.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }

            }

            tempDist = Vector3.Distance(transform.position, VehicleSnowMobile.Instance.transform.position);
            if (tempDist <= distance)
            {
              bool canInteract = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseSnowMobile)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              if (canInteract || SceneGame.Instance._testScene)
              {
                DebugManager.Log(debugTitle + "interagindo com SNOW MOBILE, time: " + Time.time);
                vehicleInteraction = VehicleSnowMobile.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }
            }

            // The tracked vehicle and the chopper subtract 1 and compare against distance + 1,
            // which gives them 2 units more reach: with interactDistance 2, a chopper 3.5 away
            // gives 2.5 ≤ 3 and is picked, and the carts must then be within 2.5.
            tempDist = Vector3.Distance(transform.position, VehicleTracked.Instance.transform.position) - 1f; //POR CAUSA DO TRACK
            if (tempDist <= distance + 1f)
            {
              bool canInteract = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseTracked)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              // No test-scene override for the tracked vehicle or the chopper.
              if (canInteract)
              {
                DebugManager.Log(debugTitle + "interagindo com TRACKED, time: " + Time.time);
                vehicleInteraction = VehicleTracked.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }
            }

            tempDist = Vector3.Distance(transform.position, VehicleChopper.Instance.transform.position) - 1f; //POR CAUSA DO CHOPPER NO AEROPORTO ESTA COM CAMINHO DE BARCO NA AGUA, POSSIVEL PROBLEMA, ENTAO VOU FAZER ISSO AQUI PARA EVITAR PROBLEMAS FUTUROS...
            if (tempDist <= distance + 1f)
            {
              bool canInteract = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseChopper)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              if (canInteract)
              {
                DebugManager.Log(debugTitle + "interagindo com CHOPPER, time: " + Time.time);
                vehicleInteraction = VehicleChopper.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }
            }

            // Carts use plain distance against the best distance so far.
            tempDist = Vector3.Distance(transform.position, VehicleCart.Instance.transform.position);
            if (tempDist <= distance)
            {
              bool canInteract = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_ATV)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              if (canInteract)
              {
                DebugManager.Log(debugTitle + "interagindo com QUAD CART, time: " + Time.time);
                vehicleInteraction = VehicleCart.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }
            }

            tempDist = Vector3.Distance(transform.position, VehicleCartSnow.Instance.transform.position);
            if (tempDist <= distance)
            {
              bool canInteract = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_SnowMobile)
                  {
                    canInteract = false;
                    break;
                  }
                }
              }

              if (canInteract)
              {
                DebugManager.Log(debugTitle + "interagindo com SNOW MOBILE CART, time: " + Time.time);
                vehicleInteraction = VehicleCartSnow.Instance.transform.GetComponent<VehicleInteractionType>();
                distance = tempDist; //SO passa a distancia caso TODAS (TODOS) esteja (ie) NAO proibido...
              }
            }
                        
            //BLOQUEAR CASO JOGADOR NAO ESTIVER USANDO EQUIPAMENTOS CORRETOS PARA DIRIGIR!
            if (!CharacterManager.Instance._isCharacterGearEquipped)
              can = false;

            // Gear is checked only after the search: without it can is false, which stops driver
            // entry into the ATV, snow mobile and tracked vehicle.
            if (vehicleInteraction != null)
            {
              if (vehicleInteraction._vehicleType != _VehicleType.noVehicle)
              {
                if (vehicleInteraction._vehicleType == _VehicleType.atv)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD ENTAO
                  can2 = can;
                  // The ATV's own prohibition is checked again, starting from can; entry happens
                  // only when the ATV has no driver.
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseATV)
                      {
                        can2 = false;
                        break;
                      }
                    }
                  }

                  if (can2)
                  {
                    DebugManager.Log(debugTitle + "Entrando em ATV");

                    if (!VehicleATV.Instance._hasDriver)
                    {
                      // These three are set before the enter method, whose delayed trigger parents
                      // the player to vehicleSeatPosition.
                      vehicleSeatPosition = vehicleInteraction._playerDriverPosition;
                      exitPosition = vehicleInteraction._exitPosition;
                      vehicleTypeDriving = vehicleInteraction._vehicleType;
                      _Vehicle_ATV_EnterAsDriver();
                      return;
                    }
                  }
                }
                else if (vehicleInteraction._vehicleType == _VehicleType.snowMobile)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD ENTAO
                  can2 = can;
                  // Same check as the ATV, for the snow mobile.
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseSnowMobile)
                      {
                        can2 = false;
                        break;
                      }
                    }
                  }

                  if (can2)
                  {
                    DebugManager.Log(debugTitle + "Entrando em SNOW MOBILE");

                    if (!VehicleSnowMobile.Instance._hasDriver)
                    {
                      vehicleSeatPosition = vehicleInteraction._playerDriverPosition;
                      exitPosition = vehicleInteraction._exitPosition;
                      vehicleTypeDriving = vehicleInteraction._vehicleType;
                      _Vehicle_SnowMobile_EnterAsDriver();
                      return;
                    }
                  }
                }
                else if (vehicleInteraction._vehicleType == _VehicleType.chopper)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR CHOPPER ENTAO
                  can2 = true;
                  // The chopper check starts from true, not from can; a back-seat step then makes
                  // the player a passenger, otherwise a free pilot seat makes them the pilot.
                  // Without a mission neither happens.
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseChopper)
                      {
                        can2 = false;
                        break;
                      }
                    }
                  }

                  if (can2)
                  {
                    if (MissionBehavior.Instance != null)
                    {
                      //SE FOR 1 OU 2 (SAO AS COLUNAS DO BANCO TRASEIRO ESPECIAL)
                      if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat1 || MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleChopper_enterBackSeat2)
                      {
                        DebugManager.Log(debugTitle + "Entrando em CHOPPER como passageiro");
                        exitPosition = VehicleChopper.Instance._getExitBackPosition(0); //pega a posicao da porta esquerda frontal, ou no atual caso do banco traseiro no missao de_iglo1...
                        vehicleTypeDriving = _VehicleType.chopperAsPassenger;
                        _Vehicle_Chopper_EnterAsPassenger();
                        return;
                      }
                      else if (!VehicleChopper.Instance._hasDriver)
                      {
                        DebugManager.Log(debugTitle + "Entrando em CHOPPER como piloto");
                        vehicleSeatPosition = vehicleInteraction._playerDriverPosition;
                        exitPosition = vehicleInteraction._exitPosition;
                        vehicleTypeDriving = vehicleInteraction._vehicleType;
                        _Vehicle_Chopper_EnterAsDriver();
                        return;
                      }

                    }
                  }
                }
                else if (vehicleInteraction._vehicleType == _VehicleType.tracked)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR CHOPPER ENTAO
                  bool can2Tracked = true;
                  // Tracked vehicle: the passenger path depends on the back-seat steps alone; the
                  // driver path also needs can.
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseTracked)
                      {
                        can2Tracked = false;
                        break;
                      }
                    }
                  }

                  if (can2Tracked)
                  {
                    DebugManager.Log(debugTitle + "Entrando em TRACKED");

                    if (MissionBehavior.Instance != null)
                    {
                      //SE FOR 1 OU 2 (SAO AS COLUNAS DO BANCO TRASEIRO ESPECIAL)
                      if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleTracked_enterBackSeat1 || MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleTracked_enterBackSeat2)
                      {
                        DebugManager.Log(debugTitle + "Entrando em TRACKED como passageiro");
                        exitPosition = VehicleTracked.Instance._getExitBackPosition(0); //pega a posicao da porta esquerda frontal, ou no atual caso do banco traseiro no missao de_iglo1...
                        vehicleTypeDriving = _VehicleType.trackedAsPassenger;
                        _Vehicle_Tracked_EnterAsPassenger();
                        return;
                      }
                      else if (can && !VehicleTracked.Instance._hasDriver)
                      {
                        vehicleSeatPosition = vehicleInteraction._playerDriverPosition;
                        exitPosition = vehicleInteraction._exitPosition;
                        vehicleTypeDriving = vehicleInteraction._vehicleType;
                        _Vehicle_Tracked_EnterAsDriver();
                        return;
                      }
                    }
                  }
                }
                else if (vehicleInteraction._vehicleType == _VehicleType.atvCart)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD CART ENTAO
                  bool can2Cart = true;
                  // Cart back seat: entered only when the towing vehicle has a driver; otherwise
                  // nothing happens.
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_ATV)
                      {
                        can2Cart = false;
                        break;
                      }
                    }
                  }

                  if (can2Cart)
                  {
                    DebugManager.Log(debugTitle + "Entrando em ATV Stretcher CART");

                    if (VehicleATV.Instance._hasDriver)
                    {
                      exitPosition = vehicleInteraction._exitPosition; //USADO PARA PLAYER SAIR DO VEICULO AUTOMATICO QNDO DAR LOGOUT (EX: MISSAO TNT 12-13)...
                      vehicleTypeDriving = vehicleInteraction._vehicleType;
                      _Vehicle_ATVCart_EnterBackSeat(); //ERA PARA ELE NEM CHAMAR ESSE EVENTO, MAS CHAMA PARA CONTINUAR ASSISTINDO ANIMACAO, MAS DEPOIS FAZER VOLTAR O NORMAL, E USAR OBJETOS...
                      return; //SAI AQUI, POIS JOGADOR NÃO ENTROU DE VERDADE
                    }
                  }
                }
                else if (vehicleInteraction._vehicleType == _VehicleType.snowMobileCart)
                {
                  //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD CART ENTAO
                  bool can2Cart = true;
                  if (MissionBehavior.Instance != null)
                  {
                    for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                    {
                      if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_SnowMobile)
                      {
                        can2Cart = false;
                        break;
                      }
                    }
                  }

                  if (can2Cart)
                  {
                    DebugManager.Log(debugTitle + "Entrando em SnowMobile Stretcher CART");

                    if (VehicleSnowMobile.Instance._hasDriver)
                    {
                      exitPosition = vehicleInteraction._exitPosition; //USADO PARA PLAYER SAIR DO VEICULO AUTOMATICO QNDO DAR LOGOUT (EX: MISSAO TNT 12-13)...
                      vehicleTypeDriving = vehicleInteraction._vehicleType;
                      _Vehicle_SnowCart_EnterBackSeat();//ERA PARA ELE NEM CHAMAR ESSE EVENTO, MAS CHAMA PARA CONTINUAR ASSISTINDO ANIMACAO, MAS DEPOIS FAZER VOLTAR O NORMAL, E USAR OBJETOS...
                      return; //SAI AQUI, POIS JOGADOR NÃO ENTROU DE VERDADE
                    }
                  }
                }
              }
            }
          }          
        }

        //INTERAGIR COM CARREGADOR DE CORPO (QUAD CART OU SNOW MOBILE CART)
        if (InputManager.Instance._vehicleFeatureTrigger && !carryingNpc)
        {
          // Cart connection needs a running mission and no out-of-chopper run; there is no
          // test-scene override here.
          bool can = true;
          if (MissionBehavior.Instance != null)
          {
            if (MissionBehavior.Instance._playerIsOutOfChopperRunning)
              can = false;
          }
          else
            can = false;

          if (can)
          {
            bool can2 = true;
            if (MissionBehavior.Instance != null)
            {
              for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
              {
                if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotInteractAtAll)
                {
                  can2 = false;
                  break;
                }
              }
            }

            // cannotInteractAtAll only logs; otherwise the current step must be one of the two
            // connect steps or the two back-seat steps.
            if (!can2)
            {
              DebugManager.Log(debugTitle + "nao pode interagir em carts, time: " + Time.time);
            }
            else if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.connectStretcherTo_ATV ||
            MissionBehavior.Instance._getCurrentActionStep == _MissionActions.connectStretcherTo_SnowMobile ||
            MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleATV_enterBackSeat1 ||
            MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleSnowMobile_enterBackSeat1)
            {
              VehicleInteractionType vehicleInteraction = _tempVehicleInteraction;
              DebugManager.Log(debugTitle + "tentando interagir com stretchers, time: " + Time.time);
              // Reach is interactDistance + 0.5, 2.5 units by default, and each cart is accepted
              // only for the steps that match its vehicle.
              float distance = interactDistance + 0.5f;

              float tempDist = 9999f;
              tempDist = Vector3.Distance(transform.position, VehicleCart.Instance.transform.position);
              if (tempDist <= distance)
              {
                if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.connectStretcherTo_ATV || MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleATV_enterBackSeat1)
                {
                  DebugManager.Log(debugTitle + "interagindo com QUAD CART, time: " + Time.time);
                  vehicleInteraction = VehicleCart.Instance.transform.GetComponent<VehicleInteractionType>();
                  distance = tempDist;
                }
              }

              tempDist = Vector3.Distance(transform.position, VehicleCartSnow.Instance.transform.position);
              if (tempDist <= distance)
              {
                if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.connectStretcherTo_SnowMobile || MissionBehavior.Instance._getCurrentActionStep == _MissionActions.vehicleSnowMobile_enterBackSeat1)
                {
                  DebugManager.Log(debugTitle + "interagindo com SNOW MOBILE CART, time: " + Time.time);
                  vehicleInteraction = VehicleCartSnow.Instance.transform.GetComponent<VehicleInteractionType>();
                  distance = tempDist;
                }
              }

              //SE MEU PERSONAGEM FOR INTERAGIR COM OS CARRINOS...

              if (vehicleInteraction != null)
              {
                if (vehicleInteraction._vehicleType != _VehicleType.noVehicle)
                {
                  if (vehicleInteraction._vehicleType == _VehicleType.atvCart)
                  {
                    //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD CART ENTAO
                    can2 = true;
                    if (MissionBehavior.Instance != null)
                    {
                      for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                      {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_ATV)
                        {
                          can2 = false;
                          break;
                        }
                      }
                    }

                    if (can2)
                    {
                      // A connected cart is detached only when the ATV has no driver; an
                      // unconnected cart is attached only when the ATV is within 8 units of it.
                      // Both freeze the player for the fade.
                      if (VehicleCart.Instance._stretcherIsConnected)
                      {
                        if (!VehicleATV.Instance._hasDriver)
                        {
                          VehicleATV.Instance._DisconnectingCart();
                          _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
                          return;
                        }
                      }
                      else
                      {
                        if (Vector3.Distance(VehicleATV.Instance.transform.position, VehicleCart.Instance.transform.position) < 8f)
                        {
                          VehicleATV.Instance._ConnectingCartToATV();
                          _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
                          return;
                        }
                      }
                    }
                  }
                  else if (vehicleInteraction._vehicleType == _VehicleType.snowMobileCart)
                  {
                    //BLOQUEAR CASO JOGADOR PUDESSE ACESSAR QUAD CART ENTAO
                    can2 = true;
                    if (MissionBehavior.Instance != null)
                    {
                      for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                      {
                        if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotUseStretcher_SnowMobile)
                        {
                          can2 = false;
                          break;
                        }
                      }
                    }

                    if (can2)
                    {
                      // Same connect and disconnect rules as the ATV cart, for the snow mobile.
                      if (VehicleCartSnow.Instance._stretcherIsConnected)
                      {
                        if (!VehicleSnowMobile.Instance._hasDriver)
                        {
                          VehicleSnowMobile.Instance._DisconnectingCart();
                          _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
                          return;
                        }
                      }
                      else
                      {
                        if (Vector3.Distance(VehicleSnowMobile.Instance.transform.position, VehicleCartSnow.Instance.transform.position) < 8f)
                        {
                          VehicleSnowMobile.Instance._ConnectingCart();
                          _FreezeCharacterForSeconds(MainManager.Instance._fadeTimer + 1);
                          return;
                        }
                      }
                    }
                  }
                }
              }
            }            
          }          
        }

        //COLOCANDO CORPO NO STRETCHER
        if (InputManager.Instance._action && !carryingNpc)
        {
          // Using an item on the injured NPC needs gear, an item other than lamp or binoculars, no
          // cannotInteractAtAll and a running mission; without a mission the whole method returns
          // here.
          bool can = true;
          if (!CharacterManager.Instance._isCharacterGearEquipped)
            can = false; 

          if (CharacterManager.Instance._getItemEquipped != _ItemType.lamp && CharacterManager.Instance._getItemEquipped != _ItemType.binoculars)
          {
            if (can)
            {
              bool can2 = true;
              if (MissionBehavior.Instance != null)
              {
                for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
                {
                  if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotInteractAtAll)
                  {
                    can2 = false;
                    break;
                  }
                }
              }

              if (can2)
              {
                if (MissionBehavior.Instance == null)
                  return;

                // Only useItem steps take this path; the held item is then mapped to its useItem
                // action and compared with the step inside _Item_Use.
                if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem0 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem1 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem2 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem3 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem4 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem5 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem6 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem7 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem8 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem9 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem10 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem11 ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.useItem12)
                {
                  _MissionActions actionRelatedToItem = _MissionActions.useItem0;
                  // Item N maps to useItemN in enum order, so splint gives useItem5; values not
                  // listed keep useItem0.
                  switch (CharacterManager.Instance._getItemEquipped)
                  {
                    case _ItemType.handsFree:
                      actionRelatedToItem = _MissionActions.useItem0;
                      break;
                    case _ItemType.knife:
                      actionRelatedToItem = _MissionActions.useItem1;
                      break;
                    case _ItemType.signalPistol:
                      actionRelatedToItem = _MissionActions.useItem2;
                      break;
                    case _ItemType.searchingTool:
                      actionRelatedToItem = _MissionActions.useItem3;
                      break;
                    case _ItemType.painkillerSyringe:
                      actionRelatedToItem = _MissionActions.useItem4;
                      break;
                    case _ItemType.splint:
                      actionRelatedToItem = _MissionActions.useItem5;
                      break;
                    case _ItemType.bandages:
                      actionRelatedToItem = _MissionActions.useItem6;
                      break;
                    case _ItemType.lamp:
                      actionRelatedToItem = _MissionActions.useItem7;
                      break;
                    case _ItemType.defibrilator:
                      actionRelatedToItem = _MissionActions.useItem8;
                      break;
                    case _ItemType.rope:
                      actionRelatedToItem = _MissionActions.useItem9;
                      break;
                    case _ItemType.radio:
                      actionRelatedToItem = _MissionActions.useItem10;
                      break;
                    case _ItemType.binoculars:
                      actionRelatedToItem = _MissionActions.useItem11;
                      break;
                  }

                  DebugManager.Log(debugTitle + "Checando NPC... TIME: " + Time.time);
                  // The first injured NPC of the mission is always the target.
                  NpcInjuredController targetNpc = MissionBehavior.Instance.injuredNpcsInMission[0].GetComponent<NpcInjuredController>(); //SEMPRE O PRIMEIRO NPC INJURED DA MISSAO QUE VAI SER PEGO E COLOCADO

                  // Pistol, radio, search tool and binoculars are left out, because their own
                  // handlers above use them.
                  if (targetNpc != null && CharacterManager.Instance._getItemEquipped != _ItemType.binoculars && CharacterManager.Instance._getItemEquipped != _ItemType.radio && CharacterManager.Instance._getItemEquipped != _ItemType.signalPistol && CharacterManager.Instance._getItemEquipped != _ItemType.searchingTool)
                  {
                    DebugManager.Log(debugTitle + "Iniciando uso de item...: " + actionRelatedToItem + ", TIME: " + Time.time);
                    // Empty hands last 3 s, every other item 5 s.
                    if (actionRelatedToItem == _MissionActions.useItem0)
                      _Item_Use(3f, actionRelatedToItem, targetNpc);
                    else
                      _Item_Use(5f, actionRelatedToItem, targetNpc);
                    return;
                  }
                }
              }
            }            
          }          
        }

        //COLOCANDO CORPO NO STRETCHER DOS TEAM MATES
        if (InputManager.Instance._action && carryingNpc)
        {
          // While carrying, the action input with a running mission puts the NPC down at the first
          // of ATV cart, snow mobile cart, tracked vehicle or chopper found within
          // interactDistance + 1.5, 3.5 units by default, in that order rather than by distance.
          bool can2 = true;
          if (MissionBehavior.Instance != null)
          {
            for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
            {
              if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotInteractAtAll)
              {
                can2 = false;
                break;
              }
            }

            if (can2)
            {
              VehicleInteractionType vehicleInteraction = _tempVehicleInteraction;

              if (Vector3.Distance(transform.position, VehicleCart.Instance.transform.position) <= interactDistance + 1.5f)
              {
                DebugManager.Log(debugTitle + "interagindo com QUAD CART, time: " + Time.time);
                vehicleInteraction = VehicleCart.Instance.transform.GetComponent<VehicleInteractionType>();
              }
              else if (Vector3.Distance(transform.position, VehicleCartSnow.Instance.transform.position) <= interactDistance + 1.5f)
              {
                DebugManager.Log(debugTitle + "interagindo com SNOW MOBILE CART, time: " + Time.time);
                vehicleInteraction = VehicleCartSnow.Instance.transform.GetComponent<VehicleInteractionType>();
              }
              else if (Vector3.Distance(transform.position, VehicleTracked.Instance.transform.position) <= interactDistance + 1.5f)
              {
                DebugManager.Log(debugTitle + "interagindo com TRACKED, time: " + Time.time);
                vehicleInteraction = VehicleTracked.Instance.transform.GetComponent<VehicleInteractionType>();
              }
              else if (Vector3.Distance(transform.position, VehicleChopper.Instance.transform.position) <= interactDistance + 1.5f)
              {
                DebugManager.Log(debugTitle + "interagindo com CHOPPER, time: " + Time.time);
                vehicleInteraction = VehicleChopper.Instance.transform.GetComponent<VehicleInteractionType>();
              }

              if (vehicleInteraction != null)
              {
                if (vehicleInteraction._vehicleType != _VehicleType.noVehicle)
                {
                  // Only the put-down steps accept this; the vehicle found decides which put-down
                  // and mission action follow.
                  if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onATVStretcher ||
                  MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onChopper ||
                  MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onSnowMobileStretcher ||
                  MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onTracked)
                  {
                    if (vehicleInteraction._vehicleType == _VehicleType.atvCart)
                    {
                      _NpcInjured_PutDown_OnATVStretcher();
                      // A second delayed control return one second in restores the camera and
                      // model pose, under the 1 s fade.
                      Invoke("_NpcInjured_StopCamForCarryingInjured", 1f);
                      MainManager.Instance._FadeInThenOut(1f);
                      _OnAction(_MissionActions.putNpc_onATVStretcher);
                      return;
                    }
                    else if (vehicleInteraction._vehicleType == _VehicleType.snowMobileCart)
                    {
                      _NpcInjured_PutDown_OnSnowMobileStretcher();
                      Invoke("_NpcInjured_StopCamForCarryingInjured", 1f);
                      MainManager.Instance._FadeInThenOut(1f);
                      _OnAction(_MissionActions.putNpc_onSnowMobileStretcher);
                      return;
                    }
                    else if (vehicleInteraction._vehicleType == _VehicleType.chopper || vehicleInteraction._vehicleType == _VehicleType.chopperAsPassenger || vehicleInteraction._vehicleType == _VehicleType.tracked || vehicleInteraction._vehicleType == _VehicleType.trackedAsPassenger)
                    {
                      DebugManager.Log(debugTitle + "Jogador chegou em veiculo (Chopper ou Tracked) e vai colocar NPC lá (e vai destruir localmente, pois lá vai criar)");

                      _NpcInjured_PutDown_OnSpecialVehicle();
                      // The carried NPC is destroyed locally after 2 s and the chopper's own
                      // injured figure is switched on.
                      MissionBehavior.Instance._DestroyInjuredNPC_WithDelay(2f); //destroi local, pois lá no chopper vai criar...
                      MainManager.Instance._FadeInThenOut(1f);
                      VehicleChopper.Instance._Injured_ActivateForMission();

                      if (vehicleInteraction._vehicleType == _VehicleType.chopper || vehicleInteraction._vehicleType == _VehicleType.chopperAsPassenger)
                        _OnAction(_MissionActions.putNpc_onChopper);
                      else if (vehicleInteraction._vehicleType == _VehicleType.tracked || vehicleInteraction._vehicleType == _VehicleType.trackedAsPassenger)
                        _OnAction(_MissionActions.putNpc_onTracked);
                      return;
                    }
                  }
                }

              }
            }            
          }          
        }

        //DANDO NPC PRO TEAM MATE LEVAR (SE ELE JA TA COM NPC)
        if (InputManager.Instance._action && carryingNpc)
        {
          // Runs when the put-down above did not act: a stretcher found by tag must be within 3.5
          // units by default during the team-mate stretcher or chopper step.
          bool can2 = true;
          if (MissionBehavior.Instance != null)
          {
            for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
            {
              if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotInteractAtAll)
              {
                can2 = false;
                break;
              }
            }

            if (can2)
            {
              GameObject stretcherObj = GameObject.FindGameObjectWithTag("NPCStretcher");
              if (stretcherObj != null)
              {
                if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onTeamMateStretcher || MissionBehavior.Instance._getCurrentActionStep == _MissionActions.putNpc_onChopper)
                {
                  if (Vector3.Distance(transform.position, stretcherObj.transform.position) < interactDistance + 1.5f)
                  {
                    // A stretcher singleton takes the NPC; without one, the chopper rope stretcher
                    // does, if present.
                    if (NpcStretcher.Instance != null)
                    {
                      DebugManager.Log(debugTitle + "Jogador chegou no stretcher de TeamMate e vai colocar NPC STRETCHER (e vai destruir localmente, pois no NpcStretchr vai criar)");

                      _NpcInjured_PutDown_OnTeamMatesStretcher();
                      MissionBehavior.Instance._DestroyInjuredNPC_WithDelay(2f); //destroi local, pois lá no chopper vai criar...
                      NpcStretcher.Instance._NpcInjured_SHOW_Delay(2f);
                      NpcStretcher.Instance._Animation_SetWalking(); //SETA COMO PAUSADO (ANDANDO) NA CAMA STRETCHER PARA NAO FICAR ANIMANDO A PAISAGEM ABAIXO
                      MainManager.Instance._FadeInThenOut(1f);
                      _OnAction(_MissionActions.putNpc_onTeamMateStretcher);
                      return;
                    }
                    else
                    {
                      if (VehicleChopperRopeStretcher.Instance != null)
                      {
                        DebugManager.Log(debugTitle + "Jogador chegou no stretcher de TeamMate e vai colocar NPC no ROPE (e vai destruir localmente, pois no NpcStretchr vai criar)");

                        _NpcInjured_PutDown_OnTeamMatesStretcher();
                        MissionBehavior.Instance._DestroyInjuredNPC_WithDelay(2f); //destroi local, pois lá no chopper vai criar...
                        VehicleChopperRopeStretcher.Instance._NpcInjured_SHOW_Delay(2f);
                        MainManager.Instance._FadeInThenOut();
                        _OnAction(_MissionActions.putNpc_onChopper);
                        return;
                      }
                    }
                  }
                }
              }
            }            
          }          
        }

        //DOG Follow...
        if (InputManager.Instance._vehicleInteract || InputManager.Instance._vehicleEngineTrigger)
        {
          // Dog commands go to team-mate slot 3 of the mission; vehicle interact gives follow or
          // stop, the vehicle engine trigger gives search, each only when the step's needed action
          // matches.
          if (!carryingNpc)
          {
            DebugManager.Log(debugTitle + "tentando interagir com DOGs");

            bool can = true;
            if (MissionBehavior.Instance != null)
            {
              for (int i = 0; i < MissionBehavior.Instance._getProhibitedActions.Count; i++)
              {
                if (MissionBehavior.Instance._getProhibitedActions[i] == _PlayerProhibitedActions.cannotInteractAtAll)
                {
                  can = false;
                  break;
                }
              }
            }

            // cannotInteractAtAll returns from the whole method.
            if (!can)
            {
              DebugManager.Log(debugTitle + "NAO PODE USAR CACHORRO AQUI " + Time.time);
              return;
            }
            else
            {
              if (MissionBehavior.Instance != null)
              {
                if (MissionBehavior.Instance._getCurrentActionStep == _MissionActions.dog1_Following ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.dog1_StopFollowing ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.dog2_Following ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.dog2_StopFollowing ||
                MissionBehavior.Instance._getCurrentActionStep == _MissionActions.dogSearchNpc)
                {
                  NpcTeamMateController targetNpc = MissionBehavior.Instance.teamMatesInMission[3].GetComponent<NpcTeamMateController>(); //PEGA DIRETO O CACHORRO 1 (PROVAVELMENTE É O MESMO PARA 2 MISSOES DO TNT 23 e 30...)
                  DebugManager.Log(debugTitle + "Pegou team mate: " + targetNpc._teamMateID);

                  if (targetNpc._teamMateID == _TeamMateID.dog1 || targetNpc._teamMateID == _TeamMateID.dog2)
                  {
                    bool can2 = false;
                    _DogCommand command = _DogCommand.nothing;
                    if (MissionBehavior.Instance != null)
                    {
                      if (targetNpc._teamMateID == _TeamMateID.dog1)
                      {
                        if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dog1_Following && InputManager.Instance._vehicleInteract)
                        {
                          can2 = true;
                          command = _DogCommand.following;
                        }
                        else if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dog1_StopFollowing && InputManager.Instance._vehicleInteract)
                        {
                          can2 = true;
                          command = _DogCommand.stop;
                        }
                        else if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dogSearchNpc && InputManager.Instance._vehicleEngineTrigger)
                        {
                          can2 = true;
                          command = _DogCommand.search;
                        }
                      }
                      else if (targetNpc._teamMateID == _TeamMateID.dog2)
                      {
                        if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dog2_Following && InputManager.Instance._vehicleInteract)
                        {
                          can2 = true;
                          command = _DogCommand.following;
                        }
                        else if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dog2_StopFollowing && InputManager.Instance._vehicleInteract)
                        {
                          can2 = true;
                          command = _DogCommand.stop;
                        }
                        else if (MissionBehavior.Instance._step._actionNeeded == _MissionActions.dogSearchNpc && InputManager.Instance._vehicleEngineTrigger)
                        {
                          can2 = true;
                          command = _DogCommand.search;
                        }
                      }
                    }

                    if (can2)
                    {
                      // Follow and stop call the dog's matching method and raise the matching
                      // action; search calls the same stop method and then raises dogSearchNpc.
                      if (targetNpc._teamMateID == _TeamMateID.dog1 && command == _DogCommand.following)
                      {
                        DebugManager.Log(debugTitle + "Dog 1 vai seguir jogador");
                        targetNpc._Dog_FollowPlayer();
                        _OnAction(_MissionActions.dog1_Following);
                      }
                      else if (targetNpc._teamMateID == _TeamMateID.dog2 && command == _DogCommand.following)
                      {
                        DebugManager.Log(debugTitle + "Dog 2 vai seguir jogador");
                        targetNpc._Dog_FollowPlayer();
                        _OnAction(_MissionActions.dog2_Following);
                      }
                      if (targetNpc._teamMateID == _TeamMateID.dog1 && command == _DogCommand.stop)
                      {
                        DebugManager.Log(debugTitle + "Dog 1 vai parar de seguir jogador");
                        targetNpc._Dog_StopFollowingPlayer(true);
                        _OnAction(_MissionActions.dog1_StopFollowing);
                      }
                      else if (targetNpc._teamMateID == _TeamMateID.dog2 && command == _DogCommand.stop)
                      {
                        DebugManager.Log(debugTitle + "Dog 2 vai parar de seguir jogador");
                        targetNpc._Dog_StopFollowingPlayer(true);
                        _OnAction(_MissionActions.dog2_StopFollowing);
                      }
                      if (targetNpc._teamMateID == _TeamMateID.dog1 && command == _DogCommand.search)
                      {
                        DebugManager.Log(debugTitle + "Dog 1 vai seguir rastros para NPC");
                        targetNpc._Dog_StopFollowingPlayer(true);
                        _OnAction(_MissionActions.dogSearchNpc);
                      }
                      else if (targetNpc._teamMateID == _TeamMateID.dog2 && command == _DogCommand.search)
                      {
                        DebugManager.Log(debugTitle + "Dog 2 vai seguir rastros para NPC");
                        targetNpc._Dog_StopFollowingPlayer(true);
                        _OnAction(_MissionActions.dogSearchNpc);
                      }
                    }
                  }
                }
              }
            }            
          }          
        }
      }
    }
  }

  /// <summary>
  /// Counts down only in playable frames, because Update calls it inside the canPlay check; it is
  /// not clamped at zero.
  /// </summary>
  void _Handle_FreezeTimer()
  {
    if (freezeTimer > 0f)
    {
      freezeTimer -= Time.deltaTime;
    }
  }

  /// <summary>
  /// Emission follows the climate only while the player is farther than snowDistToCheck from every
  /// object in snowObjToCheck; being near any one sets it to zero and returns. With an empty array
  /// the rate is left as it was.
  /// </summary>
  void _Handle_SnowParticles()
  {
    //VERIFICAR PARA SABER SE ESTA PERTO DO CHAO PARA PARAR PARTICULAS DE NEVE...
    if (SceneGame.Instance._gameState != GameState.canPlay)
    {
      snowParticles.emissionRate = 0;
      return;
    }

    for (int i = 0; i < snowObjToCheck.Length; i++)
    {
      if (Vector3.Distance(snowObjToCheck[i].position, transform.position) > snowDistToCheck)
      {
        // Particles per second by climate: no snow 0, snow20 45, snow40 90, snow50 150, snow60
        // 220, snow80 300, snow100 400.
        if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.noSnow)
          snowParticles.emissionRate = 0;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow20)
          snowParticles.emissionRate = 45;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow40)
          snowParticles.emissionRate = 90;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow50)
          snowParticles.emissionRate = 150;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow60)
          snowParticles.emissionRate = 220;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow80)
          snowParticles.emissionRate = 300;
        else if (SceneGame.Instance._currentClimateCondition == _ClimateCondition.snow100)
          snowParticles.emissionRate = 400;
      }
      else
      {
        snowParticles.emissionRate = 0;
        return;
      }
    }    
  }

  /// <summary>
  /// While driving the ATV or snow mobile, sends the horizontal input each frame to every component
  /// on this GameObject and its children that has a _Steering_Wheel method.
  /// </summary>
  void _Handle_SteeringVehicles()
  {
    //Volante de quad...
    if (vehicleTypeDriving == _VehicleType.atv || vehicleTypeDriving == _VehicleType.snowMobile)
    {
      gameObject.BroadcastMessage("_Steering_Wheel", InputManager.Instance._inputHorizontal);
    }
  }

  /// <summary>
  /// GERENCIA ABERTURA DE PORTAS DE QUALQUER TIPO NO JOGO, COMO SEGREDOS DE MISSAO...
  /// </summary>
  void _Handle_OpenDoor()
  {
    // Casts forward from the player's position for interactDistance × 2, 4 units by default; a hit
    // tagged Door hands the player's transform to the DoorHandle on it or its children. No input
    // is checked, so this happens on every frame the ray hits a door.
    RaycastHit hit;
    if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, interactDistance * 2f))
    {
      if (hit.transform.tag == "Door")
      {
        DoorHandle door = hit.transform.gameObject.GetComponent<DoorHandle>();
        if (door == null)
        {
          door = hit.transform.gameObject.GetComponentInChildren<DoorHandle>();
        }

        if (door != null)
        {
          door._OpenDoor(transform);
        }        
      }
    }
  }
    
  #endregion

  #endregion
}
