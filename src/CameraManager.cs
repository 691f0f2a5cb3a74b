/*
 * Drives one camera rig each frame from a set of mode flags: first-person, third-person, driving,
 * orbit, winch follow, mission cutscene and fixed-target look-at. The public _Set... methods
 * switch modes by rewriting those flags, the follow target and the rig's parent. LateUpdate then
 * calls the handlers in a fixed order, and each one returns early unless its own flags match, so
 * the last handler to write the transform in a frame wins. Pitch, yaw, orbit angles and the zoom
 * request are shared between handlers and persist between frames. The handlers read the SceneGame,
 * PlayerController, InputManager, PlayerHUD and CheatSystem singletons every frame.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	/// <summary>
	/// Singleton slot, filled by the first instance to wake. Any later instance destroys its own
	/// GameObject in Awake.
	/// </summary>
	private static CameraManager instance;
	public static CameraManager Instance { get { return instance; } }
	
	// CAM MODES ////////////////////
	
	private string debugTitle = "CameraManager: ";

	[SerializeField]
	private bool fpsMode;
	[SerializeField]
	private bool drivingMode = false;
	[SerializeField]
	private bool tpsMode = false;
	[SerializeField]
	private Transform _myTarget;

	/// <summary>
	/// Its localRotation carries the FPS look offsets and is reset on most mode switches. This
	/// component's own transform carries the rig's position and base rotation.
	/// </summary>
	public Transform _cameraTransform;

	// CORRECTION ROTATIONS
	private float rotXCorrection;
	/// <summary>
	/// Pitch (rotXCorrection, clamped to ±60) and yaw (rotYCorrection, clamped to ±80) offsets
	/// applied to _cameraTransform in FPS. Yaw eases back to 0 whenever there is no yaw input.
	/// </summary>
	private float rotYCorrection;

	// FOLLOWING CAM ////////////////////
	[SerializeField]
	private bool cutSceneFollowing = false;
	[SerializeField]
	private bool _zoomFpsView_enabled;
	
	// following state vars
	private float wantedRotationAngle;
	/// <summary>
	/// Scratch values for the damped cutscene follow in Handle_CamTPS, recomputed each frame from
	/// tpsTarget and the current transform.
	/// </summary>
	private float wantedHeight;
	
	private float currentRotationAngle;
	private float currentHeight;
	
	private Quaternion currentRotation;
	
	[SerializeField]
	private float rotationSpeed = 5;
	
	[SerializeField]
	private float tpsDistance = 2.5f;
	[SerializeField]
	private float tpsHeight = 0.5f;
	
	[SerializeField]
	private float tpsHeightDamping = 2.0f;
	/// <summary>
	/// Damping values are multiplied by Time.deltaTime and used as a Lerp fraction. At 60 fps, 3.0
	/// closes 5% of the remaining yaw gap per frame.
	/// </summary>
	[SerializeField]
	private float tpsRotationDamping = 3.0f;

	[SerializeField]
	private float chopperAdjustmentAngleX = 30.0f;

	[SerializeField]
	private Transform tpsTarget;
	
	// chopper dependent
	private Transform _chopperFpsTarget;
	[SerializeField]
	private bool _missionCutScene = false;


	// WINCH
	[SerializeField]
	private Transform _winchTarget;
	[SerializeField]
	private bool _winchToCam = false;

	// ZOOM CAMERAS

	[SerializeField]
	private float _fieldOfView_normal = 70f;
	[SerializeField]
	private float _fieldOfView_binoculars = 20f;
	[SerializeField]
	private float _fieldOfView_zoomFps = 55f;
	/// <summary>
	/// Degrees per second for the FPS zoom ease. At 10, going from 70 to 55 takes 1.5 seconds.
	/// </summary>
	[SerializeField]
	private float _fieldOfView_speedChange = 10f;

	// FLASHLIGHT

	[SerializeField]
	private GameObject _playerFlashLight;
	
	/// <summary>
	/// Cleared by _StopCamFollowing_TPS. While it is false, Handle_CamTPS leaves the transform
	/// where it is.
	/// </summary>
	[SerializeField]
	private bool keepFollowing = true;

	// ORBIT CM

	[SerializeField]
	private bool _orbitCamActivated = false;
	[SerializeField]
	private Transform _camOrbitTarget;

	[SerializeField]
	private float distance = 10.0f;
	
	/// <summary>
	/// Orbit yaw (x) and pitch (y) in degrees, seeded in _OrbitCam_Setup and accumulated from
	/// input. y is also written by the non-chopper TPS branch.
	/// </summary>
	private float x;
	private float y;
	
	[SerializeField]
	private float xSpeed = 250.0f;
	[SerializeField]
	private float ySpeed = 120.0f;
	
	[SerializeField]
	private float yMinLimit = -20f;
	[SerializeField]
	private float yMaxLimit = 80f;
	
	// =============================================== //
	// SHOT INIMIGO

	public Transform _autoKillFollowObj;
	/// <summary>
	/// Seconds left to keep Camera.main aimed at _autoKillFollowObj, counted down in
	/// _Handle_ShotCamera.
	/// </summary>
	public float _loseTargetTimer;

	// =============================================== //
	// CAMERA FIXA PARA ALVO

	public Transform _fixedTarget_playerTarget;
	/// <summary>
	/// While true, LateUpdate skips every mode handler and only turns the rig toward
	/// _fixedTarget_playerTarget.
	/// </summary>
	public bool _fixedTargetOn;

	
	/// <summary>
	/// Keeps the first instance. A duplicate destroys its GameObject and returns before touching
	/// the singleton or resetting state.
	/// </summary>
	void Awake()
	{
		if (instance!=null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;

		_RESET ();
	}
	
	
	/// <summary>
	/// Orbit angles are seeded from the rig's rotation as it stands at Start.
	/// </summary>
	void Start () {
		_OrbitCam_Setup ();
	}
	
	/// <summary>
	/// LateUpdate runs after the frame's Update calls, so targets moved during Update are read at
	/// their final place. The shot-follow step runs before the game-state check, so its countdown
	/// continues in any state.
	/// </summary>
	void LateUpdate () {

		_Handle_ShotCamera ();

		if(SceneGame.Instance._gameState == GameState.canPlay || SceneGame.Instance._gameState == GameState.paused)
		{
			// QUANDO NAO TEM ALVO FIXO
			if (_fixedTargetOn == false) {

				// Order matters. Driving input first sets fpsMode, tpsMode and orbit activation,
				// the handlers then place the rig, and zoom runs after FPS so it reads this
				// frame's _zoomFpsView_enabled.
				Handle_DrivingFPSAndTPS ();
				Handle_CamFPS ();
				Handle_WinchCam ();
				Handle_OrbitCam ();
				_Handle_FpsZoomView ();
				Handle_CamTPS ();
			}
			else 
			{
				// QUANDO TEM ALVO FIXO
				_Handle_FixedTargetCam();
			}

		}

	}

	void FixedUpdate () {

		if(SceneGame.Instance._gameState == GameState.canPlay || SceneGame.Instance._gameState == GameState.paused)
		{


		}

	}
	
	/// <summary>
	/// Clears the FPS and driving flags and the target, so the FPS, TPS, driving, orbit and zoom
	/// handlers return early until a _SetCam method runs. tpsMode keeps its value. The call also
	/// switches the flashlight off.
	/// </summary>
	public void _RESET()
	{
		fpsMode = false;
		drivingMode = false;
		_myTarget = null;
		_FlashLight_TurnOFF();
	}
	
	// ============================================ CAM FPS

	public bool _fpsMode
	{
		get { return fpsMode; }
	}
	
	/// <summary>
	/// In a chopper the rig is parented by _SetCamForChopper, so only _cameraTransform's local
	/// rotation changes and pitch is held at 0. Otherwise the rig moves to _myTarget, takes its
	/// root's rotation, and pitch and yaw are layered on _cameraTransform. Yaw follows input only
	/// while driving with stick deflection beyond ±0.1. Otherwise it eases toward 0.
	/// </summary>
	void Handle_CamFPS () {
		
		if(_winchToCam)
		{
			return;
		}
		
		// Pause messages, cheat mode and mission cutscenes freeze the FPS view. The TPS and
		// driving handlers use the same gate.
		if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode  || _missionCutScene || PlayerHUD.Instance._missionRnd_pauseMsg) 
		{
			return;
		}
		
		if (_myTarget == null || fpsMode == false) 
		{
			return;
		}
		
		// driving fps in chopper
		if (drivingMode && (PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper || PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger))
		{
			// STATIC CAM
			rotXCorrection = 0;
			_zoomFpsView_enabled = false;

			// chopper as PILOT - show vehicleCam
			if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper && PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving)
			{
				// A Lerp fraction of 2 * deltaTime eases yaw out. At 60 fps that is about 3.3% per
				// frame, so 30° becomes about 29° after one frame.
				rotYCorrection = Mathf.Lerp(rotYCorrection, 0, 2 * Time.deltaTime);
				
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);
			}
			else if((drivingMode && InputManager.Instance._inputRotationX > 0.1f) || (drivingMode && InputManager.Instance._inputRotationX < -0.1f))
			{
				
				// Scaling by smoothDeltaTime makes yaw speed per second. With input 1 and
				// rotationSpeed 5, yaw grows 5° per second, capped at ±80.
				rotYCorrection += (InputManager.Instance._inputRotationX * rotationSpeed) * Time.smoothDeltaTime;
				rotYCorrection = Mathf.Clamp(rotYCorrection, -80, 80);
				
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);
			}
			else
			{
				rotYCorrection = Mathf.Lerp(rotYCorrection, 0, 2 * Time.deltaTime);
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);
			}
		}
		else // on foot or no chopper
		{ 
			// FPS CAMERA POSITION
			transform.position = _myTarget.position;
			
			// The base rotation comes from the target's root, so the rig turns with the whole
			// hierarchy rather than with _myTarget alone.
			transform.rotation = _myTarget.root.rotation;
			
			// Vertical input is negated, so positive input lowers the X angle, which tilts the
			// view upward in Unity's Euler convention.
			rotXCorrection += -InputManager.Instance._inputRotationY * rotationSpeed * Time.deltaTime;
			rotXCorrection = Mathf.Clamp(rotXCorrection, -60, 60);
			
			// chopper as PILOT - show vehicleCam
			if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper && PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving)
			{
				rotYCorrection = Mathf.Lerp(rotYCorrection, 0, 2 * Time.deltaTime);
				
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);
				
				// Zoom follows the vehicle-cam input flag here. _Handle_FpsZoomView applies it
				// only when not driving.
				_zoomFpsView_enabled = InputManager.Instance._vehicleCamMode;
			}
			else if((drivingMode && InputManager.Instance._inputRotationX > 0.1f) || (drivingMode && InputManager.Instance._inputRotationX < -0.1f))
			{
				// Yawing while driving cancels any zoom request.
				_zoomFpsView_enabled = false;
				
				rotYCorrection += (InputManager.Instance._inputRotationX * rotationSpeed) * Time.smoothDeltaTime;
				rotYCorrection = Mathf.Clamp(rotYCorrection, -80, 80);
				
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);
			}
			else
			{
				rotYCorrection = Mathf.Lerp(rotYCorrection, 0, 2 * Time.deltaTime);
				_cameraTransform.localRotation = Quaternion.Euler(rotXCorrection, rotYCorrection, 0);

				_zoomFpsView_enabled = InputManager.Instance._vehicleCamMode;
			}
		}
	}
	
	// ============================================ CAM TPS

	private void Handle_CamTPS () {
		
		// Third-person follow. It runs only with tpsMode set, fpsMode clear and _myTarget present.
		// Normal following either copies the chopper camera point or sits behind tpsTarget.
		// Cutscene following damps yaw and height toward the target and looks at it.
		if (_winchToCam) 
		{
			return;
		}
		
		if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode  || _missionCutScene || PlayerHUD.Instance._missionRnd_pauseMsg) 
		{
			return;
		}
		
		if (_myTarget == null || fpsMode || !tpsMode) 
		{
			return;
		}
		
		// normal state
		if (keepFollowing && !cutSceneFollowing)
		{
			if(tpsTarget == null)
			{
				return;
			}
			
			_zoomFpsView_enabled = false;
			
			// with chopper
			if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper || PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger)
			{
				// In a chopper, tpsTarget is the chopper camera point chosen by _SetTPSTarget, so
				// the rig copies that point directly.
				transform.position = tpsTarget.position;
				transform.rotation = tpsTarget.rotation;
			}
			else
			{
				y -= InputManager.Instance._inputRotationY * ySpeed * 0.02f;
				y = yMinLimit;
				
				// The rig sits tpsDistance behind along the target's heading, tilted by y, then is
				// raised by tpsHeight. With y -20, distance 2.5 and height 0.5, the offset is
				// about 2.35 back and 0.36 below the target pivot, looking 20° up.
				Quaternion rotation = Quaternion.Euler(y, tpsTarget.rotation.eulerAngles.y, 0);
				Vector3 position = rotation * new Vector3(0.0f, 0.0f, -tpsDistance) + tpsTarget.position + new Vector3(0.0f, tpsHeight, 0.0f);
				
				transform.rotation = rotation;
				transform.position = position;	
			}		
		}
		// cutscene mode
		else if (keepFollowing && cutSceneFollowing)
		{
			if(tpsTarget == null)
			{
				return;
			}
			
			// Calculate the current rotation angles
			wantedRotationAngle = tpsTarget.eulerAngles.y;;
			// The height goal is the target's height plus tpsHeight, and the yaw goal is the
			// target's heading.
			wantedHeight = tpsTarget.position.y + tpsHeight;
			
			// Starting from the camera's current yaw and height lets the damping carry across
			// frames without extra stored state.
			currentRotationAngle = transform.eulerAngles.y;
			currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, tpsRotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, tpsHeightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = tpsTarget.position;
			// Steps back tpsDistance along the damped heading. For example, a heading of 90° puts
			// the camera 2.5 units toward -x of the target.
			transform.position -= currentRotation * Vector3.forward * tpsDistance;
			
			// Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			
			// Always look at the target
			transform.LookAt (tpsTarget);
		}
		
	}
	
	// ============================================ DRIVING CAM
	
	private void Handle_DrivingFPSAndTPS (){
		
		// Turns the driving view-select inputs into mode flags. If several inputs are set in one
		// frame, each matching block runs in turn and a later block overrides earlier flags.
		// Changes take effect in this frame's later handlers.
		if (_winchToCam) 
		{
			return;
		}
		
		if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode  || _missionCutScene || PlayerHUD.Instance._missionRnd_pauseMsg) 
		{
			return;
		}
		
		// driving mode - INPUT PLAYER SELECTION
		if (drivingMode) 
		{
			// FPS MODE 
			if (InputManager.Instance._fpsMode)
			{
				fpsMode = true;
				tpsMode = false;
				
				// stop orbit cam
				_OrbitCam_Toogle(false, null);
				// _SetCamForChopper re-parents the rig for chopper FPS and turns off the
				// flashlight. _SetTPSTarget picks the follow point for the current vehicle.
				_SetCamForChopper();
				_SetTPSTarget();
			}
			
			// TPS MODE
			if (InputManager.Instance._tpsMode)
			{
				fpsMode = false;
				tpsMode = true;
				
				// Resumes following in case _StopCamFollowing_TPS cleared it.
				keepFollowing = true;

				// stop orbit cam
				_OrbitCam_Toogle(false, null);
				// reset cam rotation
				_cameraTransform.localRotation = Quaternion.Euler(0,   0,   0);
				_SetCamForChopper();
				_SetTPSTarget();
			}


			// ORBIT CAM
			if(InputManager.Instance._orbitCamMode)
			{
				fpsMode = false;
				tpsMode = false;

				// reset cam rotation
				_cameraTransform.localRotation = Quaternion.Euler(0,   0,   0);

				
				// Orbit centres on the player's transform. FPS and TPS step aside because both
				// flags are now clear.
				_OrbitCam_Toogle(true, PlayerController.Instance.transform);

				_SetTPSTarget();
			}
		}
		
	}

	/// <summary>
	/// Maps vehicle type to a TPS anchor. Carts share their towing vehicle's point, both chopper
	/// seats share the chopper camera point, and any other type falls back to the tracked-vehicle
	/// point.
	/// </summary>
	private void _SetTPSTarget()
	{
		if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.atv) {
			tpsTarget = PlayerController.Instance._camTps_ATVPosition;
		} else if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.atvCart) {
			tpsTarget = PlayerController.Instance._camTps_ATVPosition;
		}  else if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobile) {
			tpsTarget = PlayerController.Instance._camTps_SnowMobilePosition;
		}  else if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobileCart) {
			tpsTarget = PlayerController.Instance._camTps_SnowMobilePosition;
		} else if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.tracked) {
			tpsTarget = PlayerController.Instance._camTps_TrackedPosition;
		} else if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper || PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger) {
			tpsTarget = VehicleChopper.Instance._camPosition;
		} else {
			tpsTarget = PlayerController.Instance._camTps_TrackedPosition;
		}
	}
	
	// ============================================ Winch

	public bool _getWinchToCam
	{
		get { return _winchToCam; }
	}
	
	/// <summary>
	/// Places the rig on the winch target and aims it at chopper back seat 1. The FPS, TPS, driving
	/// and zoom handlers return early while _winchToCam is set, but orbit does not check it.
	/// </summary>
	void Handle_WinchCam () {
		
		if (!_winchToCam || _winchTarget == null) 
		{
			return;
		}
		
		transform.position =  _winchTarget.position;
		
		transform.LookAt(VehicleChopper.Instance._getBackSeatPosition(1));
	}
	
	// ============================================ Orbit Cam
	
	void Handle_OrbitCam(){
		
		if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode  || _missionCutScene) 
		{
			return;
		}
		
		// driving mode - INPUT PLAYER SELECTION
		if (drivingMode == false) {
			return;
		}
		
		if(_orbitCamActivated == false)
		{
			return;
		}
		
		// Input is scaled by speed * 0.02 per frame, not per second. With ySpeed 120 and full
		// input, y moves 2.4° per frame before clamping to yMinLimit..yMaxLimit. The camera then
		// sits distance units back from the target along that rotation.
		if(_camOrbitTarget != null)
		{
			 
			x -= InputManager.Instance._inputRotationX * xSpeed * 0.02f;
			y += InputManager.Instance._inputRotationY  * ySpeed * 0.02f;
			y = ClampAngle (y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + _camOrbitTarget.position;
			
			transform.rotation = rotation;
			transform.position = position;
				
		}
	}
	
	// ============================================ Zoom-In Zoom-Out Field Of View
	
	private void _Handle_FpsZoomView()
	{
		// Eases Camera.main's field of view toward the zoom or normal value and snaps to the goal
		// on passing it. Each branch only moves one way, so a value below the zoom goal is left
		// alone. Skipping while _usingBinoculars is set keeps the binocular value from being
		// pulled back.
		if (_winchToCam) 
		{
			return;
		}
		
		if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode  || _missionCutScene) 
		{
			return;
		}
		
		if (_myTarget == null || fpsMode == false) 
		{
			return;
		}
		
		if (drivingMode)
		{
			return;
		}
		
		if (PlayerController.Instance._usingBinoculars) 
		{
			return;
		}
		
		if (_zoomFpsView_enabled)
		{
			if(Camera.main.fieldOfView > _fieldOfView_zoomFps)
			{
				Camera.main.fieldOfView -= (Time.deltaTime * _fieldOfView_speedChange);
				
				// Clamping to the goal stops a large frame step from overshooting. For example, 56
				// minus a step of 2 lands on 55, not 54.
				if(Camera.main.fieldOfView <= _fieldOfView_zoomFps)
				{
					Camera.main.fieldOfView = _fieldOfView_zoomFps;
				}
			}
		} 
		else // normal mode
		{
			if(Camera.main.fieldOfView < _fieldOfView_normal)
			{
				Camera.main.fieldOfView += (Time.deltaTime * _fieldOfView_speedChange);
				
				if(Camera.main.fieldOfView >= _fieldOfView_normal)
				{
					Camera.main.fieldOfView = _fieldOfView_normal;
				}
			}
		}
		
	}
	
	
	// ==============================================  SHOT CAMWORK
	
	public void _ShotPistol_ChangeCamera(Transform target)
	{
		DebugManager.Log(debugTitle+"Camera vai seguir tiro de pistola "+Time.time);
		
		// Starts tracking for 3 seconds. A repeat call restarts the countdown.
		_autoKillFollowObj = target;
		_loseTargetTimer = 3;
	}
	
	private void _Handle_ShotCamera()
	{
		// Aims Camera.main at the object each frame while time remains, skipping the aim if the
		// object is gone. When the timer reaches zero it calls _ShotPistol_Finish.
		if(_loseTargetTimer > 0)
		{
			// follow target
			if(_autoKillFollowObj != null)
			{
				Camera.main.transform.LookAt(_autoKillFollowObj);
			}

			_loseTargetTimer -= Time.deltaTime;
			
			// acabou
			if(_loseTargetTimer <= 0)
			{
				_ShotPistol_Finish();
			}
		}
	}
	
	private void _ShotPistol_Finish()
	{
		// vai parar de seguir, entao reseta valores
		_autoKillFollowObj = null;
		_loseTargetTimer = 0;
		
		// Drops the look-at by zeroing Camera.main's local rotation.
		Camera.main.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		DebugManager.Log (debugTitle + "Camera PAROU DE SEGUIR tiro de pistola (cam POS: "+Camera.main.transform.localPosition +")"+ Time.time);
	}
	
	// ============================================ CAM POSITIONS AND RANDOM
	
	private void _OrbitCam_Setup()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}
	
	/// <summary>
	/// Wraps by one turn only when the angle is beyond ±360, then clamps. With limits -20..80, 400
	/// becomes 40, and -380 becomes -20.
	/// </summary>
	private float ClampAngle (float angle, float min, float max) {
		
		if (angle < -360) {
			angle += 360;
		}
		
		if (angle > 360) {
			angle -= 360;
		}
		
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Disabling leaves _camOrbitTarget as it was. Enabling with null turns orbit on, but
	/// Handle_OrbitCam does nothing until a target exists.
	/// </summary>
	public void _OrbitCam_Toogle(bool startCam, Transform newTarget = null)
	{
		DebugManager.Log(debugTitle+"ORBIT CAM: "+startCam);
		
		if (startCam) {
			_camOrbitTarget = newTarget;
		} 
		
		// start cam
		_orbitCamActivated = startCam;
	}

	
	/// <summary>
	/// Detaches the rig so it moves in world space, then selects on-foot FPS. _SetCamForChopper
	/// re-parents it only if the player's vehicle type is a chopper.
	/// </summary>
	public void _SetForCam_FPS(Transform newTarget){
		
		DebugManager.Log(debugTitle+"setou camera para FPS");
		
		transform.parent = null;
		
		_myTarget = newTarget;
		
		fpsMode = true;
		drivingMode = false;
		tpsMode = false;
		
		// stop orbit cam
		_OrbitCam_Toogle (false, null);
		_SetCamForChopper();
	}
	
	/// <summary>
	/// The given transform serves both as the gate target and as the TPS follow point.
	/// </summary>
	public void _SetForCam_TPS(Transform newTarget){

		DebugManager.Log(debugTitle+"setou camera para TPS");

		transform.parent = null;
		
		_myTarget = newTarget;
		
		fpsMode = false;
		drivingMode = false;
		tpsMode = true;
		
		tpsTarget = newTarget;
		keepFollowing = true;
		
		// stop orbit cam
		_OrbitCam_Toogle (false, null);
		_SetCamForChopper();
	}
	
	/// <summary>
	/// Holds the rig still for a scripted shot. With no _myTarget and all mode flags clear, the
	/// FPS, TPS and driving handlers stop moving it. A non-null newTarget supplies the starting
	/// pose.
	/// </summary>
	public void _SetCamForCutScenes(Transform newTarget = null){
		
		DebugManager.Log(debugTitle+"setou camera para Cutscenes");

		transform.parent = null;
		
		if (newTarget != null) 
		{
			_myTarget = null;
			transform.position = newTarget.position;
			transform.rotation = newTarget.rotation;
		}
		else 
		{
			_myTarget = null;
		}
		
		fpsMode = false;
		drivingMode = false;
		tpsMode = false;
		
		cutSceneFollowing = false;

		// reset cam rotation
		_cameraTransform.localRotation = Quaternion.identity;

		_FlashLight_TurnOFF();
	}
	
	public void _SetCamForDriving_FPS(Transform newTarget){
		
		_myTarget = newTarget;
		
		fpsMode = true;
		drivingMode = true;
		tpsMode = false;

		// The parent is cleared first so _SetCamForChopper can re-parent the rig to the chopper
		// seat point in FPS.
		transform.parent = null;

		// reset cam rotation
		_cameraTransform.localRotation = Quaternion.identity;

		_SetCamForChopper();
		_FlashLight_TurnOFF();
	}
	
	/// <summary>
	/// tpsTarget is not set here. It keeps its old value until a driving view input calls
	/// _SetTPSTarget.
	/// </summary>
	public void _SetCamForDriving_TPS(Transform newTarget){
		
		_myTarget = newTarget;
		
		fpsMode = false;
		drivingMode = true;
		tpsMode = true;
		
		keepFollowing = true;
		cutSceneFollowing = false;

		// reset cam rotation
		_cameraTransform.localRotation = Quaternion.identity;

		_SetCamForChopper();
		_FlashLight_TurnOFF();
	}

	public void _StopCamFollowing_TPS()
	{
		keepFollowing = false;
	}

	public void _StopCamFollowing_TPS_Delayed(float delayTimer)
	{
		// Invoke looks the method up by its name string, so renaming _StopCamFollowing_TPS breaks
		// this delay.
		Invoke("_StopCamFollowing_TPS",delayTimer);
	}
	
	public void _SetTPSFollowingForCutScene(){
		
		DebugManager.Log(debugTitle+"setou camera cutSceneFollowing");

		cutSceneFollowing = true;
		_FlashLight_TurnOFF();
	}
	
	/// <summary>
	/// For a chopper in FPS, parents the rig to camFpsPositions[1] with a fixed local rotation and
	/// resets the look offset, so that array needs at least two entries. In TPS it detaches the
	/// rig. Other vehicles only get the flashlight turned off.
	/// </summary>
	private void _SetCamForChopper(){
		
		// CHOPPER
		if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper || PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger)
		{
			if (fpsMode) 
			{
				transform.position = PlayerController.Instance.camFpsPositions[1].position;
				transform.parent = PlayerController.Instance.camFpsPositions[1];
				
				transform.localRotation = Quaternion.Euler(270,   90,   0);
				_cameraTransform.localRotation = Quaternion.Euler(0,   0,   0);
			}
			else // TPS CAM
			{
				transform.parent = null;
			}
		}
		
		_FlashLight_TurnOFF();
	}
	
	public void _SetCamForMissionCutScene(){
		
		DebugManager.Log(debugTitle+"setou camera para Mission Cutscenes");
		
		_cameraTransform.localRotation = Quaternion.identity;
		
		// While this flag is set, the FPS, TPS, driving, orbit and zoom handlers all return early.
		_missionCutScene = true;
		
		_FlashLight_TurnOFF();
	}
	
	public void _STOPCamForMissionCutScene(Transform lastTarget = null){
		
		DebugManager.Log(debugTitle+"PAROU camera para Mission Cutscenes");
		
		_missionCutScene = false;
		
		if (lastTarget != null) 
		{
			// Optionally turns the inner camera to face lastTarget before the mode handlers
			// resume.
			_cameraTransform.LookAt(lastTarget);
		}
	}
	
	public void _ZoomIn_FieldOfView(){
		// Sets the value at once, with no easing.
		Camera.main.fieldOfView = _fieldOfView_binoculars;
	}
	
	public void _ZoomOut_FieldOfView(){
		Camera.main.fieldOfView = _fieldOfView_normal;
	}
	
	public void _Winch_SetToFollow(Transform targetW){
		
		DebugManager.Log(debugTitle+"Começou a seguir winch");
		_winchToCam = true;
		_winchTarget = targetW;
	}
	
	public void _Winch_Stop(){
		DebugManager.Log(debugTitle+"Parou e seguir winch");
		_winchToCam = false;
		_winchTarget = null;
	}
	
	public void _FlashLight_TurnON(){
		
		_playerFlashLight.SetActive(true);
	}
	
	public void _FlashLight_TurnOFF(){
		
		_playerFlashLight.SetActive(false);
	}
	
	public void _FlashLight_Toogle(){

		// Flips based on the object's own active flag, not on whether it is active in the
		// hierarchy.
		_playerFlashLight.SetActive(!_playerFlashLight.activeSelf);
	}
	
	public void _ChangeRotationSpeed(float sens)
	{
		// rotationSpeed scales FPS pitch and yaw input.
		rotationSpeed = sens;
	}
	
	// ================================================= FIXED TARGET CAMERA SETUP
	
	void _Handle_FixedTargetCam()
	{
		if(_fixedTarget_playerTarget == null)
		{
			return;
		}
		
		// The rig turns with Slerp at a fraction of 10 * deltaTime, about 17% of the remaining
		// angle per frame at 60 fps. Within 0.1 units of the target it stops turning, so
		// LookRotation never gets a near-zero direction.
		Vector3 directionLook = _fixedTarget_playerTarget.position - transform.position;
		
		if (directionLook.magnitude < 0.1f)
			return;
		
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(directionLook), 10 * Time.deltaTime);
	}

	public void _FixedTarget_SetTarget(_TeamMateID targetID)
	{
		DebugManager.Log(debugTitle+"SETANDO ALVO FIXO em "+targetID + ", " + Time.time);
		
		// Resets the inner look offset, then picks the look target. Teammate and dog IDs index
		// teamMatesInMission slots 0 to 4. An ID matching no branch keeps the previous target.
		_cameraTransform.localRotation = Quaternion.identity;
		
		_fixedTargetOn = true;
		
		if (targetID == _TeamMateID.snowMobile) {
			
			_fixedTarget_playerTarget = VehicleSnowMobile.Instance._lookLockTargetPlayer;
			
		} else if (targetID == _TeamMateID.snowMobileCart) {
			
			_fixedTarget_playerTarget = VehicleCartSnow.Instance._lookLockTargetPlayer;
			
		} else if (targetID == _TeamMateID.atv) {

			_fixedTarget_playerTarget = VehicleATV.Instance._lookLockTargetPlayer;

		} else if (targetID == _TeamMateID.atvCart) {

			_fixedTarget_playerTarget = VehicleCart.Instance._lookLockTargetPlayer;
		} else if (targetID == _TeamMateID.tracker) {
			
			_fixedTarget_playerTarget = VehicleTracked.Instance._lookLockTargetPlayer;
			
		} else if (targetID == _TeamMateID.chopper) {
			
			_fixedTarget_playerTarget = VehicleChopper.Instance._lookLockTargetPlayer;
		} else if (targetID == _TeamMateID.chopperInjuredNpcPos) {
			
			_fixedTarget_playerTarget = VehicleChopper.Instance._getInjuredPosition;
		} 
		
		else if (targetID == _TeamMateID.teamMate1_Peter) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.teamMatesInMission[0].transform;
		} else if (targetID == _TeamMateID.teamMate2_Karl) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.teamMatesInMission[1].transform;
		} else if (targetID == _TeamMateID.teamMate3_Sepp) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.teamMatesInMission[2].transform;
		} else if (targetID == _TeamMateID.dog1) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.teamMatesInMission[3].transform;
		} else if (targetID == _TeamMateID.dog2) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.teamMatesInMission[4].transform;
		} else if (targetID == _TeamMateID.injuredNpc) {
			
			_fixedTarget_playerTarget = MissionBehavior.Instance.injuredNpcsInMission[0].transform;
		} 
		
		else if (targetID == _TeamMateID.chopperRopeWinchDown) {
			
			_fixedTarget_playerTarget = VehicleChopperCutScene.Instance._winchLockCam;
		} else if (targetID == _TeamMateID.strecherOnScene) {
			
			_fixedTarget_playerTarget = NpcStretcher.Instance._lookLockTargetPlayer;
		}
		
	}
	
	public void _FixedTarget_Stop()
	{
		_cameraTransform.localRotation = Quaternion.identity;
		
		// Returns control to LateUpdate's mode handlers.
		_fixedTargetOn = false;
		
		_fixedTarget_playerTarget = null;
	}
	
}
