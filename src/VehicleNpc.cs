/*
 * Drives a physics car along a chain of named scene waypoints and makes it brake when the player
 * drives past with a siren on. Each frame, Update runs in a fixed order: AI steering and throttle
 * inputs, wheel motor torque and speed, steering angle, then engine sound. A path string becomes a
 * waypoint list in a coroutine. When that coroutine ends, it starts the engine, opens a two-second
 * wait before movement, and enables waypoint following. A second endless coroutine advances the
 * current waypoint index. A once-per-second timer check sets the siren timers that the input step
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleNpc : VehicleBase
{
	#region VARIABLES

	#region Debug Info
	private string debugTitle = "VehicleNpc: ";
	#endregion
	#region Public START Information
	public Vector3 _originalStartPos;
	public Quaternion _originalStartRot;
	#endregion
	#region MASTER Variables
	[SerializeField] private bool canMove = false;
	[SerializeField] private bool hasDriver = false;
	public bool engineON = false;
	public VehicleInteractionType myVehicleType = null;
	#endregion
	#region Wheels Control

	[Header("Car Wheel Control")]
	[SerializeField] private VehicleCarWheel vehicleWheelScript;
	/// <summary>
	/// Only the front wheels get motor torque, brake torque and steering. Element 0 also stands in
	/// for the whole axle when reading rpm, torque and steer angle.
	/// </summary>
	[SerializeField] private WheelCollider[] frontWheels = new WheelCollider[2];
	[SerializeField] private WheelCollider[] backWheels = new WheelCollider[2];
	[SerializeField] private Transform centerOfMass;

	private float currentTurning;
	[SerializeField] private float wheelsTurn = 45;
	/// <summary>
	/// Sign of the last accepted wheel direction: 1 for forward, -1 for reverse. It lets the
	/// reverse check switch only when the wheel rpm crosses a threshold.
	/// </summary>
	private float lastWheelRPM = 1;
	#endregion
	#region Car Speed Control
	[Header("Car Speed Control")]
	[SerializeField] private float maxSpeed = 80;
	[SerializeField] private float reverseMaxSpeed = 30;
	[SerializeField] private float horsePower = 160;
	[SerializeField] private float gearSpeed = 0.3f;
	[SerializeField] private float minSpeedToExit = 20;
	public float currentSpeed = 0;
	private bool goingReverse = false;
	[SerializeField]
	private float inputAcellerate = 0;
	[SerializeField]
	private float inputWheelTurn = 0;
	private bool inputHandBreak = false;
	/// <summary>
	/// Counts down after _ActivateAI. The car may move only once it reaches zero.
	/// </summary>
	private float timeToInteractWithvehicle;
	#endregion
	#region Car Audio
	[SerializeField] private VehicleCarAudio vehicleAudioScript;
	[SerializeField] private GameObject[] vehicleLights;
	private bool lightsON = false;

	[SerializeField] private GameObject[] breakLights;
	[SerializeField] private GameObject[] backLights;
	#endregion
	#region AI VARIABLES
	//Schedule
	[SerializeField] private bool _aiActivated = false;
	[SerializeField] private bool _aiCanFollowWaypoints = false;
	[SerializeField] private float _aiTurnSpeed = 3;
	[SerializeField] private float _aiDistToCheckWp = 2;
	[SerializeField] private float _aiMaxAcelerateForce = 0.7f;
	[SerializeField] private float _aiTurnWheelControl = 10;
	//Waypoints
	public string _startingPath = "";
	public List<Transform> _aiWaypointsList;
	public int _aiWpCurrent = 0;

	//Player Chase Control
	public float _sirenCheck_distance = 25;
	public float _sirenCheck_timerToAvoid = 0;
	public float _sirenCheck_turnTimer = 0;
	#endregion
	#endregion
	#region AWAKE API

	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}

	private void Awake()
	{
		// The physics center of mass is taken from the marker's local position, so the marker must
		// be a direct child of this object.
		GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
		_originalStartPos = transform.position;
		_originalStartRot = transform.rotation;

	}
	private void Start()
	{
		// Start calls three steps in order. The waypoint-advance loop starts first and idles until
		// AI is active. The engine is then switched on. _RESET then moves the car to its start
		// pose and, if a path is set, begins building it.
		StartCoroutine(_Handle_NextWP());
		_EngineTurnOn();
		_RESET();
		// The siren proximity check first runs after 4 seconds and then repeats every second.
		InvokeRepeating("_Check_AvoidPlayerSiren", 4, 1);
	}

	private void Update()
	{
		_Handle_AI_Inputs();
		_Handle_Movement();
		_Handle_Wheels();
		_Handle_Sound();
	}
	#endregion
	#region RESETS
	public void _RESET()
	{
		// Steering range restarts at the full low-speed angle.
		currentTurning = wheelsTurn;
		_LightsToogle(false);
		_BreakLightsToogle(false);
		_BackLightsToogle(false);
		transform.position = _originalStartPos;
		transform.rotation = _originalStartRot;
		// An empty path leaves the car parked with no waypoint list rebuilt.
		if (_startingPath != "")
		{
			_Waypoint_SearchAndSet(_startingPath);
		}
	}
	#endregion
	#region MOVEMENT FUNCTIONS
	private void _Handle_Movement()
	{
		if (!engineON)
			RemoveUpwardForce();

		// With the engine off or movement not yet allowed, the front wheels stop driving and
		// reported speed is forced to 0. This keeps sound and steering tiers at rest.
		if (!canMove || !engineON)
		{
			if (frontWheels[0].motorTorque > 0)
			{
				for (int i = 0; i < frontWheels.Length; i++)
				{
					frontWheels[i].motorTorque = 0;
				}
			}

			currentSpeed = 0;
			return;
		}
		else
		{
			for (int i = 0; i < frontWheels.Length; i++)
			{
				if (goingReverse)
				{
					if (currentSpeed > reverseMaxSpeed)
					{
						inputAcellerate = 0;
					}
				}
				// A speed over the cap cuts the throttle for this frame only. In reverse, the
				// lower reverseMaxSpeed cap also applies.
				if (currentSpeed > maxSpeed)
				{
					inputAcellerate = 0;
				}

				// Example with default values: 160 * 0.3 * gearSpeedFactorNPC * 0.7 throttle,
				// giving 33.6 times the factor.
				frontWheels[i].motorTorque = horsePower * gearSpeed * gearSpeedFactorNPC * inputAcellerate;
				// Speed is the velocity magnitude scaled by 4, so 10 m/s reads as 40. Inside the
				// loop, the first wheel's cap check uses the previous frame's speed.
				currentSpeed = (GetComponent<Rigidbody>().velocity.magnitude) * 4f;
			}
		}
	}
	private void _Handle_Wheels()
	{
		if (!canMove || !engineON)
			return;
		for (int i = 0; i < frontWheels.Length; i++)
			frontWheels[i].steerAngle = currentTurning * inputWheelTurn;
		// Steering shrinks with speed. With maxSpeed 80 and wheelsTurn 45, it eases toward 45
		// below 20, 22.5 below about 26.7, 15 below 40, and 11.25 otherwise. Each frame moves it
		// by Time.deltaTime * 2 of the gap.
		if (currentSpeed < maxSpeed / 4)
			currentTurning = Mathf.Lerp(currentTurning, wheelsTurn, Time.deltaTime * 2);
		else if (currentSpeed < maxSpeed / 3)
			currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 2, Time.deltaTime * 2);
		else if (currentSpeed < maxSpeed / 2)
			currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 3, Time.deltaTime * 2);
		else
			currentTurning = Mathf.Lerp(currentTurning, wheelsTurn / 4, Time.deltaTime * 2);

		// The visual wheel script gets the steer angle that the colliders are already using.
		vehicleWheelScript._WheelTurn(frontWheels[0].steerAngle);
	}

	void _Handle_Sound()
	{

		if (engineON)
			vehicleAudioScript._SetSpeed(currentSpeed);
	}

	/// <summary>
	/// The guard makes a second call do nothing, so physics settings are not reapplied.
	/// </summary>
	private void _EngineTurnOn()
	{
		if (engineON)
			return;
		else
			engineON = true;
		GetComponent<Rigidbody>().drag = 1;
		GetComponent<Rigidbody>().angularDrag = 0.1f;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody>().isKinematic = false;
		for (int i = 0; i < frontWheels.Length; i++)
		{
			frontWheels[i].brakeTorque = 0;
		}
	}
	private void _EngineTurnOff()
	{
		if (!engineON)
			return;
		else
			engineON = false;
		// Turning the engine off parks the car. It applies drag values named freezedrag and
		// freezeAngularDrag, locks vertical movement and X/Y rotation, and clamps the front wheels
		// with heavy brake torque.
		GetComponent<Rigidbody>().drag = freezedrag;
		GetComponent<Rigidbody>().angularDrag = freezeAngularDrag;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY |
												RigidbodyConstraints.FreezeRotationX |
												RigidbodyConstraints.FreezeRotationY;
		for (int i = 0; i < frontWheels.Length; i++)
		{
			frontWheels[i].brakeTorque = 5000;
		}
		_BreakLightsToogle(false);
		_BackLightsToogle(false);
	}
	public void _LightsToogle(bool value)
	{
		for (int i = 0; i < vehicleLights.Length; i++)
		{
			vehicleLights[i].SetActive(value);
		}
		// Records the lights state after all light objects are toggled.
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
	#endregion
	#region ACTIVATE MANUAL CONTROLS
	public void _ActivateAI()
	{
		DebugManager.Log(debugTitle + "AI ativado");
		_EngineTurnOn();
		_aiActivated = true;
		hasDriver = true;
		// Movement is held for 2 seconds. _Handle_AI_Inputs counts this down and then sets
		// canMove.
		timeToInteractWithvehicle = 2;
		_LightsToogle(true);
	}

	#region AI HANDLING

	private void _Handle_AI_Inputs()
	{
		if (timeToInteractWithvehicle > 0)
		{
			timeToInteractWithvehicle -= Time.deltaTime;
			if (timeToInteractWithvehicle <= 0)
			{
				canMove = true;
			}
		}
		// Until the countdown finishes, every later step is skipped, including the siren braking
		// and its timers.
		if (!canMove || timeToInteractWithvehicle > 0)
		{
			return;
		}

		if (engineON)
		{
			if (_aiWaypointsList.Count > 0)
			{
				// The waypoint is flattened to the car's height and moved into local space. Its
				// sideways share of the distance then sets the steering. Example: local (3, 0, 4)
				// gives 3/5 = 0.6, times _aiTurnSpeed 3 = 1.8.
				Vector3 pos = transform.InverseTransformPoint(new Vector3(_aiWaypointsList[_aiWpCurrent].position.x, transform.position.y, _aiWaypointsList[_aiWpCurrent].position.z));
				inputWheelTurn = (pos.x / pos.magnitude) * _aiTurnSpeed;
				if (_sirenCheck_turnTimer > 0)
				{
					// During the siren turn window, a fixed steer of 0.8 replaces waypoint
					// steering.
					inputWheelTurn = 0.8f;
				}
			}

			if (_aiCanFollowWaypoints)
			{
				// Throttle is halved when the steering demand exceeds _aiTurnWheelControl.
				if (Mathf.Abs(inputWheelTurn) > _aiTurnWheelControl)
				{
					inputAcellerate = _aiMaxAcelerateForce / 2;
				}
				else
				{
					inputAcellerate = _aiMaxAcelerateForce;
				}

			}

			// Hysteresis: reverse is latched only below -20 rpm, and forward only above 0. Small
			// jitter around zero does not flip it.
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
			// Brake lights show for negative throttle while moving forward. Reverse lights show
			// for negative throttle while in reverse.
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
		}

		#region FLEEING FROM PLAYER's SIREN
		if (_sirenCheck_timerToAvoid > 0)
		{
			_sirenCheck_timerToAvoid -= Time.deltaTime;
			// After the 2-second turn ends, the rest of the 5-second avoid window holds the car
			// with 1000 brake torque and zero throttle.
			if (_sirenCheck_turnTimer <= 0)
			{
				inputAcellerate = 0;
				for (int i = 0; i < frontWheels.Length; i++)
				{
					frontWheels[i].brakeTorque = 1000;
				}
			}
		}
		else
		{
			// Brakes are released once the avoid timer runs out. This also clears any other brake
			// torque on the front wheels while the car can move.
			if (frontWheels[0].brakeTorque > 0)
			{
				for (int i = 0; i < frontWheels.Length; i++)
				{
					frontWheels[i].brakeTorque = 0;
				}
			}
		}

		#region SIREN SOUND TURN
		if (_sirenCheck_turnTimer > 0)
		{
			_sirenCheck_turnTimer -= Time.deltaTime;
			if (_sirenCheck_turnTimer <= 0)
			{
				_sirenCheck_turnTimer = 0;
				inputAcellerate = 0;
			}
		}
		#endregion
		#endregion


	}
	#endregion
	#endregion
	#region AI_SCHEDULE
	//Path
	public void _StartMovingInWaypoints()
	{
		_aiCanFollowWaypoints = true;
	}
	public void _Waypoint_SearchAndSet(string path)
	{
		StartCoroutine(_WaypointSet(path));
	}
	/// <summary>
	/// The path is a comma list of tokens. For example, "1a3,7,9r6" adds waypoint_1, waypoint_2,
	/// waypoint_3, then waypoint_7, then waypoint_9 down to waypoint_6. Because a coroutine runs up
	/// to its first yield, the index reset and list replacement happen during the StartCoroutine
	/// call.
	/// </summary>
	IEnumerator _WaypointSet(string path)
	{
		_aiWpCurrent = 0;
		_aiWaypointsList = new List<Transform>();
		string[] temps = path.Split(',');
		for (int i = 0; i < temps.Length; i++)
		{
			Transform temp;
			// A token with 'a' is an ascending range, one with 'r' is a descending range, and
			// anything else names a single waypoint. A non-numeric bound makes int.Parse throw.
			string[] aList = temps[i].Split('a');
			if (aList.Length > 1)
			{

				int startOfCount = int.Parse(aList[0]);
				int endOfCount = int.Parse(aList[1]);
				for (int j = startOfCount; j <= endOfCount; j++)
				{
					// GameObject.Find returns null when no object has the name. Reading .transform
					// then throws, and the coroutine stops before AI activation.
					temp = GameObject.Find("waypoint_" + j).transform;
					_aiWaypointsList.Add(temp);
				}
				yield return new WaitForFixedUpdate();
			}
			else
			{
				string[] rList = temps[i].Split('r');
				if (rList.Length > 1)
				{

					int startOfCount = int.Parse(rList[0]);
					int endOfCount = int.Parse(rList[1]);
					for (int j = startOfCount; j >= endOfCount; j--)
					{
						temp = GameObject.Find("waypoint_" + j).transform;
						_aiWaypointsList.Add(temp);
					}
				}
				else
				{

					temp = GameObject.Find("waypoint_" + temps[i]).transform;
					_aiWaypointsList.Add(temp);
				}
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForFixedUpdate();
		}
		// AI and waypoint following are switched on only after the whole list is built.
		_ActivateAI();
		_StartMovingInWaypoints();
	}
	IEnumerator _Handle_NextWP()
	{
		while (true)
		{
			if (_aiActivated && _aiWaypointsList.Count > 0 && _aiCanFollowWaypoints)
			{
				// Distance is measured in 3D, so the height difference counts toward the 2-unit
				// arrival radius.
				if (Vector3.Distance(transform.position, _aiWaypointsList[_aiWpCurrent].position) <= _aiDistToCheckWp)
				{
					_Waypoint_SetNext();
				}
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForFixedUpdate();
		}
	}

	private void _Waypoint_SetNext()
	{
		_aiWpCurrent++;
		// After the last waypoint, the starting path is rebuilt, which resets the index to 0 and
		// loops the route.
		if (_aiWpCurrent == _aiWaypointsList.Count)
		{
			_Waypoint_SearchAndSet(_startingPath);
		}
	}
	public void _Waypoint_STOP()
	{
		_aiWpCurrent = 0;
		// With an empty list, steering updates and waypoint advancing both skip until a new path
		// is set.
		_aiWaypointsList = new List<Transform>();

		_aiCanFollowWaypoints = false;
	}

	#endregion
	#region AI WheelColliders
	public void _Check_AvoidPlayerSiren()
	{
		// Applies only while the player is in a vehicle, a siren is active on one of the three
		// vehicle classes, and the player is within 25 units.
		if (PlayerController.Instance._playerAction == _CharacterAction.vehicleDriving ||
			PlayerController.Instance._playerAction == _CharacterAction.vehiclePassenger)
		{
			if (VehicleATV.sirenActive || VehicleSnowMobile.sirenActive || VehicleTracked.sirenActive)
			{
				if (Vector3.Distance(PlayerController.Instance.transform.position, transform.position) < _sirenCheck_distance)
				{
					// A new encounter starts a 2-second turn. Repeated hits while already avoiding
					// only refresh the 5-second window, so the car stays braked while the siren
					// remains nearby.
					if (_sirenCheck_timerToAvoid <= 0)
					{
						_sirenCheck_turnTimer = 2;
					}
					_sirenCheck_timerToAvoid = 5;
				}
			}
		}
	}
	#endregion
}
