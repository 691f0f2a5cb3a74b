/*
 * Polls the Rewired player every frame, passes stick axes through a dead zone, and caches button
 * states and toggles in fields. Gameplay code reads them through the underscore properties, which
 * return zero or false while time is stopped, while a FadeScene exists, or for the rest of the
 * frame in which play resumes. One instance lives across scene loads, and later copies destroy
 * themselves in Awake. The shoulder buttons cycle the camera mode through the CamMode setter,
 * whose upper limit depends on cheat mode and on whether the player is driving a chopper.
 */
using UnityEngine;
using System.Collections;

public class InputManager : MonoBehaviour {

	private int playerId = 0;
	/// <summary>
	/// Static so other code can reach the Rewired player without the instance; only the first
	/// InputManager to wake assigns it.
	/// </summary>
	public static Rewired.Player player;

	static InputManager instance;
	public static InputManager Instance{
		get{
			return instance;
		}
	}
	
	[SerializeField]private float mouseRotation;
	
	[SerializeField]float inputVertical = 0;
	[SerializeField]float inputHorizontal = 0;
	[SerializeField]float inputRotationX = 0;
	[SerializeField]float inputRotationY = 0;
	[SerializeField]bool escapeKey = false;
	
	bool fpsMode;
	bool tpsMode = false;
	bool orbitCamMode = false;
	
	[SerializeField]bool zoom = false;

	[SerializeField]bool run = false;
	[SerializeField]bool jump = false;
	[SerializeField]bool action = false;
	[SerializeField]bool layDown = false;
	[SerializeField]bool sneak = false;
	[SerializeField]bool vehiclebreak = false;
	[SerializeField]bool vehicleinteraction = false;
	
	/// <summary>
	/// One flag per inventory slot; _RESET recreates the array with ten false entries.
	/// </summary>
	bool[] inputInventory;
	
	bool inputRadio = false;
	bool inputBinoculars = false;
	float inputScrollItens = 0;
	bool vehicleCamMode = false;
	bool vehicleInteract;
	bool vehicleEngineTrigger;
	bool vehicleHorn;
	bool vehicleLights;
	bool vehicleSignalLight;
	bool vehicleSiren;
	bool vehicleFeatureTrigger;
	bool vehicleFixPosition;
	
	[SerializeField]float inputChopperSides = 0.0f;
	[SerializeField]float inputChopperNose = 0.0f;
	public bool _inputChopperStabilize = false;
	
	private int CamMode 
	{
		get{return _CamMode;}
		// Wraps the mode into the range from 1 to the vehicle limit. Debug cheat mode keeps the
		// limit at 3; otherwise, driving a chopper lowers it to 2. With a limit of 3, mode 3 plus
		// one gives 4, which wraps to 1, and mode 1 minus one gives 0, which wraps to 3. With a
		// limit of 2 the third mode is skipped.
		set
		{  
			_CamMode = value;

			
			int normalCamMode = 1;
			int maxCamMode = 3;
			
			if(CheatSystem.instance != null &&
				CheatSystem.instance.GetMode() == CheatSystem.Modes.Debug){
				maxCamMode = 3;
			}
			else if(PlayerController.Instance != null){
				if(
					PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper &&
					PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving){
					maxCamMode = 2;
				}
			}
			
			if(_CamMode < normalCamMode){
				_CamMode = maxCamMode;
			}
			if(_CamMode > maxCamMode){
				_CamMode = normalCamMode;
			}
		}
	}
	private int _CamMode = 1;
		
	public Vector2 Distance = new Vector2(200,200);	
	
	void Awake(){
		// Keeps only the first instance; a duplicate destroys its whole GameObject before it
		// touches the static player.
		if (instance != null){
			Destroy(gameObject);
			return;
		}

		player = Rewired.ReInput.players.GetPlayer(playerId);
		
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		_RESET();
	}
	
	// Update is called once per frame
	void Update () {
		Handle_Inputs();
	}
	
	/// <summary>
	/// Clears the toggled states (run, sneak, lay down, chopper stabilize) and empties the
	/// inventory flags. Awake calls it once, and MainManager._ResetGame calls it after reloading a
	/// level.
	/// </summary>
	public void _RESET(){
		inputInventory = new bool[10];
		for(int i = 0; i < inputInventory.Length; i++){
			inputInventory[i] = false;
		}
		run = false;
		sneak = false;
		layDown = false;
		_inputChopperStabilize = false;
	}
	
	/// <summary>
	/// Dead zone: values strictly between -0.25 and 0.25 become 0, and other values pass through
	/// unchanged. So 0.2 gives 0, while 0.25 and -0.3 are kept.
	/// </summary>
	float CheckMinValues(float axis){
		const float limitMinValue = 0.25f;
		float value = axis;
		if(
			value < limitMinValue && 
			value > -limitMinValue)
			value = 0;
		return value;
	}
	
	void Handle_Inputs (){
		inputVertical 			= CheckMinValues(player.GetAxis ("Left Stick Y"));
		inputHorizontal 		= CheckMinValues(player.GetAxis ("Left Stick X"));
		inputRotationX 			= CheckMinValues(player.GetAxis ("Right Stick X"));
		inputRotationY 			= CheckMinValues(player.GetAxis ("Right Stick Y"));
		// Exposed through _escapeKey without the pause filter, so the pause button still registers
		// while other input is muted.
		escapeKey 				= player.GetButtonDown("Pause");
		
		// The same shoulder presses also drive inputScrollItens below, so one press changes the
		// camera mode and scrolls items in the same frame.
		if(player.GetButtonDown ("Left Shoulder")){
			CamMode -=1;
		}
		if(player.GetButtonDown ("Right Shoulder")){
			CamMode +=1;
		}
		// Runs every frame, so the three mode flags always match CamMode after any wrap.
		if(CamMode == 1){
			fpsMode = true;
			tpsMode = false;
			orbitCamMode = false;
		}
		if(CamMode == 2){
			fpsMode = false;
			tpsMode = true;
			orbitCamMode = false;
		}
		if(CamMode == 3){
			fpsMode = false;
			tpsMode = false;
			orbitCamMode = true;
		}
		
		zoom 					= player.GetButtonDown ("Button2");
		// Button3 flips run on each press, and the same press also sets vehicleEngineTrigger
		// below.
		if(player.GetButtonDown ("Button3")){
			run = !run;
		}
		
		// Button0 feeds several actions at once: a press sets jump and action and toggles chopper
		// stabilize, and holding it keeps the brake on.
		jump 					= player.GetButtonDown ("Button0");
		vehiclebreak 			= player.GetButton("Button0");
		action 					= player.GetButtonDown ("Button0");
		vehicleinteraction 		= player.GetButtonDown("Button1");
		
		// The mouse wheel and the shoulder buttons are merged into -1, 0 or 1. The positive
		// direction wins when both occur in one frame.
		if(Input.GetAxis ("Mouse ScrollWheel") > 0 || player.GetButtonDown ("Right Shoulder"))
			inputScrollItens = 1;
		else if(Input.GetAxis ("Mouse ScrollWheel") < 0 || player.GetButtonDown ("Left Shoulder"))
			inputScrollItens = -1;
		else inputScrollItens = 0;
		
		// Holding Button2 sets the vehicle camera mode, and pressing it also sets zoom and the
		// horn.
		vehicleCamMode 			= player.GetButton ("Button2");
		vehicleInteract 		= player.GetButtonDown ("Button1");

		vehicleEngineTrigger 	= player.GetButtonDown ("Button3");
		vehicleHorn				= player.GetButtonDown ("Button2");
		vehicleLights			= player.GetButtonDown ("DPad-Up");
		vehicleSignalLight		= player.GetButtonDown ("DPad-Right");
		vehicleSiren			= player.GetButtonDown ("DPad-Left");
		vehicleFeatureTrigger	= player.GetButtonDown ("DPad-Down");
		
		if(player.GetButtonDown ("Button0"))
			_inputChopperStabilize = !_inputChopperStabilize;
		
		vehicleFixPosition		= player.GetButtonDown ("BackButton");
	}
	
	public void _ShowMousePointer(){
	}
	public void _ShowMouseAndUnLock(){
		Cursor.visible = true;
		_UnLockMouse();
	}
	public void _HideMouse(){
		Cursor.visible = false;
	}
	public void _ToogleMousePointer(){
	}
	public void _LockMouse(){
		Screen.lockCursor = true;
	}
	/// <summary>
	/// Screen.lockCursor is Unity's older cursor lock flag; setting it to false releases the
	/// cursor.
	/// </summary>
	public void _UnLockMouse(){
		Screen.lockCursor = false;
	}
	public void _ChangeMouseMode(){
		Screen.lockCursor = !Screen.lockCursor;
	}
	
	/// <summary>
	/// Returns the mouse offset from the start point, divided by Distance and clamped to -1..1 on
	/// each axis. With Distance.x at 200, a cursor 100 pixels right of startX gives 0.5, and 300
	/// pixels gives 1.
	/// </summary>
	public Vector2 _GetMouseMotion(float startX,float startY){
		Vector2 newPos = new Vector2(
			(Input.mousePosition.x - startX)/Distance.x, 
			(Input.mousePosition.y - startY)/Distance.y
		);
		newPos.x = Mathf.Clamp(newPos.x,-1,1);
		newPos.y = Mathf.Clamp(newPos.y,-1,1);
		return newPos;
	}
	
	/// <summary>
	/// A static latch shared by every reader; once set, it stays set until AllowInputDelayed clears
	/// it.
	/// </summary>
	static bool _gamePaused = false;
	/// <summary>
	/// Waits until the end of the current frame and clears the latch only if time is still running,
	/// so input stays muted for the rest of the frame in which the game resumed.
	/// </summary>
	IEnumerator AllowInputDelayed(){
		
		yield return new WaitForEndOfFrame();
		
		if(Time.timeScale != 0)
			_gamePaused = false;
	}
	
	/// <summary>
	/// Sets the latch whenever time is stopped or a FadeScene instance exists. When time runs again
	/// with the latch still set, it starts AllowInputDelayed but still reports paused for this
	/// read. While a FadeScene exists, every read sets the latch again, so input stays muted until
	/// the fade object is gone.
	/// </summary>
	bool _gamepaused{
		get{
			
			bool result = false;
			
			if(Time.timeScale == 0 || 
				_gamePaused == true ||
				FadeScene.Instance != null){
				_gamePaused = true;
				result = true;
			}
			
			if(Time.timeScale != 0 &&
				_gamePaused == true){
				StartCoroutine(AllowInputDelayed());
			}
			
			
			return result;
			
		}
	}
	
	public float _inputVertical{
		get{
			if(!_gamepaused)
				return inputVertical;
			else
				return 0;
		}
	}
	public float _inputHorizontal{
		get{
			if(!_gamepaused)
				return inputHorizontal;
			else
				return 0;
		}
	}
	
	public float _inputRotationX{
		get{
			if(!_gamepaused)
				return inputRotationX;
			else
				return 0;
		}
	}
	public float _inputRotationY{
		get{
			if(!_gamepaused)
				return inputRotationY;
			else
				return 0;
		}
	}

	public bool _escapeKey{
		get{	return escapeKey;}
	}
	
	public bool _fpsMode{
		get{
			if(!_gamepaused)
				return fpsMode;
			else
				return false;
		}
	}
	public bool _tpsMode{
		get{
			if(!_gamepaused)
				return tpsMode;
			else
				return false;
		}
	}
	public bool _orbitCamMode{
		get{
			if(!_gamepaused)
				return orbitCamMode;
			else
				return false;
		}
	}
	
	public bool _zoom{
		get{
			if(!_gamepaused)
				return zoom;
			else
				return false;
		}
	}

	
	public bool _run{
		get{
			if(!_gamepaused)
				return run;
			else
				return false;
		}
	}
	public bool _jump{
		get{
			if(!_gamepaused)
				return jump;
			else
				return false;
		}
	}
	public bool _break{
		get{
			if(!_gamepaused)
				return vehiclebreak;
			else
				return false;
		}
	}
	public bool _action{
		get{
			if(!_gamepaused)
				return action;
			else
				return false;
		}
	}	
	public bool _layDown{
		get{
			if(!_gamepaused)
				return layDown;
			else
				return false;
		}
	}	
	public bool _sneak{
		get{
			if(!_gamepaused)
				return sneak;
			else
				return false;
		}
	}
	
	public bool _vehicleinteraction{
		get{
			if(!_gamepaused)
				return vehicleinteraction;
			else
				return false;
		}
	}
	
	/// <summary>
	/// Returned without the pause filter and as the stored array itself, so a caller that changes
	/// its entries changes the stored flags.
	/// </summary>
	public bool[] _inputInventory{
		get{			
			return inputInventory;			
		}
	}
	
	public bool _inputRadio{
		get{
			if(!_gamepaused)
				return inputRadio;
			else
				return false;
		}
	}
	public bool _inputBinoculars{
		get{
			if(!_gamepaused)
				return inputBinoculars;
			else
				return false;
		}
	}
	public float _inputScrollItens{
		get{
			if(!_gamepaused)
				return inputScrollItens;
			else
				return 0;
		}
	}
	public bool _vehicleCamMode{
		get{
			if(!_gamepaused)
				return vehicleCamMode;
			else
				return false;
		}
	}
	
	public bool _vehicleInteract{
		get{
			if(!_gamepaused)
				return vehicleInteract;
			else
				return false;
		}
	}
	
	public bool _vehicleEngineTrigger{
		get{
			if(!_gamepaused)
				return vehicleEngineTrigger;
			else
				return false;
		}
	}
	
	public bool _vehicleHorn{
		get{
			if(!_gamepaused)
				return vehicleHorn;
			else
				return false;
		}
	}
		
	public bool _vehicleLights{
		get{
			if(!_gamepaused)
				return vehicleLights;
			else
				return false;
		}
	}	
		
	public bool _vehicleSignalLight{
		get{
			if(!_gamepaused)
				return vehicleSignalLight;
			else
				return false;
		}
	}
		
	public bool _vehicleSiren{
		get{
			if(!_gamepaused)
				return vehicleSiren;
			else
				return false;
		}
	}
	
	public bool _vehicleFeatureTrigger{
		get{
			if(!_gamepaused)
				return vehicleFeatureTrigger;
			else
				return false;
		}
	}		
	
	public bool _vehicleFixPosition{
		get{
			if(!_gamepaused)
				return vehicleFixPosition;
			else
				return false;
		}
	}
	
	public float _inputChopperSides{
		get{
			if(!_gamepaused)
				return inputChopperSides;
			else
				return 0;
		}
	}
	
	public float _inputChopperNose{
		get{
			if(!_gamepaused)
				return inputChopperNose;
			else
				return 0;
		}
	}
	
}
