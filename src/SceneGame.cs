using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using SaveManagerPro;

#if UNITY_WEBGL
using System.Runtime.InteropServices;
#endif

public class SceneGame : MonoBehaviour {
	
	// singleton
	private static SceneGame instance;
	public static SceneGame Instance {
		get {
			return instance;
		}
	}
	
	public bool _testScene;
	
	private string debugTitle = "SceneGame: ";
	[SerializeField]
	private Camera mainMenuCamera;
    [SerializeField]
	private GameObject gameCamera;
	[SerializeField]
	private GameState gameState;
	public float clickTimer = 1f;
	private int profileIdChoosen = -1;
	[SerializeField]
	private int profileMaxChars = 15;
    private int profileToDeleteID = -1;
	
	// to START A MISSION
	public int _missionToStartNext;
	public GameObject _missionMarkerPrefab;
    [SerializeField]
    private List<GameObject> missionsObjs;
	
	// to HANDLE THE HINT SYMBOLS
	public Texture2D[] _hintSignalSymbolsOn;
	public Texture2D[] _hintSignalSymbolsOff;
	public Texture2D[] _hintSymbolForItems;
	
	// MAIN MENU
	[SerializeField]
	private GameObject mainMenu;
	[SerializeField]
	private AnimationController animationControllerMainMenu;

	// PAUSE MENU
	[SerializeField]
	private GameObject pauseMenu;
	
	// MASTER BACKGROUND
	[SerializeField]
	private GameObject bgMaster;
	
	// GLOBAL
	private float currentClickTimer = 0;
	[SerializeField]
	private Texture2D texForBtnSelected;
	[SerializeField]
	private Texture2D texForBtnOnNormal;
	[SerializeField]
	private Renderer[] buttonsRenderers;
	[SerializeField]
	private Material[] matsForTextFields;
    public float _vehicleResetExtraHeight = 3f;
	
	// MAIN MENU BUTTONS
	[SerializeField]
	private Transform menuPosIn, menuPosOut;
	[SerializeField]
	private GameObject[] menusScreens;

    
	
	// MENU PROFILE
	[SerializeField]
	private TextMesh[] profileEmptyUser_textField;
	[SerializeField]
	private GameObject[] profileEmptyUser_obj;
	[SerializeField]
	private TextMesh[] profileCreatedUser_textField;
	[SerializeField]
	private GameObject[] profileCreatedUser_obj;
    [SerializeField]
    private GameObject[] profileCreatedUser_btnDelete;
	[SerializeField]
	private TextMesh[] profileNewUser_textField;
	[SerializeField]
	private GameObject[] profileNewUser_obj;
	[SerializeField]
	private GameObject[] profileNewUser_saveButton;
	private bool creatingNewProfile = false;
	private TextMesh profileTextMeshChoosen;
	int iProfile = 1;
	private bool firstLetterProfile;
    [SerializeField]
    private GameObject profileDeleteWindow;
	
	// MENU OPTIONS
	[SerializeField]
	private TextMesh textResolution;
	[SerializeField]
	private TextMesh textGraphics;
	[SerializeField]
	private TextMesh textFullScreen;
	[SerializeField]
	private TextMesh textVolume;
	[SerializeField]
	private TextMesh textCameraFX;
	
	// MENU HELP
	[SerializeField]
	private GameObject[] _helpMenu_languages;
	[SerializeField]
	private int _helpPageNumber;
	[SerializeField]
	private GameObject[] _helpPages_en;
	[SerializeField]
	private GameObject[] _helpPages_de;
	
	// MENU LOAD
	[SerializeField]
	private GameObject[] _loadGamePages;
	[SerializeField]
	private GameObject[] _loadGameButtons;
	[SerializeField]
	private TextMesh[] _loadGameUsers_textField;
	[SerializeField]
	private int _loadGamePageNumber;
	
	// MENU CREDITS
	[SerializeField]
	private GameObject[] _creditMenuLanguages;
	[SerializeField]
	private GameObject[] _creditPages_en;
	[SerializeField]
	private GameObject[] _creditPages_de;
	[SerializeField]
	private int _creditPageNumber;
	
	// CLIMATE
	[SerializeField]
	private TOD_Sky skyClimate;
	[SerializeField]
	private GameObject[] climateConditionControl; // 0 - no snow; 1 - snow; 2 - snow-light; 3 - snow-heavy; 4 - rain; 5 - thunder & rain
	public _DayTime _currentDayTime = _DayTime.day;
	public _FogCondition _currentFog = _FogCondition.noFog;
	public _WindCondition _currentWind = _WindCondition.noWind;
	public _ClimateCondition _currentClimateCondition = _ClimateCondition.noSnow;
	public Transform waterScene;
	public Material[] waterMaterials;
	public float _vehicleReposTimer = 0;
	
	public GUISkin _finalGuiSkin;
	
	// for NPC VEHICLES
	public GameObject[] _vehicleNpcs;
	public Transform[] _vehicleNpcsStartPos;
	// NOT FIXED MISSION PARAMETERS
	public GameObject _thunderPrefab;
	public bool _missionRandom_isInRandomMissions = false;
	public Transform _missionRandom_playerStartPosition;
	public GameObject[] _missionRandom_starterPoint;
	public GameObject[] _missionRandom_vehiclesPrefabs;
	public Transform[] _missionRandom_vehiclesStarPos;
	public GameObject[] _missionRandom_teamMatesAvailable;
	public Transform[] _missionRandom_teamMatesStartPositions;
	public _VehicleType _missionRandom_vehicleSelected;
	
	// SPAWNS INJURIES MISSIONS IF RANDOM MISSIONS IS ON
	public GameObject[] _mRandomsBounceSkier;
	public GameObject[] _mRandomsBounceClimber;
	public GameObject[] _mRandomsBounceWanderer;
	public GameObject[] _mRandomsBrokenHandSkier;
	public GameObject[] _mRandomsBrokenHandClimber;
	public GameObject[] _mRandomsBrokenHandWanderer;
	public GameObject[] _mRandomsBrokenLegSkier;
	public GameObject[] _mRandomsBrokenLegClimber;
	public GameObject[] _mRandomsBrokenLegWanderer;
	public GameObject[] _mRandomsInnerInjuriesSkier;
	public GameObject[] _mRandomsInnerInjuriesClimber;
	public GameObject[] _mRandomsInnerInjuriesWanderer;
	public GameObject[] _mRandomsHeartAttackSkier;
	public GameObject[] _mRandomsHeartAttackClimber;
	public GameObject[] _mRandomsHeartAttackWanderer;
	public _DayTime _missionRandomCreate_dayTime;
	public _FogCondition _missionRandomCreate_fogCondition;
	public _WindCondition _missionRandomCreate_windCondition;
	public _ClimateCondition _missionRandomCreate_climateSnow;
	public _MissionRnd_InjuryType _missionRandomCreate_accidentType;

	public int UnlookedMissions;
	public GameObject[] MissionButtons;

    public static int MissionOverwrite = -1;

    private static bool isFocused = true;
    private static float SavedTimeScale = 1.0f;

    public static void DisableMissionOverwrite()
    {
        instance.StartCoroutine(instance.DisableMissionOverwriteDelayed());
    }

    IEnumerator DisableMissionOverwriteDelayed()
    {
        yield return new WaitForSeconds(2.0f);
        MissionOverwrite = -1;
    }

    void OnEnable() {
		CharacterManager._OnSaved += _OnSaved;
		CharacterManager._OnLoaded += _OnLoaded;
		CharacterManager._OnDeleted += _OnDeleted;
    }
	
	void OnDisable(){
   		CharacterManager._OnSaved -= _OnSaved;
   		CharacterManager._OnLoaded -= _OnLoaded;
   		CharacterManager._OnDeleted -= _OnDeleted;
	}
	
	private void _OnSaved(){
		creatingNewProfile = false;
		profileIdChoosen = -1;
		profileTextMeshChoosen = null;
		_Profile_CheckButtons();
        _LoadGame_CheckButtons();
	}
	
	// Load Character State
	private void _OnLoaded(){
		if(gameState == GameState.loadingGame){
			currentClickTimer = clickTimer*10;
			gameState = GameState.preparing;
			Invoke("_Game_Start", 2f);
		}
	}
	
	private void _OnLoadedForMenu(){
	}
	
	private void _OnDeleted(){
		if(gameState == GameState.deletingProfile){
			_Profile_DeactivateAllButtons();
			_Profile_CheckButtons();
			_LoadGame_CheckButtons();
			gameState = GameState.notStarted;
		}
	}

	void Awake() {
        OptionsMenu.LoadSettings();
		
		if(instance != null){
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		
		instance = this;
		mainMenu.SetActive(false);
		
	}

	
	void Start() {
		InputManager.Instance._LockMouse();
		MiniMap.Instance._RecalculateAspectRadioForMap();
		Invoke("_RESET", 3f);
        Invoke("_Options_ChangeLanguage", 1f);
    }
	
	void Update(){
		_Handle_ClickTimer();
		_Handle_MainMenu();
		_Handle_ProfileMenu();
		_Handle_ProfileKeyboardInput();
		_Handle_OptionsMenu();
		_Handle_HelpMenu();
		_Handle_LoadGameMenu();
		_Handle_CreditsMenu();
		_Handle_FixVehiclePosition();
		_Handle_PauseGame();
		_Handle_MissionsMenu();
	}

    void OnApplicationFocus(bool hasFocus)
    {
        if (isFocused && !hasFocus) {
			SavedTimeScale = Time.timeScale;
			Time.timeScale = 0.0f;
        }

        if (hasFocus && !isFocused) {
			Time.timeScale = SavedTimeScale;
        }

        isFocused = hasFocus;
    }
	public void _RESET(){
		_MainMenu_ON();
		mainMenu.SetActive(true);
		_Call_MenuIn(0);
		InputManager.Instance._ShowMouseAndUnLock();
		_Profile_CheckButtons();
        _LoadGame_CheckButtons();
		SoundManager.Instance._Music_Play();
		
		MainManager.Instance._RESET();
		_Climate_SetFog(_FogCondition.noFog);
		_Climate_SetSnow(_ClimateCondition.noSnow);
		_Climate_SetDaytime(_DayTime.day);
		
		_Game_SetRandomMissionsOff();
	}
	
	private void _Handle_ClickTimer(){
		if(currentClickTimer > 0){
			currentClickTimer -= Time.deltaTime;
		}
	}
	
	private void _Handle_MainMenu(){
		if(currentClickTimer > 0){
			return;
		}
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					
					if(hit.transform.name == "Button_Profile"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Call_Profile();
						
					}else if(hit.transform.name == "Button_LoadGame"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Call_LoadGame();
						
					}else if(hit.transform.name == "Button_Options"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Call_Options();
						
					}else if(hit.transform.name == "Button_Help"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Call_Help();
						
					}else if(hit.transform.name == "Button_Credits"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Call_Credits();
						
					}else if(hit.transform.name == "Button_Language_L" || hit.transform.name == "Button_Language_R"){
						Utils.Tween_Punch(hit.transform.gameObject);
						SoundManager.Instance._PlaySFX(2);
						_Options_ChangeLanguage();
						
					}else if(hit.transform.name == "Button_Quit"){
						SoundManager.Instance._PlaySFX(2);
						Utils.Tween_Punch(hit.transform.gameObject);
						MainManager.Instance._FadeInThenOut(3f);
						_Game_PrepareToQuit();
					}
				}
			}
		}
	}
	
	private void _Handle_ProfileMenu(){
		if(currentClickTimer > 0){
			return;
		}
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					
					if(hit.transform.name == "ButtonStart_1" || hit.transform.name == "ButtonStart_2" || hit.transform.name == "ButtonStart_3" || hit.transform.name == "ButtonStart_4" || hit.transform.name == "ButtonStart_5"){
						Utils.Tween_Punch(hit.transform.gameObject);
						SoundManager.Instance._PlaySFX(2);
						int profileToPlay = int.Parse(hit.transform.name.Split('_')[1])-1;
						_Game_PrepareToStart_PROFILE(profileToPlay);
						
					}else if(hit.transform.name == "ButtonNew_1" || hit.transform.name == "ButtonNew_2" || hit.transform.name == "ButtonNew_3" || hit.transform.name == "ButtonNew_4" || hit.transform.name == "ButtonNew_5"){
						Utils.Tween_Punch(hit.transform.gameObject);
						SoundManager.Instance._PlaySFX(2);
						int newPlayProfileId = int.Parse(hit.transform.name.Split('_')[1])-1;
						_Profile_StartNewProfile(newPlayProfileId);
						
					}else if(hit.transform.name == "ButtonSave_1" || hit.transform.name == "ButtonSave_2" || hit.transform.name == "ButtonSave_3" || hit.transform.name == "ButtonSave_4" || hit.transform.name == "ButtonSave_5"){
						SoundManager.Instance._PlaySFX(2);
						_Profile_CreateNewProfile();
												
					}else if(hit.transform.name == "ButtonDelete_1" || hit.transform.name == "ButtonDelete_2" || hit.transform.name == "ButtonDelete_3" || hit.transform.name == "ButtonDelete_4" || hit.transform.name == "ButtonDelete_5"){
						SoundManager.Instance._PlaySFX(2);
      						
      					int profileToDelete = int.Parse(hit.transform.name.Split('_')[1])-1;
                        _Profile_CheckDeleteProfile(profileToDelete);
					
					}else if(hit.transform.name == "ButtonDelete_Yes" || hit.transform.name == "ButtonDelete_No" ){
						SoundManager.Instance._PlaySFX(2);

						if(hit.transform.name == "ButtonDelete_Yes"){
                            _Profile_DeleteProfile();
                        }else{
                            _Profile_DeleteProfileCanceled();
						}
					}
				}
			}
		}
	}
	
	private void _Handle_OptionsMenu(){
		if(currentClickTimer > 0){
			return;
		}
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					if(hit.transform.name == "1-Button_Next"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeResolution(1);
						
					}else if(hit.transform.name == "1-Button_Previous"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeResolution(-1);
						
					}else if(hit.transform.name == "Button-2"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeGraphics();
						
					}else if(hit.transform.name == "Button-3"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeFullScreen();
						
					}else if(hit.transform.name == "Button-4"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeMusic();
						
					}else if(hit.transform.name == "Button-5"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ChangeCameraFX();
						
					}else if(hit.transform.name == "Btn_APPLY"){
						Utils.Tween_Punch(hit.transform.gameObject);
						_Options_ApplyChanges();
					}
				}
			}
		}
	}
	
	private void _Handle_HelpMenu(){
		if(currentClickTimer > 0){ return; }
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					if(hit.transform.name == "HelpButton_Next"){
						_HelpMenu_NextPage();
						
					}else if(hit.transform.name == "HelpButton_Previous"){
						_HelpMenu_PreviousPage();
					}
				}
			}
		}
	}
	
	private void _Handle_LoadGameMenu(){
		if(currentClickTimer > 0){ return; }
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					if(hit.transform.name == "LoadButton_Next"){
						_LoadGame_NextPage();
						
					}else if(hit.transform.name == "LoadButton_Previous"){
						_LoadGame_PreviousPage();
						
					}else if(hit.transform.tag == "loadTag"){
					    
						Utils.Tween_Punch(hit.transform.gameObject);
						SoundManager.Instance._PlaySFX(2);
					    
						int loadGameId = int.Parse(hit.transform.name.Split('_')[1])-1;
						_Game_PrepareToStart_LOADGAME(loadGameId);
					}
				}
			}
		}
	}
	
	private void _Handle_MissionsMenu() {
		int cleared = (int)SaveManagerPro.Manager.Load("ClearedLevel", 0);
		for(int i= 0;  i < MissionButtons.Length; i++){
			if(cleared > i && MissionButtons[i] != null){
				MissionButtons[i].SetActive(true);
			}else if(MissionButtons[i] != null){
				MissionButtons[i].SetActive(false);
			}
		}
	}

	private void _Handle_CreditsMenu(){
		if(currentClickTimer > 0){ return; }
		
		if(gameState == GameState.notStarted || gameState == GameState.paused){
			if(InputManager.Instance._action){
				RaycastHit hit;
				LayerMask mask = 1 << 9; // UI Button
				if(Physics.Raycast(mainMenuCamera.ScreenPointToRay(Input.mousePosition),out hit,1000f,mask)){
					if(hit.transform.name == "CreditsButton_Next"){
						_CreditMenu_NextPage();
						
					}else if(hit.transform.name == "CreditsButton_Previous"){
						_CreditMenu_PreviousPage();
					}
				}
			}
		}
	}
	
	private void _Handle_ProfileKeyboardInput(){
		if(creatingNewProfile){
			string inputString = Input.inputString;
			for (int i = 0; i < inputString.Length; i++)
        	{
            	char c = inputString[i];
				
				
				if(!firstLetterProfile){
					if(c == "\n"[0] || c == "\r"[0]){
						if(profileTextMeshChoosen.text.Length > 2){
							print("FINALIZOU: " + profileTextMeshChoosen.text);
							_Profile_CreateNewProfile();
							continue;
						}
					}
				}
					
            	if (!firstLetterProfile && c == "\b"[0]){
					if(profileTextMeshChoosen.text.Length != 0){
						profileTextMeshChoosen.text = profileTextMeshChoosen.text.Substring(0, profileTextMeshChoosen.text.Length - 1);
					}
				}else{
					if(firstLetterProfile || profileTextMeshChoosen.text.Length < profileMaxChars && c != "\b"[0] && c != "\n"[0] && c != "\r"[0]){
						if(firstLetterProfile){
							profileTextMeshChoosen.text = "";
							firstLetterProfile = false;
						}
						profileTextMeshChoosen.text += c.ToString();
					}
				}
			}
		}
	}
	
	private void _Handle_FixVehiclePosition(){
		if(!PlayerController.Instance._canMove){
			return;
		}
		
		if(PlayerController.Instance._playerAction != _CharacterAction.vehicleDriving){
			return;
		}
		
		if(_vehicleReposTimer > 0 ){
			_vehicleReposTimer -= Time.deltaTime;
			return;
		}
		
		if(InputManager.Instance._vehicleFixPosition){
            if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.aTV || PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobile || PlayerController.Instance._vehicleTypeDriving == _VehicleType.tracked){
				_vehicleReposTimer = 6;
				MainManager.Instance._FadeInThenOut(5f);
                Invoke("_FixVehiclePosition", 2f);
			}
		}
	}
	
	private void _Handle_PauseGame(){
		if(gameState == GameState.canPlay || gameState == GameState.paused){
			if(InputManager.Instance._escapeKey && !Backbutton.BackButtonActive) {
				
				// AVOID PAUSING GAME 
				bool allowedToPause = true;
				if(MissionBehavior.Instance != null){
					if(MissionBehavior.Instance._getCurrentActionStep == _MissionActions.waitForCutScene){
						allowedToPause = false;
					}
					
					if(PlayerHUD.Instance._pausedMsgON){
						allowedToPause = false;
					}
					
					if(FadeScene.Instance == null && allowedToPause){
						_Game_CheckPause();
					}
				}else{
					_Game_CheckPause();
				}
			}
		}
	}
	
	public void _Game_PrepareToStart_PROFILE(int profileIdToPlay){
		MainManager.Instance._FadeInThenOut(3f);
		if(MissionBehavior.Instance != null){
			MissionBehavior.Instance._DestroyMission();
		}
		gameState = GameState.loadingGame;
		CharacterManager.Instance._LoadPlayerCharacterFromDB_PROFILE(profileIdToPlay);
	}
	
	public void _Game_PrepareToStart_LOADGAME(int profileIdToPlay){
		MainManager.Instance._FadeInThenOut(3f);
		if(MissionBehavior.Instance != null) {
			MissionBehavior.Instance._DestroyMission();
		}
		gameState = GameState.loadingGame;
		CharacterManager.Instance._LoadPlayerCharacterFromDB_LOADGAME(profileIdToPlay);
	}
	
	IEnumerator _Game_Load(int Level){
		MainManager.Instance._FadeInThenOut(3f);
		// END MISSION
		if(MissionBehavior.Instance != null){
			MissionBehavior.Instance._DestroyMission();
		}
		currentClickTimer = clickTimer*10;
		gameState = GameState.preparing;
        StartCoroutine(SetGameStateDelayed(GameState.canPlay, 2f));
		mainMenu.SetActive(false);
		
		PlayerController.Instance._SetCharacterPlayable();
		InputManager.Instance._ChangeMouseMode();
		SoundManager.Instance._Music_Stop();
		MainManager.Instance._FadeInQuickThenSlowOut();
		_MainMenu_OFF();
		if(!_testScene){
			_Mission_Start(Level);
		}
		
		CameraFX.Instance._CheckFX();
		
		yield return null;
	}

    IEnumerator SetGameStateDelayed(GameState value, float time) {
        yield return new WaitForSeconds(time);
        gameState = value;
    }
	
	private void _Game_Start() {
		if(animationControllerMainMenu.isPlaying()) {
			Invoke("_Game_Start", 0.1f);
			return;
		}

        gameState = GameState.preparing;
        mainMenu.SetActive(false);
        StartCoroutine(SetGameStateDelayed(GameState.canPlay, 2f));
		
		PlayerController.Instance._SetCharacterPlayable();
		InputManager.Instance._ChangeMouseMode();
		SoundManager.Instance._Music_Stop();
		MainManager.Instance._FadeInQuickThenSlowOut();
		_MainMenu_OFF();
		if(!_testScene){
            _Mission_Start(CharacterManager.Instance._Mission_GetNextAvailableMission());
		}
		
		CameraFX.Instance._CheckFX();
	}
	
	public void Button_Continue() {
		_Game_PrepareToStart_PROFILE(iProfile);
	}
	
	public void Button_NewGame() {
        if (animationControllerMainMenu.isPlaying()) {
            return;
        }

        SaveManagerPro.Manager.Save("ClearedLevel", 0);
        SaveManagerPro.Manager.WriteToDisc();

        _Game_PrepareToStart_LOADGAME(iProfile);
    }

    public void Button_LoadMission(int Level) {
		MissionOverwrite = Level;
                _Game_PrepareToStart_LOADGAME(iProfile);
	}

	public void Button_Help() {
        if (animationControllerMainMenu.isPlaying()) {
            return;
        }
    }
	
	public void Button_Options(){
        if (animationControllerMainMenu.isPlaying()) {
            return;
        }
    }
	
	public void Button_Quit(){
        if (animationControllerMainMenu.isPlaying()){
            return;
        }

		_Game_PrepareToQuit();
	}
	
	public void _Game_PrepareToQuit(){
		currentClickTimer = clickTimer*10;
		gameState = GameState.quitting;
		Invoke("_Game_Quit",1f);
	}
	
	private void _Game_Quit(){
		
		#if UNITY_STANDALONE
		Application.Quit();
		#endif
		
		#if UNITY_WEBGL
		Application.ExternalEval("window.close()");
		#endif
	}
	
	private void _Game_CheckPause(){
        if (gameState == GameState.canPlay) {
            DebugManager.Log("Game paused in " + Time.time);
            gameState = GameState.paused;
            _LoadGame_CheckButtons();
            _PauseMenu_ON();
        } else if (gameState == GameState.paused) {
            DebugManager.Log("Game unpaused in " + Time.time);
            gameState = GameState.canPlay;
            _PauseMenu_OFF();
        }
    }
	
	public void _Game_SetRandomMissionsOn(){
		_missionRandom_isInRandomMissions = true;
		MainManager.Instance._FadeInThenOut();
		PlayerController.Instance.transform.position = _missionRandom_playerStartPosition.position;
		PlayerHUD.Instance._ShowHUD(true);
		if(!PlayerController.Instance._usingBinoculars){
			MiniMap.Instance._ShowMap_Toogle(true);
		}
		
		for(int i=0; i<_missionRandom_starterPoint.Length; i++){
			_missionRandom_starterPoint[i].SetActive(true);
		}
		
		NpcLivingManager.Instance._RESET_Delayed(4f);
		
		PlayerController.Instance._SetGearON_FastChange(false);
		PlayerController.Instance._SetCharacterPlayable();
		
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("TeamMate")) {Destroy(obj);}
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPCInjured")) { Destroy(obj); }
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPCGeneric")) { Destroy(obj); }
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPCStretcher")){Destroy(obj);}
		
		for(int i=0; i<_missionRandom_teamMatesAvailable.Length; i++){
			Instantiate(_missionRandom_teamMatesAvailable[i], _missionRandom_teamMatesStartPositions[i].position, _missionRandom_teamMatesStartPositions[i].rotation);
		}
		
		DebugManager.Log("LIGOU RANDOM MISSIONS e moveu jogador "+Time.time);
		Invoke("_ForcePlayerToPlay_RandomMission", 2f);
	}
	
	private void _ForcePlayerToPlay_RandomMission(){
		for(int i=0; i<_missionRandom_vehiclesPrefabs.Length; i++){
			Instantiate(_missionRandom_vehiclesPrefabs[i], _missionRandom_vehiclesStarPos[i].position, _missionRandom_vehiclesStarPos[i].rotation);
		}
		
		PlayerController.Instance._Item_StopUsingAllItems();
		CameraManager.Instance._STOPCamForMissionCutScene(null);
		MiniMap.Instance._MissionMarker_TurnOFF();
		PlayerController.Instance._ShowPlayerRenderers();
		PlayerController.Instance._SetCharacterPlayable();
		PlayerController.Instance._SetMovement(true);
	}
	
	public void _Game_SetRandomMissionsOff(){
		_missionRandom_isInRandomMissions = false;
		for(int i=0; i<_missionRandom_starterPoint.Length; i++){
			_missionRandom_starterPoint[i].SetActive(false);
		}
		DebugManager.Log("DESLIGOU RANDOM MISSIONS"+Time.time);
	}
	
	public void _Mission_Start(int nr){
		_missionToStartNext = nr;
		SoundManager.Instance._Music_Stop();
		MainManager.Instance._FadeInThenOut(4f);
		
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPCVehicle")){Destroy(obj);}
		for(int i=0; i<_vehicleNpcs.Length; i++){
			Instantiate(_vehicleNpcs[i], _vehicleNpcsStartPos[i].position, _vehicleNpcsStartPos[i].rotation);
		}
		
		if(_missionToStartNext == 2){
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPCVehicle")){obj.SetActive(false);}
		}
		
		if(!CharacterManager.Instance._Mission_IsAllCompleted){
			PlayerController.Instance._SetGearOFF();
		}
		
		if(_missionToStartNext == 4 || _missionToStartNext == 5 ){
			Invoke("_FixPlayerGear",3f);
		}

        Invoke("_MissionTriggerStart", 2f);
    }
	
	private void _MissionTriggerStart(){
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("VehiclePlayer")){Destroy(obj);}
		for(int i=0; i<_missionRandom_vehiclesPrefabs.Length; i++){
			Instantiate(_missionRandom_vehiclesPrefabs[i], _missionRandom_vehiclesStarPos[i].position, _missionRandom_vehiclesStarPos[i].rotation);
		}
		
		if(CharacterManager.Instance._Mission_IsAllCompleted){
			_Game_SetRandomMissionsOn();
			return;
		}else{
			_Game_SetRandomMissionsOff();
		}
		
		Instantiate(_missionMarkerPrefab,Vector3.zero, Quaternion.identity);

        int missionNumber = _missionToStartNext;
        if (missionNumber >= 20) {
            missionNumber = 20;
        }


        Instantiate(missionsObjs[missionNumber-1],Vector3.zero, Quaternion.identity);
    }
	
	public void _MissionRandom_PrepareStart(_VehicleType vehicleChoosen){
		_missionToStartNext = 0;
		SoundManager.Instance._Music_Stop();
		MainManager.Instance._FadeInThenOut();
		PlayerController.Instance._FreezeCharacterForSeconds(4.0f);
		
        _missionRandomCreate_accidentType = (_MissionRnd_InjuryType)UnityEngine.Random.Range(0,(int)_MissionRnd_InjuryType.heartAttack_wanderer+1);
		_missionRandomCreate_climateSnow = (_ClimateCondition)UnityEngine.Random.Range(0,(int)_ClimateCondition.snow100+1);
		_missionRandomCreate_dayTime = (_DayTime)UnityEngine.Random.Range(0,5);
		_missionRandomCreate_fogCondition = (_FogCondition)UnityEngine.Random.Range(0,6);
		_missionRandomCreate_windCondition = (_WindCondition)UnityEngine.Random.Range(0,6);
		_missionRandom_vehicleSelected = vehicleChoosen;
		
		_Game_SetRandomMissionsOff();
		InputManager.Instance._LockMouse();
		Invoke("_MissionRandom_TriggerStart", 2f);
	}
	
	private void _MissionRandom_TriggerStart(){
		Instantiate(_missionMarkerPrefab,Vector3.zero, Quaternion.identity);
		
		if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_skier && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBounceSkier[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_skier && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBounceSkier[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_skier && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBounceSkier[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_skier && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBounceSkier[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_climber && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBounceClimber[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_climber && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBounceClimber[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_climber && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBounceClimber[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_climber && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBounceClimber[3],Vector3.zero, Quaternion.identity);
		}

		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_wanderer && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBounceWanderer[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_wanderer && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBounceWanderer[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_wanderer && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBounceWanderer[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.bounce_wanderer && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBounceWanderer[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_skier && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenHandSkier[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_skier && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenHandSkier[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_skier && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenHandSkier[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_skier && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenHandSkier[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_climber && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenHandClimber[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_climber && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenHandClimber[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_climber && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenHandClimber[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_climber && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenHandClimber[3],Vector3.zero, Quaternion.identity);
		}

		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_wanderer && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenHandWanderer[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_wanderer && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenHandWanderer[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_wanderer && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenHandWanderer[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenHand_wanderer && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenHandWanderer[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_skier && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenLegSkier[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_skier && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenLegSkier[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_skier && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenLegSkier[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_skier && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenLegSkier[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_climber && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenLegClimber[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_climber && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenLegClimber[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_climber && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenLegClimber[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_climber && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenLegClimber[3],Vector3.zero, Quaternion.identity);
		}

		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_wanderer && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsBrokenLegWanderer[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_wanderer && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsBrokenLegWanderer[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_wanderer && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsBrokenLegWanderer[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.brokenLeg_wanderer && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsBrokenLegWanderer[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_skier && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsInnerInjuriesSkier[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_skier && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsInnerInjuriesSkier[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_skier && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsInnerInjuriesSkier[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_skier && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsInnerInjuriesSkier[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_climber && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsInnerInjuriesClimber[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_climber && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsInnerInjuriesClimber[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_climber && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsInnerInjuriesClimber[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_climber && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsInnerInjuriesClimber[3],Vector3.zero, Quaternion.identity);
		}

		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_wanderer && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsInnerInjuriesWanderer[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_wanderer && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsInnerInjuriesWanderer[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_wanderer && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsInnerInjuriesWanderer[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.innerInjuries_wanderer && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsInnerInjuriesWanderer[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_skier && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsHeartAttackSkier[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_skier && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsHeartAttackSkier[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_skier && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsHeartAttackSkier[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_skier && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsHeartAttackSkier[3],Vector3.zero, Quaternion.identity);
		}
		
		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_climber && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsHeartAttackClimber[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_climber && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsHeartAttackClimber[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_climber && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsHeartAttackClimber[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_climber && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsHeartAttackClimber[3],Vector3.zero, Quaternion.identity);
		}

		else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_wanderer && _missionRandom_vehicleSelected == _VehicleType.aTV){
			Instantiate(_mRandomsHeartAttackWanderer[0],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_wanderer && _missionRandom_vehicleSelected == _VehicleType.snowMobile){
			Instantiate(_mRandomsHeartAttackWanderer[1],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_wanderer && _missionRandom_vehicleSelected == _VehicleType.tracked){
			Instantiate(_mRandomsHeartAttackWanderer[2],Vector3.zero, Quaternion.identity);
			
		}else if(_missionRandomCreate_accidentType == _MissionRnd_InjuryType.heartAttack_wanderer && _missionRandom_vehicleSelected == _VehicleType.chopper){
			Instantiate(_mRandomsHeartAttackWanderer[3],Vector3.zero, Quaternion.identity);
		}
		else{
			// FAIL SAFE
			Instantiate(_mRandomsHeartAttackWanderer[3],Vector3.zero, Quaternion.identity);
		}
	}
	
	public void _Mission_Finished(int nr){
		CharacterManager.Instance._Mission_SetCompleted(nr);
		CharacterManager.Instance._SaveProfileToDB(nr);
	}
	
	// MAIN MENU BUTTONS CALLS
	private void _Call_MenuIn(int nr){
		if(animationControllerMainMenu.isPlaying()) {
			return;
		}
		for(int i = 0; i < menusScreens.Length; i++){
			menusScreens[i].transform.position = (i == nr) ? menuPosIn.position : menuPosOut.position;
		}
	}
	
	private void _Call_Profile(){
		SoundManager.Instance._PlaySFX(2);
		_Call_MenuIn(0);
	}
	
	private void _Call_LoadGame(){
		SoundManager.Instance._PlaySFX(2);
		_Call_MenuIn(1);
	}
	
	private void _Call_Options(){
		SoundManager.Instance._PlaySFX(2);
		_Options_ReadResolution();
		_Options_ReadGraphics();
		_Options_ReadFullScreen();
		_Options_ReadMusic();
		_Options_ReadCameraFX();
		_Call_MenuIn(2);
	}
	
	private void _Call_Credits(){
		SoundManager.Instance._PlaySFX(2);
		_Call_MenuIn(4);
	}
	
	private void _Call_Help(){
		SoundManager.Instance._PlaySFX(2);
		_Call_MenuIn(3);
	}
	
	// MENU OPTIONS FUNCTIONS
	private void _Options_ChangeResolution(int direction){
		currentClickTimer = 0.4f;
		SoundManager.Instance._PlaySFX(2);
		MainManager.Instance._SetResolution(direction, false);
		_Options_ReadResolution();
		
		MiniMap.Instance._RecalculateAspectRadioForMap();
	}
	
	private void _Options_ReadResolution(){
		textResolution.text = MainManager.Instance._GetResolutionText;
	}
	
	private void _Options_ApplyChanges(){
		MainManager.Instance._SetResolution_ApplyChanges();
		
		MiniMap.Instance._RecalculateAspectRadioForMap();
	}
	
	private void _Options_ChangeGraphics(){
		currentClickTimer = clickTimer;
		SoundManager.Instance._PlaySFX(2);
		
		int qualityLevel = MainManager.Instance._GetQualityVideoAsInt;
		if(qualityLevel == 0){
			MainManager.Instance._SetQualityLevel(1);
		}else if(qualityLevel == 1){
			MainManager.Instance._SetQualityLevel(2);
		}else if(qualityLevel == 2){
			MainManager.Instance._SetQualityLevel(3);
		}else if(qualityLevel == 3){
			MainManager.Instance._SetQualityLevel(0);
		}
		
		_Options_ReadGraphics();
	}
	
	private void _Options_ReadGraphics(){
		textGraphics.text = MainManager.Instance._GetQualityVideo;
	}
	
	private void _Options_ChangeFullScreen(){
		currentClickTimer = clickTimer;
		SoundManager.Instance._PlaySFX(2);
		
		if(MainManager.Instance._GetFullScreen_Int == 0){
			MainManager.Instance._SetFullScreen(1);
		}else{
			MainManager.Instance._SetFullScreen(0);
		}
		
		_Options_ReadFullScreen();
	}
	
	private void _Options_ReadFullScreen(){
		textFullScreen.text = MainManager.Instance._GetFullScreen;
	}
	
	private void _Options_ChangeMusic(){
		currentClickTimer = clickTimer;
		if(MainManager.Instance._GetPlayMusic_Int == 0){
			MainManager.Instance._SetPlayMusic(1);
		}else{
			MainManager.Instance._SetPlayMusic(0);
		}
		SoundManager.Instance._PlaySFX(2);
		
		_Options_ReadMusic();
	}
	
	private void _Options_ReadMusic(){
		textVolume.text = MainManager.Instance._GetPlayMusic;
	}
	
	private void _Options_ChangeCameraFX(){
		currentClickTimer = clickTimer;
		SoundManager.Instance._PlaySFX(2);
		
		if(MainManager.Instance._GetCameraFX_Int == 0){
			MainManager.Instance._SetCamFX(1);
		}else{
			MainManager.Instance._SetCamFX(0);
		}
		
		_Options_ReadCameraFX();
	}
	
	private void _Options_ReadCameraFX(){
		textCameraFX.text = MainManager.Instance._GetCameraFXText;
	}
	
	private void _Options_ChangeLanguage(){
		currentClickTimer = clickTimer;
		if(MainManager.Instance._GetLanguageAsInt == 0){
			MainManager.Instance._SetLanguage(1);
		}else{
			MainManager.Instance._SetLanguage(0);
		}

        _HelpMenu_UpdatePages();
        _CreditMenu_UpdatePages();
        _Profile_CheckButtons();
    }
	
	// MENU PROFILE FUNCTIONS
	private void _Profile_DeactivateAllButtons(){
		for(int i = 0; i < profileEmptyUser_obj.Length; i++){
			profileEmptyUser_obj[i].SetActive(false);
			profileCreatedUser_obj[i].SetActive(false);
			profileCreatedUser_btnDelete[i].SetActive(false);
			profileNewUser_obj[i].SetActive(false);
			profileNewUser_saveButton[i].SetActive(false);
		}
		profileDeleteWindow.SetActive(false);
	}
	
	private void _Profile_CheckButtons(){
		_Profile_DeactivateAllButtons();
		for(int i = 0; i < profileEmptyUser_obj.Length; i++){
			string profileName = CharacterManager.Instance._GetProfileName(i);
			profileCreatedUser_textField[i].text = profileName;
			profileEmptyUser_obj[i].SetActive(profileName == "");
			profileCreatedUser_obj[i].SetActive(profileName != "");
			profileCreatedUser_btnDelete[i].SetActive(profileName != "");
		}
    }
	
	private void _Profile_StartNewProfile(int profileID){
		_Profile_DeactivateAllButtons();
		
		creatingNewProfile = true;
		
		profileIdChoosen = profileID;
		profileTextMeshChoosen = profileNewUser_textField[profileIdChoosen];
		profileTextMeshChoosen.text = TextsManager.Instance._textsList[64];
		profileNewUser_obj[profileID].SetActive(true);
		profileNewUser_saveButton[profileID].SetActive(true);
		firstLetterProfile = true;
		
	}
	
	private void _Profile_CreateNewProfile(){
		string nameToCreate = profileTextMeshChoosen.text;
		UserData newUser = new UserData();
		newUser._SetProfileName(nameToCreate);
		newUser._SetID(profileIdChoosen);
		newUser._SetFileName("Player" + SaveManagerPro.Manager.GetSaveSlot().ToString());
		CharacterManager.Instance._SetCharacterPlayer(newUser);
		CharacterManager.Instance._SaveProfileToDB(-1);
	}
	
	private void _Profile_CheckDeleteProfile(int idProfile){
        profileToDeleteID = idProfile;

		_Profile_DeactivateAllButtons();
        profileDeleteWindow.SetActive(true);
	}

    private void _Profile_DeleteProfileCanceled()
    {
        _Profile_DeactivateAllButtons();
        _Profile_CheckButtons();
        _LoadGame_CheckButtons();
        gameState = GameState.notStarted;
    }
	
	private void _Profile_DeleteProfile(){
		gameState = GameState.deletingProfile;
        CharacterManager.Instance._DeleteProfileToDB(profileToDeleteID);
	}
	
	// MENU HELP FUNCTIONS
	private void _HelpMenu_UpdateLanguage(){
		for(int i = 0; i < _helpMenu_languages.Length; i++){
			_helpMenu_languages[i].SetActive(i == MainManager.Instance._GetLanguageAsInt);
		}
	}
	
	private void _HelpMenu_UpdatePages(){
		_HelpMenu_UpdateLanguage();
		for(int i = 0; i < _helpPages_en.Length; i++){
			_helpPages_en[i].SetActive(i == _helpPageNumber);
		}
		for(int i = 0; i < _helpPages_de.Length; i++){
			_helpPages_de[i].SetActive(i == _helpPageNumber);
		}
	}
	
	private void _HelpMenu_NextPage(){
		SoundManager.Instance._PlaySFX(2);
		_helpPageNumber = Mathf.Min(_helpPageNumber + 1, _helpPages_en.Length - 1);
		_HelpMenu_UpdatePages();
	}
	
	private void _HelpMenu_PreviousPage(){
		SoundManager.Instance._PlaySFX(2);
		_helpPageNumber = Mathf.Max(_helpPageNumber - 1, 0);
		_HelpMenu_UpdatePages();
	}
	
	// LOAD GAME
	void _LoadGame_CheckButtons() {
		for(int i = 0; i < _loadGameButtons.Length; i++){
			string profileName = CharacterManager.Instance._GetProfileName(i);
			_loadGameUsers_textField[i].text = profileName;
			_loadGameButtons[i].SetActive(profileName != "");
		}
    }
	
	void _LoadGame_UpdatePages() {
		for(int i = 0; i < _loadGamePages.Length; i++){
			_loadGamePages[i].SetActive(i == _loadGamePageNumber);
		}
	}
	
	void _LoadGame_NextPage() {
		SoundManager.Instance._PlaySFX(2);
		_loadGamePageNumber = Mathf.Min(_loadGamePageNumber + 1, _loadGamePages.Length - 1);
		_LoadGame_UpdatePages();
    }
	
	void _LoadGame_PreviousPage() {
		SoundManager.Instance._PlaySFX(2);
		_loadGamePageNumber = Mathf.Max(_loadGamePageNumber - 1, 0);
		_LoadGame_UpdatePages();
	}
	
	// CREDIT MENU FUNCTIONS
	private void _CreditMenu_UpdatePages(){
		for(int i = 0; i < _creditMenuLanguages.Length; i++){
			_creditMenuLanguages[i].SetActive(i == MainManager.Instance._GetLanguageAsInt);
		}
		for(int i = 0; i < _creditPages_en.Length; i++){
			_creditPages_en[i].SetActive(i == _creditPageNumber);
		}
		for(int i = 0; i < _creditPages_de.Length; i++){
			_creditPages_de[i].SetActive(i == _creditPageNumber);
		}
	}
	
	private void _CreditMenu_NextPage(){
		SoundManager.Instance._PlaySFX(2);
		_creditPageNumber = Mathf.Min(_creditPageNumber + 1, _creditPages_en.Length - 1);
		_CreditMenu_UpdatePages();
	}
	
	private void _CreditMenu_PreviousPage(){
		SoundManager.Instance._PlaySFX(2);
		_creditPageNumber = Mathf.Max(_creditPageNumber - 1, 0);
		_CreditMenu_UpdatePages();
	}
	
	// CLIMATE MANAGEMENT
	public void _Climate_SetAll(MissionData mission){
		_Climate_SetDaytime(mission._dayTime);
		_Climate_SetFog(mission._fogCondition);
		_Climate_SetWind(mission._windCondition);
		_Climate_SetSnow(mission._climateSnow);
	}
	
	public void _Climate_SetDaytime(_DayTime daytime){
        _currentDayTime = daytime;
		skyClimate._ChangeCycle(daytime);
		
		if(daytime == _DayTime.morning || daytime == _DayTime.day || daytime == _DayTime.afternoon){
			waterScene.GetComponent<Renderer>().material = waterMaterials[0];
		}else{
			waterScene.GetComponent<Renderer>().material = waterMaterials[1];
		}
	}
	
	public void _Climate_SetFog(_FogCondition newFog){
		_currentFog = newFog;
		skyClimate._ChangeFog(newFog);
	}
	
	public void _Climate_SetWind(_WindCondition newWind){
		_currentWind = newWind;
		skyClimate._ChangeWind(newWind);
	}
	
	public void _Climate_SetSnow(_ClimateCondition condition){
		_currentClimateCondition = condition;
		
		for(int i=0; i<climateConditionControl.Length; i++){
			climateConditionControl[i].SetActive(false);
		}
		
		climateConditionControl[(int)_currentClimateCondition].SetActive(true);
		
		skyClimate._ChangeClouds(condition);
		
	}
	
	public void _Climate_CreateThunderForMission(){
		Instantiate(_thunderPrefab, Vector3.zero, Quaternion.identity);
	}
	
	// MAIN MENU
	public void _MainMenu_OFF() {
		int hasMap = 1;
		mainMenu.SetActive(false);
		mainMenuCamera.gameObject.SetActive(false);
		gameCamera.SetActive(true);
		InputManager.Instance._HideMouse();

		if (hasMap != 0) {
	    	MiniMap.Instance._ShowMap();
	    }else{
	    	MiniMap.Instance._HideMap();
	    }
	}
	
	public void _MainMenu_ON() {
		gameState = GameState.notStarted;
		mainMenu.SetActive(true);
        if(mainMenuCamera != null && mainMenuCamera.gameObject != null){
            mainMenuCamera.gameObject.SetActive(true);
        }
        if(gameCamera != null) {
            gameCamera.SetActive(false);
        }
		InputManager.Instance._ShowMouseAndUnLock();
		MiniMap.Instance._HideMap();
		SoundManager.Instance._Music_Play();
    }

    // PAUSE GAME
    public void _PauseMenu_OFF(bool showMap = true){
        if (isFocused) {
			Time.timeScale = 1;
        }
        if (showMap) {
	        gameState = GameState.canPlay;
        }
		pauseMenu.SetActive(false);
		InputManager.Instance._HideMouse();

        if(showMap){
            MiniMap.Instance._ShowMap();
        }else{
            MiniMap.Instance._HideMap();
        }
		SoundManager.Instance._Music_Stop();
    }
	
	public void _PauseMenu_ON(){
		if(isFocused){
			Time.timeScale = 0;
		}
		pauseMenu.SetActive(true);
		InputManager.Instance._ShowMouseAndUnLock();
		MiniMap.Instance._HideMap();
		
		SoundManager.Instance._Music_Play();
    }

    // OTHER
    private void _FixVehiclePosition(){
		GameObject[] waypointList = GameObject.FindGameObjectsWithTag("Waypoint");
		GameObject wayPoint = gameObject;
		float minDistance = 1000;
		
		// access waypoints only from vehicles
		for(int i=0; i<waypointList.Length; i++){
			if(waypointList[i].transform.root.name == "WaypointsVehicles" || waypointList[i].transform.root.name == "WaypointsX"){
				float calcDistance = Vector3.Distance(waypointList[i].transform.position, PlayerController.Instance.transform.position);
				if(calcDistance < minDistance){
					minDistance = calcDistance;
					wayPoint = waypointList[i];
				}
			}
		}
		
		if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.aTV){
			VehicleATV.Instance.transform.rotation = Quaternion.identity;
			VehicleATV.Instance.transform.position = wayPoint.transform.position + new Vector3(0,_vehicleResetExtraHeight,0);
			VehicleATV.Instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
			
		}else if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobile){
			VehicleSnowMobile.Instance.transform.rotation = Quaternion.identity;
			VehicleSnowMobile.Instance.transform.position = wayPoint.transform.position + new Vector3(0,_vehicleResetExtraHeight,0);
			VehicleSnowMobile.Instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
			
		}else if(PlayerController.Instance._vehicleTypeDriving == _VehicleType.tracked){
			VehicleTracked.Instance.transform.rotation = Quaternion.identity;
			VehicleTracked.Instance.transform.position = wayPoint.transform.position + new Vector3(0,_vehicleResetExtraHeight,0);
			VehicleTracked.Instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
	
	private void _FixPlayerGear() {
		PlayerController.Instance._SetGearOFF();
	}
	
	public GameState _gameState {
		get{
			return gameState;
		}
	}
}
