/*
 * Drives one cutscene character through a CharacterController: while the game state is canPlay,
 * each frame moves it, turns it, plays footstep audio and sets the walk animation speed, all
 * reading the shared currentSpeedFront and running fields. Routes come from
 * _Waypoint_SearchAndSet, which parses a text path into waypointsList; _StartMovingInWaypoints
 * then lets the character walk and turn toward waypointsList[wpCurrent]. The _Handle_NextWP
 * coroutine advances wpCurrent on arrival until the list ends and _Waypoint_STOP halts following.
 * The first instance becomes Instance and later ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class PlayerCutSceneControl : MonoBehaviour
{
	public delegate void ActionHandler_Event( _MissionActions action );
	public static event ActionHandler_Event _OnAction;
	private static PlayerCutSceneControl instance;
	public static PlayerCutSceneControl Instance { get { return instance; } }
	private string debugTitle = "PlayerCutSceneControl: ";
						
	[SerializeField] private _CharacterAction npcAction;		 
	CharacterController controller;
	Vector3 moveDirection = Vector3.zero;
	
	[SerializeField] private bool hasPhysics = true;
	[SerializeField] private float walkSpeed = 1.5f;
	[SerializeField] private float runSpeed = 3.2f;
	[SerializeField] private float gravity = 20;
	[SerializeField] private float rotateSpeed = 5;
	private float currentSpeedFront = 0;
	private bool running = false;
	private bool sneaking = false;
	private bool layedDown = false;
	
	/// <summary>
	/// Seconds left before a random-moving NPC toggles between walking and standing; it only counts
	/// down while grounded, on foot and following waypoints.
	/// </summary>
	private float _randomTimerToChangeStance = 3;	
		
	[SerializeField] private CharacterAnimation[] myAnimations;
	private CharacterAnimation currentAnimation;
	[SerializeField] private Transform[] camChatPositions;
	[SerializeField] private AudioFootSteps audioFootSteps;
	
	[SerializeField] private bool canFollowWaypoints;
	public List<Transform> waypointsList;
	public Transform[] reverseWaypointsList;
	private int wpCurrent;
	public bool _walkAtReverse;
	private bool _isInReverseList;
	
	public bool _randomMovesNPC;
	private bool _randomActionWalking;
	
	private Renderer[] _myRenderers;
	
	/// <summary>
	/// Removing a freshly built delegate in OnDisable still works, because delegates compare equal
	/// by target and method.
	/// </summary>
	private void OnEnable(  )
	{
		PlayerController._OnAction += new PlayerController.ActionHandler_Event( _OnActionEvent );
	}
	private void OnDisable(  )
	{
		PlayerController._OnAction -= new PlayerController.ActionHandler_Event( _OnActionEvent );
	}
	
	/// <summary>
	/// Duplicates return before _RESET, so only the kept instance resets; _RESET needs
	/// myAnimations[0] and audioFootSteps assigned.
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
	}
		
	void Start(  )
	{												
		// Renderers are collected once here, so renderers added later are not touched by the hide
		// and show methods.
		_myRenderers = gameObject.GetComponentsInChildren<Renderer>();						
		_SetGearOFF();
		
		// The coroutine runs for the object's lifetime and does nothing until a route exists and
		// following is enabled.
		StartCoroutine( _Handle_NextWP() );
	}
		
	void Update(  )
	{												
		if ( SceneGame.Instance._gameState != GameState.canPlay )
		{
			return;
		}		
		_Handle_Movement();
		_Handle_Rotation();
							
		_Handle_Audio_FootSteps();				
		_Handle_Animation();				
	}

	void _OnActionEvent( _MissionActions action )
	{
		
	}
	
	/// <summary>
	/// Restores on-foot walking with the first animation set and clears the route;
	/// reverseWaypointsList becomes a one-slot array holding null.
	/// </summary>
	public void _RESET(  )
	{
		npcAction = _CharacterAction.onFoot;
		hasPhysics = true;
		running = false;		
		currentAnimation = myAnimations[0];
		controller = GetComponent<CharacterController>();
		audioFootSteps._PlayFootSounds( true );
										
		waypointsList = new List<Transform>();		
		reverseWaypointsList = new Transform[1];
		canFollowWaypoints = false;
		wpCurrent = 0;		
	}
	
	/// <summary>
	/// A new speed is chosen only when grounded; in the air the previous horizontal moveDirection
	/// is kept and running is cleared.
	/// </summary>
	void _Handle_Movement(  )
	{
		if ( hasPhysics == false )
		{
			return;
		}
		if ( controller.isGrounded == true )
		{
			if ( npcAction == _CharacterAction.onFoot )
			{
				if ( canFollowWaypoints == true )
				{
					if ( _randomMovesNPC == false )
					{						
						// Plain followers always use full forward input 1, which is 1.5 units/s at
						// walkSpeed 1.5 or 3.2 when running.
						currentSpeedFront = 1;
					}
					else
					{
						_randomTimerToChangeStance -= Time.deltaTime;
						if ( _randomTimerToChangeStance <= 0 )
						{
							// The int overload of Random.Range excludes its maximum, so the next
							// toggle comes after 4, 5, 6 or 7 seconds.
							_randomTimerToChangeStance = Random.Range( 4, 8 );
							_randomActionWalking = !_randomActionWalking;										
							
							if ( _randomActionWalking == true )
							{
								// The float overload includes both ends: 0.8 to 1.1 of walkSpeed,
								// e.g. 0.9 × 1.5 = 1.35 units/s.
								currentSpeedFront = Random.Range( 0.8f, 1.1f );
							}
							else
							{
								currentSpeedFront = 0;
							}
						}
					}
				}
				else
				{
					currentSpeedFront = 0;
				}
				audioFootSteps._SetRunning( running );
				if ( running == false )
				{
					moveDirection = new Vector3( 0, 0, currentSpeedFront ) * walkSpeed;
				}
				else
				{
					moveDirection = new Vector3( 0, 0, currentSpeedFront ) * runSpeed;
				}	
				// Speed sits on local z, so this turns it into the character's facing in world
				// space; _Handle_Rotation is what steers toward the waypoint.
				moveDirection = transform.TransformDirection( moveDirection );							
			}			
			else
			{
				// Any other _CharacterAction stops horizontal motion and clears running.
				currentSpeedFront = 0;
				running = false;			
				moveDirection = Vector3.zero;
			}
		}
		else
		{						
			running = false;			
		}		
		// Gravity accumulates into y each frame, even when grounded, so Move keeps pressing into
		// the floor; airborne, y falls by about 0.33 per frame at 20 gravity and 60 fps.
		moveDirection.y -= gravity * Time.deltaTime;		
		controller.Move( moveDirection * Time.deltaTime );		
	}
	void _Handle_Rotation(  )
	{
		if ( hasPhysics == false )
		{
			return;
		}		
		if ( canFollowWaypoints == false )
		{
			return;
		}	
		Vector3 dir;
		if ( _isInReverseList == false )
		{
			dir = waypointsList[wpCurrent].position - transform.position;		
		}
		else
		{
			dir = reverseWaypointsList[wpCurrent].position - transform.position;		
		}
		// Zeroing y makes the turn yaw-only; within 0.1 units the turn is skipped, which avoids
		// LookRotation on a near-zero vector.
		dir.y = 0;
		if ( dir.magnitude < 0.1f )
		{
			return;
		}
		// Slerp by rotateSpeed × deltaTime eases the turn: at 5 and 60 fps each frame closes about
		// 8% of the remaining angle.
		transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( dir ), rotateSpeed * Time.deltaTime );			
	}			
	void _Handle_Animation(  )
	{									
		if ( running == false )
		{
			currentAnimation._Play_WalkFront( currentSpeedFront );			
			return;
		}
		// Running doubles the value sent, so a full-speed run passes 2 while walking passes at
		// most 1.1.
		currentAnimation._Play_WalkFront( currentSpeedFront * 2 );		
	}		
	
	void _Handle_Audio_FootSteps(  )
	{								
		// Footsteps stop while physics is off or any HUD pause window is open, as reported by
		// PlayerHUD._pausedMsgON.
		if ( hasPhysics  == false || PlayerHUD.Instance._pausedMsgON == true )
		{
			if ( audioFootSteps.audioSource.isPlaying == true )
			{
				audioFootSteps._PlayFootSounds( false );			
			}			
			return;
		}		
		if ( npcAction == _CharacterAction.onFoot )
		{
			if ( currentSpeedFront != 0 )
			{
				audioFootSteps._PlayFootSounds( true );
				audioFootSteps._SetRunning( running );
			}
			else
			{
				audioFootSteps._PlayFootSounds( false );				
			}
		}
		else
		{
			audioFootSteps._PlayFootSounds( false );
		}
	}
	
	public void _StartMovingInWaypoints()
	{
		DebugManager.Log( transform.name + ": Começa a se mover pelos waypoints" );
		canFollowWaypoints = true;
	}
	/// <summary>
	/// Invoke finds the method by name, so renaming _StartMovingInWaypoints silently breaks the
	/// delay.
	/// </summary>
	public void _StartMovingInWaypoints_WithDelay( float delayTime )
	{
		Invoke( "_StartMovingInWaypoints", delayTime );
	}
	
	/// <summary>
	/// Comma-separated tokens: "3a6" adds waypoint_3 up to waypoint_6, "6r3" adds 6 down to 3,
	/// anything else names one waypoint; "1,3a5,9r8" gives 1,3,4,5,9,8. A descending "a" range such
	/// as "3a1" adds nothing. A missing scene object makes .transform throw on the null Find
	/// result, and non-numeric range ends make int.Parse throw.
	/// </summary>
	public void _Waypoint_SearchAndSet( string path )
	{
		// wpCurrent restarts at 0 so it stays in range for the rebuilt list.
		wpCurrent = 0;
		waypointsList = new List<Transform>();		
		string[] npcWPPath = path.Split(',');
		for ( int i = 0;i < npcWPPath.Length;i ++ )
		{			
			string[] wpAutoListString = npcWPPath[i].Split('a');
			Transform myWP;
			if ( wpAutoListString.Length > 1 )
			{
				int autoFirstWP = int.Parse( wpAutoListString[0] );				
				int autoLastWP = int.Parse( wpAutoListString[1] );
				for ( int wpAuto = autoFirstWP;wpAuto <= autoLastWP;wpAuto ++ )
				{
					myWP = GameObject.Find("waypoint_" + wpAuto ).transform;
					waypointsList.Add( myWP );
				}
			}
			else
			{
				string[] wpAutoListString_r = npcWPPath[i].Split('r');
				if ( wpAutoListString_r.Length > 1 )
				{
					int autoFirstWP_r = int.Parse( wpAutoListString_r[0] );
					int autoLastWP_r = int.Parse( wpAutoListString_r[1] );
					for ( int wpAuto_r = autoFirstWP_r;wpAuto_r >= autoLastWP_r;wpAuto_r -- )
					{
						myWP = GameObject.Find("waypoint_" + wpAuto_r ).transform;
						waypointsList.Add( myWP );
					}
					
				}				
				else
				{
					myWP = GameObject.Find("waypoint_" + npcWPPath[i] ).transform;
					waypointsList.Add( myWP );
				}
			}			
		}
		
		// Same transforms in backward order: with 4 entries, slot 0 gets waypointsList[3].
		reverseWaypointsList = new Transform[waypointsList.Count];
		for ( int iw = 0;iw < waypointsList.Count;iw ++ )
		{
			reverseWaypointsList[waypointsList.Count - (iw + 1)] = waypointsList[iw];
		}
	}
	
	/// <summary>
	/// Arrival is tested every fixed step, plus a 0.1 s wait after each check while following, so
	/// about ten checks a second within a 1-unit radius measured in 3D.
	/// </summary>
	IEnumerator _Handle_NextWP(  )
	{					
		while( true )
		{
			if ( waypointsList.Count > 0 && canFollowWaypoints == true )
			{
				if ( Vector3.Distance( this.transform.position, waypointsList[wpCurrent].position ) <= 1 )
				{
					_Waypoint_SetNext();
				}
				yield return new WaitForSeconds( 0.1f );
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Reaching Count resets to 0 and stops following, so wpCurrent never indexes past the list in
	/// _Handle_Rotation.
	/// </summary>
	void _Waypoint_SetNext(  )
	{
		wpCurrent ++;
		if ( wpCurrent == waypointsList.Count )
		{
			_Waypoint_STOP();					
		}		
	}
	/// <summary>
	/// The route list is kept, so _StartMovingInWaypoints replays it from the first waypoint.
	/// </summary>
	public void _Waypoint_STOP(  )
	{
		wpCurrent = 0;
		canFollowWaypoints = false;		
		audioFootSteps._PlayFootSounds( false );
	}
		
	
		
	/// <summary>
	/// Needs Start to have filled _myRenderers first.
	/// </summary>
	public void _HidePlayerRenderers(  )
	{	
		for ( int i = 0;i < _myRenderers.Length;i ++ )
		{
			_myRenderers[i].enabled = false;
		}
	}
	public void _HidePlayerRenderers_Delay( float delay )
	{	
		Invoke( "_HidePlayerRenderers", delay );
	}
	public void _ShowPlayerRenderers(  )
	{		
		for ( int i = 0;i < _myRenderers.Length;i ++ )
		{
			_myRenderers[i].enabled = true;
		}
	}
	
	public void _SetRunning(  )
	{		
		running = true;
	}
	public void _SetWalking(  )
	{	
		running = false;
	}
		
	/// <summary>
	/// Entry 0 is the default set and entry 1 the geared set; exactly one is active and drives
	/// animation, so myAnimations needs at least two entries.
	/// </summary>
	public void _SetGearON(  )
	{
		myAnimations[0].gameObject.SetActive( false );
		myAnimations[1].gameObject.SetActive( true );
		currentAnimation = myAnimations[1];		
	}
	public void _SetGearOFF(  )
	{
		myAnimations[0].gameObject.SetActive( true );
		myAnimations[1].gameObject.SetActive( false );
		currentAnimation = myAnimations[0];
	}
}
