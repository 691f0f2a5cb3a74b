/*
 * Runs the in-game HUD as a single instance: mission text, equipped item picture, a row of hint
 * symbol images, and a paused-message popup with per-controller tutorial panels. Update stops
 * while _showGUI is false or the mission hides the HUD; during canPlay it syncs the binoculars
 * window, paused popup and random-mission vehicle popup each frame, otherwise it closes both
 * popups. Paused messages are stored by _SetPausedMsg, switched on by _MsgPaused once the label
 * has text, and cleared on a Button0 release. The _pausedMsgON property combines every open window
 * into the one flag other components read.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class PlayerHUD : MonoBehaviour
{
	public GUISkin gui1;
	private static PlayerHUD instance;
	public static PlayerHUD Instance { get { return instance; } }
	private string debugTitle = "PlayerHUD: ";
			
	private bool showHUD = false;	
	[SerializeField] private float itemWidth = 256;
	[SerializeField] private float itemHeight = 128;	
	[SerializeField] private Sprite[] inventoryPictures;
	private Sprite equippedItem;
	
	private string missionTask = "";	
	
	/// <summary>
	/// Hint sprites in display order; symbol slot i shows entry i, and removals shift later entries
	/// one slot left.
	/// </summary>
	[SerializeField] private List<Sprite> missionHintTextures;
	private List<Texture2D> _lastMissionHintTextures;
	public bool _showHintSymbols = false;
	
	/// <summary>
	/// Set true only by _MsgPaused and set false on a Button0 release in Gui_ShowPausedMessage.
	/// </summary>
	[SerializeField] private bool pausedMsgON = false;
	private string pausedMsg = "";
	public float _missionRnd_msgX = 10;
	public float _missionRnd_msgY = 10;
	
	
	[SerializeField] private GameObject TutorialWindow;
	[SerializeField] private GameObject PopUpWindow;
	[SerializeField] private TextMeshProUGUI _text;
	[SerializeField] private Texture2D _binocularsTex;
	[SerializeField] private bool _useBinoculars;
	[SerializeField] private GameObject binocularsWindow;
	
	[SerializeField] private Transform[] _hintSymbols3d;	
	[SerializeField] private Animator[] _animators;
	
	[SerializeField] private TextMeshProUGUI _missionText;
	[SerializeField] private Animator missionTextanimator;
	[SerializeField] private Image _itemPicture;
	
	[SerializeField] private Texture2D _popUpTexture;
	
	public Texture2D _chatTextureHUD;	
		
	public bool _missionRnd_pauseMsg;
	public Texture2D[] _missionRnd_vehiclesToChoose;
	[SerializeField] private GameObject PopUpWindowRandomMission;
	[SerializeField] private TextMeshProUGUI PopUpWindowRandomMission_text;
	[SerializeField] private GameObject TutorialsWindow;
	[SerializeField] private GameObject[] TutorialsPc;
	[SerializeField] private GameObject[] TutorialsXBoxOne;
	[SerializeField] private GameObject[] TutorialsPS4;
	[SerializeField] private GameObject[] TutorialsSwitchJoycon;
	[SerializeField] private GameObject[] TutorialsSwitchProController;
	[SerializeField] private Button StartButtonRndMission;
	
	
	
	public bool _showGUI = true;
	
    /// <summary>
    /// _RESET and _SetTexturesOn3dHUD run only on the kept instance and need inventoryPictures,
    /// _itemPicture, _hintSymbols3d and _animators assigned.
    /// </summary>
    void Awake(  )
    {    	
        if ( instance != null )
        {
            Destroy(gameObject);
            return;            
        }        
        instance = this;
        _RESET();
        _SetTexturesOn3dHUD();
    }    
	void Start(  )
	{		
	}
	void Update(  )
	{
		if ( _showGUI == false )
		{
			return;
		}
		if ( MissionBehavior.Instance != null )
		{
			if ( MissionBehavior.Instance._showHud == false )
			{
				return;
			}
		}
		else
		{
			// With no mission, the mission text is cleared every frame, which also sets the text
			// animator's "active" to false.
			_SetMissionMsg( "" );
		}
		
		if ( SceneGame.Instance._gameState == GameState.canPlay )
		{			
			Gui_Binoculars(  );						
			Gui_ShowPausedMessage(  );
			Gui_RandomMission_PauseMsg(  );
		}
		else
		{
			if ( PopUpWindow != null )
			{
				PopUpWindow.SetActive( false );
			}
			if ( PopUpWindowRandomMission != null )
			{
				PopUpWindowRandomMission.SetActive( false );
			}
		}
	}
	
	void TextReplacer( ref string textmessage ) 
	{
	  	// Mission id is the saved ClearedLevel plus one, so with nothing saved it is 2; debug
	  	// cheat mode substitutes its own id.
	  	int missionId = (int)SaveManagerPro.Manager.Load( "ClearedLevel", 1 ) + 1;
	  	if ( CheatSystem.instance != null )
		{
			if ( CheatSystem.instance.GetMissionMode() == CheatSystem.MissionMode.Debug )
			{
				missionId = CheatSystem.instance.GetMissionID();
			}
		}
		// Mission 21 gets its text unchanged; others lose a fixed run of spaces and turn [name]
		// into a sprite tag, e.g. "Press [A]" becomes "Press <sprite=A>".
		if ( missionId == 21 )
		{
			return;
		}
		textmessage = textmessage.Replace("          ", "");
		textmessage = textmessage.Replace("[", "<sprite=");
		textmessage = textmessage.Replace("]", ">");
	}
		
	public void _RESET(  )
	{		
		_Item_Unequip();
	}
	
	public void ResetMissionIcons(  )
	{
		missionHintTextures = new List<Sprite>();
		_SetTexturesOn3dHUD();
	}
	
	
	void Gui_Binoculars(  )
	{
		binocularsWindow.SetActive( _useBinoculars );
	}
	void Gui_ShowPausedMessage(  )
	{				
		// Keeps the last "[CONTROLS n]" tag found as a 0-based index, so "[CONTROLS 3]" picks
		// panel 2; -1 means no tutorial.
		int tutorialIndex = -1;
		string[] settingsArray = {"[CONTROLS 1]", "[CONTROLS 2]", "[CONTROLS 3]", "[CONTROLS 4]", "[CONTROLS 5]"};
		for (int i = 0; i < settingsArray.Length; i++)
		{
			if (pausedMsg.Contains(settingsArray[i]))
			{
				tutorialIndex = i;
			}
		}
		EnableTutorial(tutorialIndex);
						
		// When a tutorial is chosen, PopUpWindow is left as it was and the message keeps its raw
		// text.
		if ( PopUpWindow != null && tutorialIndex < 0 )
		{
			PopUpWindow.SetActive( pausedMsgON );		
		}
		if ( tutorialIndex < 0 )
		{
			// Rewrites pausedMsg in place every frame; after the first pass no brackets remain, so
			// later passes change nothing.
			TextReplacer( ref pausedMsg );
		}
		_text.text = pausedMsg;
				
		int missionId = (int)SaveManagerPro.Manager.Load( "ClearedLevel", 1 ) + 1;
	  	if ( CheatSystem.instance != null )
		{
			if ( CheatSystem.instance.GetMissionMode() == CheatSystem.MissionMode.Debug )
			{
				missionId = CheatSystem.instance.GetMissionID();
			}
		}		
		// && binds tighter than ||, so this reads: Button0 released and either a mission exists or
		// the mission id is 21.
		if ( MissionBehavior.Instance != null && InputManager.player.GetButtonUp( "Button0" ) || missionId == 21 && InputManager.player.GetButtonUp( "Button0" ) )
		{
			if ( MissionBehavior.Instance != null )
			{
				if ( MissionBehavior.Instance._step != null )
				{
					// A step with a second message (an index into _textsList) shows it once,
					// immediately, and returns before clearing, so the first press switches
					// messages and the next press closes.
					if ( MissionBehavior.Instance._step._show2PausedPlayerHudMsg > -1 )
					{
						if ( MissionBehavior.Instance._step._secondPausedMsgPlayed == false )
						{
							DebugManager.Log( debugTitle + "Mostra segunda msg de comando na tela e pausa movimento" );
							MissionBehavior.Instance._step._secondPausedMsgPlayed = true;
							_SetPausedMsg( MissionBehavior.Instance._textsList[MissionBehavior.Instance._step._show2PausedPlayerHudMsg], false );
							return;
						}
					}
				}
			}
			
			pausedMsg = "";
			pausedMsgON = false;
		}
	}

	/// <summary>
	/// Picks the panel array for the active controller with PC as fallback, activates only the
	/// panel at ID (none for -1), turns off every other platform's panels, and shows the window
	/// only for ID of 0 or more.
	/// </summary>
	private void EnableTutorial(int ID)
	{
		GameObject[] currentPlatformTutorial;
		if (ControllerChecks.IsXboxControllerActive())
		{
			currentPlatformTutorial = TutorialsXBoxOne;
		}
		else if (ControllerChecks.IsPS4ControllerActive())
		{
			currentPlatformTutorial = TutorialsPS4;
		}
		else if (ControllerChecks.IsSwitchProControllerActive())
		{
			currentPlatformTutorial = TutorialsSwitchProController;
		}
		else if (ControllerChecks.IsSwitchJoyconControllerActive())
		{
			currentPlatformTutorial = TutorialsSwitchJoycon;
		}
		else
		{
			currentPlatformTutorial = TutorialsPc;
		}

		for (int i = 0; i < currentPlatformTutorial.Length; i++)
		{
			currentPlatformTutorial[i].SetActive(i == ID);
		}

		if (currentPlatformTutorial != TutorialsXBoxOne)
		{
			DisableTutorial(TutorialsXBoxOne);
		}
		if (currentPlatformTutorial != TutorialsPS4)
		{
			DisableTutorial(TutorialsPS4);
		}
		if (currentPlatformTutorial != TutorialsSwitchJoycon)
		{
			DisableTutorial(TutorialsSwitchJoycon);
		}
		if (currentPlatformTutorial != TutorialsSwitchProController)
		{
			DisableTutorial(TutorialsSwitchProController);
		}
		if (currentPlatformTutorial != TutorialsPc)
		{
			DisableTutorial(TutorialsPc);
		}
		TutorialsWindow.SetActive(ID >= 0);
	}

	private void DisableTutorial(GameObject[] inactiveTutorials)
	{
		for (int i = 0; i < inactiveTutorials.Length; i++)
		{
			inactiveTutorials[i].SetActive( false );
		}
	}
	
	/// <summary>
	/// The activeInHierarchy check makes the popup open and the start button take focus once, not
	/// every frame.
	/// </summary>
	void Gui_RandomMission_PauseMsg(  )
	{		
		if ( _missionRnd_pauseMsg == false )
		{
			return;
		}		
		if ( SceneGame.Instance._missionRandom_isInRandomMissions == false )
		{
			return;
		}		
		
		if ( PopUpWindowRandomMission != null )
		{
			if ( PopUpWindowRandomMission.activeInHierarchy == false )
			{
				PopUpWindowRandomMission.SetActive( _missionRnd_pauseMsg );			
				StartButtonRndMission.Select();
			}
		}
	}
	
	/// <summary>
	/// IDs 1 to 4 map to vehicle types and any other ID falls back to atv; the popup closes before
	/// SceneGame starts the mission.
	/// </summary>
	public void MissionRandom_PrepareStart( int vehicleID )
	{
		_VehicleType myType = _VehicleType.atv;
		if ( vehicleID == 1 )
		{
			myType = _VehicleType.atv;
		}
		if ( vehicleID == 2 )
		{
			myType = _VehicleType.snowMobile;
		}
		if ( vehicleID == 3 )
		{
			myType = _VehicleType.tracked;
		}
		if ( vehicleID == 4 )
		{
			myType = _VehicleType.chopper;
		}
		_missionRnd_pauseMsg = false;
		if ( PopUpWindowRandomMission != null )
		{
			PopUpWindowRandomMission.SetActive( _missionRnd_pauseMsg );			
		}
				
		SceneGame.Instance._MissionRandom_PrepareStart( myType );		
	}
	
	public void _ShowHUD( bool value )
	{
		showHUD = value;
	}
	
	/// <summary>
	/// The enum's integer value indexes inventoryPictures, so entries must follow _ItemType order;
	/// entry 0 is the unequipped picture.
	/// </summary>
	public void _Item_SetEquipped( _ItemType it )
	{
		equippedItem = inventoryPictures[((int)it)];
		_itemPicture.sprite = equippedItem;
	}
	public void _Item_Unequip(  )
	{				
		equippedItem = inventoryPictures[0];		
		_itemPicture.sprite = equippedItem;		
	}
	
	/// <summary>
	/// Each texture becomes a sprite from its 512×512 region at the origin with a corner pivot, so
	/// textures must be at least 512 pixels on each side.
	/// </summary>
	public void _SetMissionTexture( List<Texture2D> tex )
	{
		DebugManager.Log( debugTitle + "SETANDO HINT SYMBOLS PELA PRIMEIRA VEZ... " + Time.time );
		List<Sprite> mySprites = new List<Sprite>(  );
		for ( int i = 0;i < tex.Count;i ++ )
		{			
			Texture2D texture = tex[ i ];
			Sprite sprite;
			Rect rect = new Rect(0, 0, 512, 512);
			Vector2 pivot = Vector2.zero;
			sprite = Sprite.Create( texture, rect, pivot );			
			mySprites.Add( sprite );
		}
		missionHintTextures = mySprites;				
		_SetTexturesOn3dHUD();
		_lastMissionHintTextures = tex;
	}
	/// <summary>
	/// Every slot object is forced active; slots past the hint count are blanked and their
	/// animators disabled, e.g. 5 slots and 3 hints show slots 0–2 and hide 3–4. _animators needs
	/// as many entries as _hintSymbols3d.
	/// </summary>
	void _SetTexturesOn3dHUD(  )
	{
		for ( int i = 0;i < _hintSymbols3d.Length;i ++ )
		{
			if ( _hintSymbols3d[i].gameObject.activeInHierarchy == false )
			{
				_hintSymbols3d[i].gameObject.SetActive( true );
			}
			if ( i < missionHintTextures.Count )
			{
				_hintSymbols3d[i].GetComponent<Image>().sprite = missionHintTextures[i];				
				_hintSymbols3d[i].GetComponent<Image>().enabled = true;
				_animators[i].gameObject.SetActive( true );
			}
			else
			{
				_hintSymbols3d[i].GetComponent<Image>().sprite = null;				
				_hintSymbols3d[i].GetComponent<Image>().enabled = false;
				_animators[i].gameObject.SetActive( false );
			}
		}
	}
	public void _SetMissionMsg( string txt )
	{
		TextReplacer( ref txt );
		DebugManager.Log( debugTitle + "SETOU MSG: " + txt + ", TIME:"  + Time.time );		
		missionTask = txt;	
		_missionText.text = missionTask;
		bool _anim = false;
		if ( missionTask != "" )
		{
			_anim = true;
		}
		if ( missionTextanimator != null )
			missionTextanimator.SetBool("active", _anim);
	}
	
	public void _ShowHintSymbols(  )
	{
		_showHintSymbols = true;
	}
	public void _HideHintTexture(  )
	{
		_showHintSymbols = false;
	}
	
	/// <summary>
	/// On an empty list nothing is removed, but the slots are still refreshed.
	/// </summary>
	public void _RemoveNextHintSymbol(  )
	{
		if ( missionHintTextures.Count > 0 )
		{
			missionHintTextures.RemoveAt(0);
		}
	
		_SetTexturesOn3dHUD();
	}
	/// <summary>
	/// nr must be below the hint count, or RemoveAt throws ArgumentOutOfRangeException.
	/// </summary>
	public void _RemoveHintSymbolAt( int nr )
	{
		missionHintTextures.RemoveAt(nr);
	
		_SetTexturesOn3dHUD();
	}
	
	/// <summary>
	/// _MsgPaused tests _text.text, which Gui_ShowPausedMessage copies from pausedMsg each canPlay
	/// frame; the default 0.3 s delay gives that copy time to happen, while the immediate path
	/// tests whatever the label already holds.
	/// </summary>
	public void _SetPausedMsg( string txt, bool forceInvoke = true )
	{
		pausedMsg = txt;		
		
		if ( forceInvoke == true )
		{
			Invoke( "_MsgPaused", 0.3f );
		}
		else
		{
			_MsgPaused();
		}
	}
	private void SetPausedMsgDelayed()
	{
		// Fetches the localized "Postgame_message" text through I2 Localization and shows it with
		// the default delay.
		string playfabString = I2.Loc.LocalizationManager.GetTranslation( "Postgame_message" );
		_SetPausedMsg( playfabString );
	}
	
	void _MsgPaused(  )
	{
		if ( _text.text != "" )
		{
			pausedMsgON = true;
			// Also shows and unlocks the mouse so the popup can be clicked.
			InputManager.Instance._ShowMouseAndUnLock();
		}	
	}
	
	public void _MissionRnd_SetChooseVehicle(  )
	{
		_missionRnd_pauseMsg = true;
	}
	
	public void _RemoveHintSymbol_SirenSoundON(  )
	{
		DebugManager.Log( debugTitle + "REMOVENDO HINT SYMBOL SIREN SOUND ON" );
		_RemoveNextHintSymbol();
	}
	public void _RemoveHintSymbol_SirenSoundOFF(  )
	{
		DebugManager.Log( debugTitle + "REMOVENDO HINT SYMBOL SIREN SOUND OFF" );
		_RemoveNextHintSymbol();
	}
	
	/// <summary>
	/// Needs a mission with a current step; if the step's siren-on flag is false the second symbol
	/// (index 1) is removed, otherwise the first.
	/// </summary>
	public void _RemoveHintSymbol_SirenLightsON(  )
	{
		DebugManager.Log( debugTitle + "REMOVENDO HINT SYMBOL SIREN LIGHTS ON" );
		if ( MissionBehavior.Instance._step._hintSirenOn_isON == false )
		{
			_RemoveHintSymbolAt( 1 );
		}
		else
		{
			_RemoveNextHintSymbol();
		}
	}
	public void _RemoveHintSymbol_SirenLightsOFF(  )
	{
		DebugManager.Log( debugTitle + "REMOVENDO HINT SYMBOL SIREN LIGHTS OFF" );
		if ( MissionBehavior.Instance._step._hintSirenOff_isON == false )
		{
			_RemoveHintSymbolAt( 1 );
		}
		else
		{
			_RemoveNextHintSymbol();
		}
	}
	
	public void _RemoveHintSymbol_Item3(  )
	{
		missionHintTextures.RemoveAt(0);
		_SetTexturesOn3dHUD();
	}
	public void _Item_ShowBinoculars(  )
	{	
		_useBinoculars = true;		
		_ShowHUD( false );
	}
	public void _Item_HideBinoculars(  )
	{	
		_useBinoculars = false;		
		_ShowHUD( true );
	}
	
	/// <summary>
	/// The non-short-circuit | evaluates every term, so all three windows must be assigned; it is
	/// true if the flag is set or any window is open.
	/// </summary>
	public bool _pausedMsgON
	{
		get
		{
			return pausedMsgON |
				   PopUpWindow.activeInHierarchy |
				   PopUpWindowRandomMission.activeInHierarchy |
				   TutorialWindow.activeInHierarchy;						
		}	
	}
}
